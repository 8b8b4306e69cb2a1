namespace DalroVio.Audio.Models.KSeries
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using DalroVio.Audio.Common.Operations.PresetLocking;
    using DalroVio.Audio.Components.Descriptors;
    using DalroVio.Entities.Components.Base;

    /// <summary>
    /// Interaction logic for KGeneralDetailsControl.xaml
    /// </summary>
    public partial class KGeneralDetailsControl
    {
        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="KGeneralDetailsControl"/> class.
        /// </summary>
        public KGeneralDetailsControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the Click event of the buttonRefreshReferenceImpedanceCh1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonRefreshReferenceImpedanceCh1_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens while the data context is not a KAmplifier.
            var amplifier = DataContext as KAmplifier;
            if (amplifier != null)
                StartRefresh(((KChannel)amplifier.Modules[0].Channels[0]).ReferenceLoadImpedance);
        }

        /// <summary>
        /// Handles the Click event of the buttonRefreshReferenceImpedanceCh2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonRefreshReferenceImpedanceCh2_Click(object sender, RoutedEventArgs e)
        {
            var amplifier = DataContext as KAmplifier;
            if (amplifier != null)
                StartRefresh(((KChannel)amplifier.Modules[0].Channels[1]).ReferenceLoadImpedance);
        }

        /// <summary>
        /// Starts the refresh.
        /// </summary>
        /// <param name="component">The component.</param>
        private void StartRefresh(MeanComponent component)
        {
            // A timer is started only when the computation actually starts, so a refused start
            // leaves no timer behind.
            if (component.StartComputation())
            {
                EventHandler tickHandler = (obj, args) =>
                {
                    ((DispatcherTimer)obj).Stop();
                    component.StopComputation(false);
                };
                // The timer runs on this control's dispatcher at Background priority, and its
                // delay comes from the impedance state descriptor's computation delay.
                new DispatcherTimer(ReferenceLoadImpedanceStateDescriptor.Instance.ComputationDelay, DispatcherPriority.Background,
                    tickHandler, Dispatcher).Start();
            }
        }

        #endregion
    }
}
