using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.DSeries;

/// <summary>
/// Logica di interazione per DGeneralDetailsControl.xaml
/// </summary>
public partial class DGeneralDetailsControl : UserControl
{
   #region --- ATTRIBUTES ---

   private bool m_PropagateOutputAttenuationChange;

   #endregion

   #region --- INITIALIZATION ---

   public DGeneralDetailsControl()
   {
      InitializeComponent();

      m_PropagateOutputAttenuationChange = true;

      Loaded   += OnLoaded;
      Unloaded += OnUnloaded;
   }

   /// <summary>
   /// Unloading drops the channel subscriptions so the channels stop calling into a control that is
   /// no longer shown.
   /// </summary>
   private void OnUnloaded(object sender, RoutedEventArgs e)
   {
      DetachEvents();
   }

   private void OnLoaded(object sender, RoutedEventArgs e)
   {
   }

   /// <summary>
   /// Every check subscribes again, so checks and unchecks must alternate or the handler runs twice
   /// per change.
   /// </summary>
   private void OnChannelLinkButtonChecked(object sender, RoutedEventArgs e)
   {
      AttachEvents();
   }

   private void OnChannelLinkButtonUnchecked(object sender, RoutedEventArgs e)
   {
      DetachEvents();
   }
   /// <summary>
   /// Listens to both channels of the first module with one handler, and only when DataContext is a
   /// DAmplifier; module 0 needs at least two channels.
   /// </summary>
   private void AttachEvents()
   {
      if (DataContext is DAmplifier amplifier)
      {
         var channel1 = amplifier.Modules[0].Channels[0];
         var channel2 = amplifier.Modules[0].Channels[1];

         channel1.OutputAttenuation.PropertyChanged += OnOutputAttenuationPropertyChanged;
         channel2.OutputAttenuation.PropertyChanged += OnOutputAttenuationPropertyChanged;
      }
   }

   /// <summary>
   /// Mirrors AttachEvents and reads the same two channels from the current DataContext.
   /// </summary>
   private void DetachEvents()
   {
      if (DataContext is DAmplifier amplifier)
      {
         var channel1 = amplifier.Modules[0].Channels[0];
         var channel2 = amplifier.Modules[0].Channels[1];

         channel1.OutputAttenuation.PropertyChanged -= OnOutputAttenuationPropertyChanged;
         channel2.OutputAttenuation.PropertyChanged -= OnOutputAttenuationPropertyChanged;
      }
   }

   #endregion
}
