/*
 * Keeps the release time of a power limiter and a peak limiter on the bound channel tied to attack
 * time times a selected multiplier. Check-box toggles, attack fader moves and multiplier
 * selections each multiply the attack value by the multiplier. The product is passed through Clamp
 * with the matching release editor's Minimum and Maximum. The result is written to that limiter's
 * DecayTime.EditableState. Fader and check-box handlers exist only between Loaded and Unloaded.
 */
using DalroVio.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class LimiterControl : UserControl
    {
        public LimiterControl()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AttachEvents();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            DetachEvents();
        }

        private void AttachEvents()
        {
            // Detaching first keeps a repeated Loaded from subscribing each handler twice;
            // removing a handler that is not attached does nothing.
            DetachEvents();
            checkBoxPower.Checked += OnCheckBoxPowerChecked;
            checkBoxPower.Unchecked += OnCheckBoxPowerUnchecked;
            faderPowerAttackTime.ValueChanged += OnPowerAttackTimeFaderValueChanged;
            checkBoxPeak.Checked += OnCheckBoxPeakChecked;
            checkBoxPeak.Unchecked += OnCheckBoxPeakUnchecked;
            faderPeakAttackTime.ValueChanged += OnPeakAttackTimeFaderValueChanged;
        }

        private void DetachEvents()
        {
            checkBoxPower.Checked -= OnCheckBoxPowerChecked;
            checkBoxPower.Unchecked -= OnCheckBoxPowerUnchecked;
            faderPowerAttackTime.ValueChanged -= OnPowerAttackTimeFaderValueChanged;
            checkBoxPeak.Checked -= OnCheckBoxPeakChecked;
            checkBoxPeak.Unchecked -= OnCheckBoxPeakUnchecked;
            faderPeakAttackTime.ValueChanged -= OnPeakAttackTimeFaderValueChanged;
        }

        #region Power Limiter

        private void OnCheckBoxPowerChecked(object sender, RoutedEventArgs e)
        {
            // Checking and unchecking both recompute, reading the attack value from the numeric
            // editor rather than a fader. The cast requires the multiplier combo box to hold a
            // selected double.
            SetPowerLimiterReleaseTime(numericEditorPowerAttackTime.Value, (double)comboBoxPowerMultiplier.SelectedItem);
        }

        private void OnCheckBoxPowerUnchecked(object sender, RoutedEventArgs e)
        {
            SetPowerLimiterReleaseTime(numericEditorPowerAttackTime.Value, (double)comboBoxPowerMultiplier.SelectedItem);
        }

        private void OnPowerAttackTimeFaderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // IsChecked is a nullable bool, so both false and the indeterminate null skip the
            // update.
            if (checkBoxPower.IsChecked == true)
            {
                SetPowerLimiterReleaseTime(e.NewValue, (double)comboBoxPowerMultiplier.SelectedItem);
            }
        }

        private void OnComboBoxPowerMultiplierSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when the selection is cleared, and then the release time is left
            // unchanged.
            if (e.AddedItems.Count > 0)
            {
                SetPowerLimiterReleaseTime(numericEditorPowerAttackTime.Value, (double)e.AddedItems[0]);
            }
        }

        private void SetPowerLimiterReleaseTime(double value, double multiplier)
        {
            // With no KDSPChannel as DataContext, for example before binding, nothing is written.
            if (DataContext is KDSPChannel channel)
            {
                // For example, an attack of 10 with multiplier 4 gives 40, which is then bounded
                // by the release editor's range before being stored.
                double releaseTime = (value * multiplier).Clamp(numericEditorPowerReleaseTime.Minimum, numericEditorPowerReleaseTime.Maximum);
                channel.PowerLimiter.DecayTime.EditableState = releaseTime;
            }
        }

        #endregion

        #region Peak Limiter

        private void OnPeakAttackTimeFaderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (checkBoxPeak.IsChecked == true)
            {
                // Same rule as the power fader: only a checked peak box lets fader moves update
                // the release time.
                SetPeakLimiterReleaseTime(e.NewValue, (double)comboBoxPeakMultiplier.SelectedItem);
            }
        }

        private void OnCheckBoxPeakChecked(object sender, RoutedEventArgs e)
        {
            SetPeakLimiterReleaseTime(numericEditorPeakAttackTime.Value, (double)comboBoxPeakMultiplier.SelectedItem);
        }

        private void OnCheckBoxPeakUnchecked(object sender, RoutedEventArgs e)
        {
            SetPeakLimiterReleaseTime(numericEditorPeakAttackTime.Value, (double)comboBoxPeakMultiplier.SelectedItem);
        }

        private void OnComboBoxPeakMultiplierSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Uses the newly selected multiplier from the event, because SelectedItem is not
                // read here.
                SetPeakLimiterReleaseTime(numericEditorPeakAttackTime.Value, (double)e.AddedItems[0]);
            }
        }

        private void SetPeakLimiterReleaseTime(double value, double multiplier)
        {
            if (DataContext is KDSPChannel channel)
            {
                // Bounded by the peak release editor's own Minimum and Maximum, not the power
                // editor's.
                double releaseTime = (value * multiplier).Clamp(numericEditorPeakReleaseTime.Minimum, numericEditorPeakReleaseTime.Maximum);
                channel.PeakLimiter.DecayTime.EditableState = releaseTime;
            }
        }

        #endregion
    }
}
