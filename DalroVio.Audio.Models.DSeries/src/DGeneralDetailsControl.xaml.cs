/*
 * Mirrors output attenuation between the first two channels of module 0 of the DAmplifier held in
 * DataContext while the channel-link toggle is checked. Checking the toggle subscribes one shared
 * handler to both channels' OutputAttenuation PropertyChanged events. Unchecking the toggle or
 * unloading the control removes that handler. On load, the handler is subscribed again only if the
 * toggle is already checked. If DataContext is not a DAmplifier, attaching, detaching and
 * mirroring all do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Models.DSeries;

/// <summary>
/// Logica di interazione per DGeneralDetailsControl.xaml
/// </summary>
public partial class DGeneralDetailsControl : UserControl
{
   #region --- ATTRIBUTES ---

   /// <summary>
   /// True except while a copy is being written, so the PropertyChanged raised by the target
   /// channel during the copy is ignored.
   /// </summary>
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

   private void OnUnloaded(object sender, RoutedEventArgs e)
   {
      DetachEvents();
   }

   private void OnLoaded(object sender, RoutedEventArgs e)
   {
      if (toggleButtonChannelLink.IsChecked == true)
      {
         // Detaching first keeps the handler from being subscribed twice if Loaded fires while it
         // is still attached.
         DetachEvents();
         AttachEvents();
      }
   }

   private void OnChannelLinkButtonChecked(object sender, RoutedEventArgs e)
   {
      AttachEvents();
   }

   private void OnChannelLinkButtonUnchecked(object sender, RoutedEventArgs e)
   {
      DetachEvents();
   }
   private void AttachEvents()
   {
      if (DataContext is DAmplifier amplifier)
      {
         // Module 0 must have at least two channels, or these indexers throw.
         var channel1 = amplifier.Modules[0].Channels[0];
         var channel2 = amplifier.Modules[0].Channels[1];

         channel1.OutputAttenuation.PropertyChanged += OnOutputAttenuationPropertyChanged;
         channel2.OutputAttenuation.PropertyChanged += OnOutputAttenuationPropertyChanged;
      }
   }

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

   /// <summary>
   /// While the channels are linked, a new output attenuation on one channel of module 0 is copied
   /// to the other; the flag keeps the copy from bouncing back.
   /// </summary>
   private void OnOutputAttenuationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
   {
      // Only EditableState changes are mirrored, and only while no copy is in progress.
      if (!m_PropagateOutputAttenuationChange || e.PropertyName != "EditableState" || !(DataContext is DAmplifier amplifier))
         return;

      var channel1 = amplifier.Modules[0].Channels[0];
      var channel2 = amplifier.Modules[0].Channels[1];
      // A sender that is not channel 1's attenuation counts as channel 2; e.g. a change on channel
      // 2 gives source channel 2 and target channel 1.
      var source = ReferenceEquals(sender, channel1.OutputAttenuation) ? channel1 : channel2;
      var target = ReferenceEquals(source, channel1) ? channel2 : channel1;

      // The finally block restores the flag even if the set throws, so linking keeps working
      // afterwards.
      m_PropagateOutputAttenuationChange = false;
      try
      {
         target.OutputAttenuation.SafeSetEditableState(source.OutputAttenuation.BaseEditableState);
      }
      finally
      {
         m_PropagateOutputAttenuationChange = true;
      }
   }

   #endregion
}
