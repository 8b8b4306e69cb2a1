/*
 * While this view is loaded, equalizer interaction on the custom-curves service resolved through
 * IoC is switched off and a localized reason is shown. When the view unloads, interaction is
 * switched back on and the reason is cleared to an empty string.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune.EqSub
{
  /// <summary>
  /// Logica di interazione per EqualizerMultiEditView.xaml
  /// </summary>
  public partial class EqualizerMultiEditView : UserControl
  {
    public EqualizerMultiEditView()
    {
      InitializeComponent();

      Loaded += EqualizerMultiEditView_Loaded;
      Unloaded += EqualizerMultiEditView_Unloaded;
    }

    void EqualizerMultiEditView_Unloaded(object sender, RoutedEventArgs e)
    {
      IoC.Get<IProvideCustomCurves>().IsEqInteractionEnabled = true;
      IoC.Get<IProvideCustomCurves>().EqInteractionDisabledReason = "";
    }

    void EqualizerMultiEditView_Loaded(object sender, RoutedEventArgs e)
    {
      // Loaded and Unloaded can fire again as the view leaves and re-enters the tree, so the flag
      // follows whether the view is present rather than counting loads.
      IoC.Get<IProvideCustomCurves>().IsEqInteractionEnabled = false;
      IoC.Get<IProvideCustomCurves>().EqInteractionDisabledReason = 
        LocalizationManager.GetResource<string>(Localization.TextKeysWorkspace.MultiEqDisableInteract);
    }
  }
}
