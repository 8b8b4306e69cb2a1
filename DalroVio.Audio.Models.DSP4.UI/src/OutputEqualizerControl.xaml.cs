/*
 * Shows one DSP4 output equalizer's filters as the editable set, with the output equalizers of
 * every other channel on the same amplifier as a second set. When the DataContext changes, the old
 * equalizer's events are unloaded. Both read-only collections are then rebuilt from the new
 * equalizer's channel, or reset to shared empty collections, and SetLastEqPoints(true) runs.
 * CanSetLastEqPoints narrows the base decision so loading only goes ahead when this control sits
 * on the selected tab and its enclosing OutputEqualizersControl is selected in an outer tab
 * control.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls;
using DalroVio.Controls.Charting;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows;


namespace DalroVio.Audio.Models.DSP4.UI;

/// <summary>
/// Interaction logic for OutputEqualizerControl.xaml
/// </summary>
public partial class OutputEqualizerControl : BaseEqualizerControl
{
   /// <summary>
   /// One shared empty instance serves as the property's default and as the value used when the
   /// DataContext is not a DSP4OutputEqualizer.
   /// </summary>
   private static readonly SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter> m_EditableEmptyCollection = new SimpleObservableCollection<DSP4OutputEqualizerFilter>().AsReadOnlyObservable();
   /// <summary>
   /// Registered read-only, so the value can only be written through this key, which the protected
   /// setter uses.
   /// </summary>
   private static readonly DependencyPropertyKey EditableCollectionKey = DependencyProperty.RegisterReadOnly("EditableCollection", typeof(SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter>), typeof(OutputEqualizerControl), new UIPropertyMetadata(m_EditableEmptyCollection));
   public static readonly DependencyProperty EditableCollectionProperty = EditableCollectionKey.DependencyProperty;

   public SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter> EditableCollection
   {
      get { return (SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter>)GetValue(EditableCollectionProperty); }
      protected set
      {
         this.SetValue(EditableCollectionKey, value);
      }
   }

   public OutputEqualizerControl()
   {
      InitializeComponent();
      DataContextChanged += OnDataContextChanged;

      ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz", 0);
      ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
      ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°", 0);
   }

   protected override bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
   {
      bool res = base.CanSetLastEqPoints(equalizer, needLoadEvents, needUnloadEvents);

      //Use TabControls to determine whether it's visible or not
      TabControl tabControl = this.FindParent<TabControl>();
      // Outside any TabControl the base decision is returned unchanged.
      if (tabControl == null)
         return res;

      // The result stays true only if the selected tab's content is the equalizer's parent
      // container.
      res &= (tabControl.SelectedContent == (equalizer as IComponentContainer).Parent);
      TabControl parentTabControl = tabControl.FindParent<TabControl>();
      if (parentTabControl == null)
         return res;

      // For nested tabs, the outer tab must also have the enclosing OutputEqualizersControl
      // selected.
      res &= (parentTabControl.SelectedContent == tabControl.FindParent<OutputEqualizersControl>());

      // The tab checks only gate loading: with needLoadEvents false this returns true even for a
      // hidden tab.
      return !needLoadEvents || res;
   }

   private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
   {
      DSP4OutputEqualizer oldValue = e.OldValue as DSP4OutputEqualizer;
      if (oldValue != null)
      {
         UnloadEqualizerEvents(oldValue);
      }

      DSP4OutputEqualizer newValue = e.NewValue as DSP4OutputEqualizer;
      if (newValue != null)
      {
         DSP4Channel newChannel = newValue.Channel;

         SimpleObservableCollection<DSP4OutputEqualizerFilter> editableCollection = new SimpleObservableCollection<DSP4OutputEqualizerFilter>();
         SimpleObservableCollection<EqualizerWrapper> otherEqsCollection = new SimpleObservableCollection<EqualizerWrapper>();

         // Channels from all modules are flattened, and only the current channel is skipped, by
         // reference; for example, 2 modules of 4 channels each give 7 wrappers.
         foreach (DSP4Channel otherChannel in newChannel.Module.Amplifier.Modules
            .SelectMany(module => module.Channels.OfType<DSP4Channel>().Where(otherChannel => otherChannel != newChannel)))
         {
            otherEqsCollection.Add(new EqualizerWrapper(otherChannel.OutputEqualizer, false, false, true));
         }

         // The filters are copied into a new collection, so items added to or removed from
         // Layer.Filters later do not show up here until the DataContext changes again.
         foreach (DSP4OutputEqualizerFilter eq in newChannel.OutputEqualizer.Layer.Filters)
         {
            editableCollection.Add(eq);
         }

         EditableCollection = editableCollection.AsReadOnlyObservable();
         OtherEqualizersCollection = otherEqsCollection.AsReadOnlyObservable();
      }
      else
      {
         EditableCollection = m_EditableEmptyCollection;
         OtherEqualizersCollection = EqualizersEmptyCollection;
      }

      // This runs after both collections have been replaced, so it sees the new sets or the empty
      // ones.
      SetLastEqPoints(true);
   }

   private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
   {
      // Opens the range dialog on the current MagnitudeBounds and PhaseBounds objects.
      IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, new RangeSettingsViewModel(MagnitudeBounds, PhaseBounds, 8, 6, 9));
   }
}
