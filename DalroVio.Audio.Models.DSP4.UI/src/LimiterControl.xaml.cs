/*
 * Links each limiter's release time to its attack time for a DSP4Channel data context, once for
 * the power limiter and once for the peak limiter. While a section's checkbox is checked, the
 * release time is the attack value times the selected multiplier. That product is passed through
 * Clamp with the release editor's Minimum and Maximum and written to the limiter's
 * ReleaseTime.EditableState. Checking the box, moving the attack fader or picking a new multiplier
 * each start that computation. Handlers are attached on Loaded and removed on Unloaded.
 */
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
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
			// Detaching first keeps a repeated Loaded from subscribing every handler twice, since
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

		private void OnCheckBoxPowerChecked(object sender, RoutedEventArgs e)
		{
			// Checking applies the current attack value at once, without waiting for the next
			// fader move. The selected multiplier must be a boxed double.
			SetPowerLimiterReleaseTime(numericEditorPowerAttackTime.Value, (double)comboBoxPowerMultiplier.SelectedItem);
		}

		/// <summary>
		/// Unchecking writes nothing, so the last computed release time stays on the channel.
		/// </summary>
		private void OnCheckBoxPowerUnchecked(object sender, RoutedEventArgs e)
		{
		}

		private void OnPowerAttackTimeFaderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (checkBoxPower.IsChecked is true)
				SetPowerLimiterReleaseTime(e.NewValue, (double)comboBoxPowerMultiplier.SelectedItem);
		}

		private void OnComboBoxPowerMultiplierSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// AddedItems is empty when the selection is cleared, so nothing is recomputed then.
			if (checkBoxPower.IsChecked is true && e.AddedItems.Count > 0)
				SetPowerLimiterReleaseTime(numericEditorPowerAttackTime.Value, (double)e.AddedItems[0]);
		}

		private void SetPowerLimiterReleaseTime(double value, double multiplier)
		{
			var dsp4Channel = DataContext as DSP4Channel;
			if (dsp4Channel is not null)
			{
				// For example, attack 5 with multiplier 3 gives 15, which Clamp then bounds by the
				// release editor's Minimum and Maximum.
				var releaseTime = (value * multiplier).Clamp(numericEditorPowerReleaseTime.Minimum, numericEditorPowerReleaseTime.Maximum);
                dsp4Channel.PowerLimiter.ReleaseTime.EditableState = releaseTime;
			}
		}

		private void OnPeakAttackTimeFaderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (checkBoxPeak.IsChecked is true)
				SetPeakLimiterReleaseTime(e.NewValue, (double)comboBoxPeakMultiplier.SelectedItem);
		}

		private void OnCheckBoxPeakChecked(object sender, RoutedEventArgs e)
		{
			SetPeakLimiterReleaseTime(numericEditorPeakAttackTime.Value, (double)comboBoxPeakMultiplier.SelectedItem);
		}

		private void OnCheckBoxPeakUnchecked(object sender, RoutedEventArgs e)
		{
		}

		private void OnComboBoxPeakMultiplierSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (checkBoxPeak.IsChecked is true && e.AddedItems.Count > 0)
				SetPeakLimiterReleaseTime(numericEditorPeakAttackTime.Value, (double)e.AddedItems[0]);
		}

		private void SetPeakLimiterReleaseTime(double value, double multiplier)
		{
			var dsp4Channel = DataContext as DSP4Channel;
			if (dsp4Channel is not null)
			{
				var releaseTime = (value * multiplier).Clamp(numericEditorPeakReleaseTime.Minimum, numericEditorPeakReleaseTime.Maximum);
				dsp4Channel.PeakLimiter.ReleaseTime.EditableState = releaseTime;
			}
		}
	}
}
