using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Generic;
using DalroVio.MVVM;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Flexa.ViewModels {
	/// <summary>
	//Class View Model called GpoProcessingLine
	/// </summary>
	[Export]
	public class GpoProcessingLineViewModel : SignalProcessingLineViewModel<Way> {
		private bool m_isInAlarm;
		private bool m_supportsNominalImpedanceDetection;
		private bool m_supportsPilotToneGenerator;
		private bool m_supportsPilotToneLoadMonitor;
		private bool m_supportsPilotToneVoltageMonitor;

		/// <summary>
		/// Gets the inner tone generator.
		/// </summary>
		/// <value>
		/// The inner tone generator.
		/// </value>
		public PilotToneGeneratorBlockViewModel InnerToneGenerator { get; private set; }

		/// <summary>
		/// Gets a System.Boolean value indicating whether this instance is in alarm or not.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is in alarm; otherwise, <c>false</c>.
		/// </value>
		public bool IsInAlarm {
			get { return m_isInAlarm; }
			set {
				if (m_isInAlarm != value) {
					m_isInAlarm = value;
					OnPropertyChanged("IsInAlarm");
				}
			}
		}

		/// <summary>
		/// Gets the output load detect.
		/// </summary>
		/// <value>
		/// The output load detect.
		/// </value>
		public SimplePilotToneBlockViewModel OutputLoadDetect { get; private set; }

		/// <summary>
		/// Gets the output load monitor.
		/// </summary>
		/// <value>
		/// The output load monitor.
		/// </value>
		public PilotToneBlockViewModel OutputLoadMonitor { get; private set; }

		/// <summary>
		/// Gets the output pilot tone.
		/// </summary>
		/// <value>
		/// The output pilot tone.
		/// </value>
		public PilotToneBlockViewModel OutputPilotTone { get; private set; }

		/// <summary>
		/// Gets a System.Boolean value indicating whether [supports nominal impedance detection] or not.
		/// </summary>
		/// <value>
		/// <c>true</c> if [supports nominal impedance detection] otherwise, <c>false</c>.
		/// </value>
		public bool SupportsNominalImpedanceDetection {
			get { return m_supportsNominalImpedanceDetection; }
			private set {
				if (m_supportsNominalImpedanceDetection != value) {
					m_supportsNominalImpedanceDetection = value;
					OnPropertyChanged("SupportsNominalImpedanceDetection");
				}
			}
		}

		/// <summary>
		/// Gets a System.Boolean value indicating whether [supports pilot tone generator] or not.
		/// </summary>
		/// <value>
		/// <c>true</c> if [supports pilot tone generator] otherwise, <c>false</c>.
		/// </value>
		public bool SupportsPilotToneGenerator {
			get { return m_supportsPilotToneGenerator; }
			private set {
				if (m_supportsPilotToneGenerator != value) {
					m_supportsPilotToneGenerator = value;
					OnPropertyChanged("SupportsPilotToneGenerator");
				}
			}
		}

		/// <summary>
		/// Gets a System.Boolean value indicating whether [supports pilot tone load monitor] or not.
		/// </summary>
		/// <value>
		/// <c>true</c> if [supports pilot tone load monitor]; otherwise, <c>false</c>.
		/// </value>
		public bool SupportsPilotToneLoadMonitor {
			get { return m_supportsPilotToneLoadMonitor; }
			private set {
				if (m_supportsPilotToneLoadMonitor != value) {
					m_supportsPilotToneLoadMonitor = value;
					OnPropertyChanged("SupportsPilotToneLoadMonitor");
				}
			}
		}

		/// <summary>
		/// Gets a System.Boolean value indicating whether [supports pilot tone voltage monitor] or not.
		/// </summary>
		/// <value>
		/// <c>true</c> if [supports pilot tone voltage monitor]; otherwise, <c>false</c>.
		/// </value>
		public bool SupportsPilotToneVoltageMonitor {
			get { return m_supportsPilotToneVoltageMonitor; }
			private set {
				if (m_supportsPilotToneVoltageMonitor != value) {
					m_supportsPilotToneVoltageMonitor = value;
					OnPropertyChanged("SupportsPilotToneVoltageMonitor");
				}
			}
		}

		/// <summary>
		/// Handles the PropertyChanged event of the harmonica control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void harmonica_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Restriction affects both gated features, so both flags are recomputed here.
			if (e.PropertyName == "Restricted") {
				updateSupportsPilotToneLoadMonitor();
				updateSupportsNominalImpedanceDetection();
			}
		}

		/// <summary>
		/// Handles the PropertyChanged event of the harmonicaIsEnabled control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void harmonicaIsEnabledPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// A change in the remote enable state can show or hide both the load monitor and
			// impedance detection.
			if (e.PropertyName == "RemoteState") {
				updateSupportsPilotToneLoadMonitor();
				updateSupportsNominalImpedanceDetection();
			}
		}

		/// <summary>
		/// Called when [output load detect high threshold property changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnOutputLoadDetectHighThresholdPropertyChanged(object sender, PropertyChangedEventArgs e) {
			// Only a change in the edited value moves the bound of the other threshold. Other
			// notifications, including the ones this update itself may raise, are ignored.
			if (e.PropertyName != "EditableState") return;

			var oldInfo = OutputLoadDetect.LowThreshold.Model.StateDetails as NumericalChangeableStateDetails;
			// Returns without a change when the other threshold has no numeric range to adjust.
			if (oldInfo == null) return;

			// Caps the low threshold's maximum at the current high threshold, so the low value can
			// never be raised above the high one. The device maximum is first raised to at least
			// 500, so the cap only comes from the high threshold when that is lower. Example:
			// device maximum 300 and high threshold 120 give max = min(max(300, 500), 120) = 120.
			var max = Math.Min(Math.Max(oldInfo.Maximum, 500), OutputLoadDetect.HighThreshold.Model.EditableState);
			// Clamps the default into the new range, because the coercer's upper bound may now be
			// lower than the old default.
			var value = Math.Min(oldInfo.Default, max);
			var coercer = new DoubleChangeableValueCoercer(oldInfo.Minimum, max, oldInfo.SmallChange, oldInfo.LargeChange);
			// Replaces the whole details object because the range is carried by the coercer. The
			// unit, step sizes and other bound are copied from the old details.
			var newInfo = new NumericalChangeableStateDetails(value, coercer, oldInfo.UnitMeasure);

			OutputLoadDetect.LowThreshold.Model.UpdateStateDetails(newInfo);
		}

		/// <summary>
		/// Called when [output load detect low threshold property changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnOutputLoadDetectLowThresholdPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "EditableState") return;

			var oldInfo = OutputLoadDetect.HighThreshold.Model.StateDetails as NumericalChangeableStateDetails;
			if (oldInfo == null) return;

			// Raises the high threshold's minimum to the current low threshold, so the high value
			// can never be set below the low one. The device minimum is first lowered to at most
			// 1, so the floor comes from the low threshold when that is higher. Example: device
			// minimum 4 and low threshold 20 give min = max(min(4, 1), 20) = 20.
			var min = Math.Max(Math.Min(oldInfo.Minimum, 1), OutputLoadDetect.LowThreshold.Model.EditableState);
			var value = Math.Max(oldInfo.Default, min);
			var coercer = new DoubleChangeableValueCoercer(min, oldInfo.Maximum, oldInfo.SmallChange, oldInfo.LargeChange);
			var newInfo = new NumericalChangeableStateDetails(value, coercer, oldInfo.UnitMeasure);

			OutputLoadDetect.HighThreshold.Model.UpdateStateDetails(newInfo);
		}

		/// <summary>
		/// Called when [output load monitor high threshold property changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnOutputLoadMonitorHighThresholdPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "EditableState") return;

			var oldInfo = OutputLoadMonitor.LowThreshold.Model.StateDetails as NumericalChangeableStateDetails;
			if (oldInfo == null) return;

			var max = Math.Min(Math.Max(oldInfo.Maximum, 500), OutputLoadMonitor.HighThreshold.Model.EditableState);
			var value = Math.Min(oldInfo.Default, max);
			var coercer = new DoubleChangeableValueCoercer(oldInfo.Minimum, max, oldInfo.SmallChange, oldInfo.LargeChange);
			var newInfo = new NumericalChangeableStateDetails(value, coercer, oldInfo.UnitMeasure);

			OutputLoadMonitor.LowThreshold.Model.UpdateStateDetails(newInfo);
		}

		/// <summary>
		/// Called when [output load monitor low threshold property changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnOutputLoadMonitorLowThresholdPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "EditableState") return;

			var oldInfo = OutputLoadMonitor.HighThreshold.Model.StateDetails as NumericalChangeableStateDetails;
			if (oldInfo == null) return;

			var min = Math.Max(Math.Min(oldInfo.Minimum, 1), OutputLoadMonitor.LowThreshold.Model.EditableState);
			var value = Math.Max(oldInfo.Default, min);
			var coercer = new DoubleChangeableValueCoercer(min, oldInfo.Maximum, oldInfo.SmallChange, oldInfo.LargeChange);
			var newInfo = new NumericalChangeableStateDetails(value, coercer, oldInfo.UnitMeasure);

			OutputLoadMonitor.HighThreshold.Model.UpdateStateDetails(newInfo);
		}

		/// <summary>
		/// Called when [output pilot tone high threshold property changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnOutputPilotToneHighThresholdPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "EditableState") return;

			var oldInfo = OutputPilotTone.LowThreshold.Model.StateDetails as NumericalChangeableStateDetails;
			if (oldInfo == null) return;

			// Same ceiling rule as the load thresholds, but the device maximum is raised to at
			// least 40 instead of 500. Example: device maximum 30 and high threshold 25 give max =
			// min(40, 25) = 25.
			var max = Math.Min(Math.Max(oldInfo.Maximum, 40), OutputPilotTone.HighThreshold.Model.EditableState);
			var value = Math.Min(oldInfo.Default, max);
			var coercer = new DoubleChangeableValueCoercer(oldInfo.Minimum, max, oldInfo.SmallChange, oldInfo.LargeChange);
			var newInfo = new NumericalChangeableStateDetails(value, coercer, oldInfo.UnitMeasure);

			OutputPilotTone.LowThreshold.Model.UpdateStateDetails(newInfo);
		}

		/// <summary>
		/// Called when [output pilot tone low threshold property changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnOutputPilotToneLowThresholdPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "EditableState") return;

			var oldInfo = OutputPilotTone.HighThreshold.Model.StateDetails as NumericalChangeableStateDetails;
			if (oldInfo == null) return;

			// Same floor rule as the load thresholds, but the device minimum is lowered to at most
			// 0.1 instead of 1. Example: device minimum 0.5 and low threshold 2 give min = 2.
			var min = Math.Max(Math.Min(oldInfo.Minimum, 0.1), OutputPilotTone.LowThreshold.Model.EditableState);
			var value = Math.Max(oldInfo.Default, min);
			var coercer = new DoubleChangeableValueCoercer(min, oldInfo.Maximum, oldInfo.SmallChange, oldInfo.LargeChange);
			var newInfo = new NumericalChangeableStateDetails(value, coercer, oldInfo.UnitMeasure);

			OutputPilotTone.HighThreshold.Model.UpdateStateDetails(newInfo);
		}

		/// <summary>
		/// Handles the PropertyChanged event of the supportsLoadMonitor control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void supportsLoadMonitor_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "EditableState")
				updateSupportsPilotToneLoadMonitor();
		}

		/// <summary>
		/// Handles the PropertyChanged event of the supportsNominalImpedanceDetection control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void supportsNominalImpedanceDetection_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "EditableState")
				updateSupportsNominalImpedanceDetection();
		}

		/// <summary>
		/// Updates the support nominal impedance detection.
		/// </summary>
		private void updateSupportsNominalImpedanceDetection() {
			// Shown only when the detect block exists, the device model supports impedance
			// detection, the feature is switched on, and the harmonica is not restricted. A null
			// harmonica or remote state counts as allowed, because the tests are "!= true" and "!=
			// false" rather than "== false" and "== true".
			SupportsNominalImpedanceDetection = OutputLoadDetect != null &&
												Model?.RootEntity?.Model is ISupportDiagnosticNominalImpedance &&
												Model?.SupportsNominalImpedanceDetection.EditableState == true &&
												Model?.RootEntity?.Harmonica?.Restricted != true &&
												Model?.RootEntity?.Harmonica?.IsEnabled?.RemoteState != false;
		}

		/// <summary>
		/// Updates the support pilot tone generator.
		/// </summary>
		private void updateSupportsPilotToneGenerator() {
			SupportsPilotToneGenerator = InnerToneGenerator != null && Model?.RootEntity?.Model is ISupportDiagnosticPilotToneGenerator;
		}

		/// <summary>
		/// Updates the support pilot tone load monitor.
		/// </summary>
		private void updateSupportsPilotToneLoadMonitor() {
			// Same gating as impedance detection, but tied to the load-monitor block, capability
			// and switch.
			SupportsPilotToneLoadMonitor = OutputLoadMonitor != null &&
										   Model?.RootEntity?.Model is ISupportDiagnosticLoadMonitor &&
										   Model?.SupportsLoadMonitor.EditableState == true &&
										   Model?.RootEntity?.Harmonica?.Restricted != true &&
										   Model?.RootEntity?.Harmonica?.IsEnabled?.RemoteState != false;
		}

		/// <summary>
		/// Updates the support pilot tone voltage monitor.
		/// </summary>
		private void updateSupportsPilotToneVoltageMonitor() {
			SupportsPilotToneVoltageMonitor = OutputPilotTone != null && Model?.RootEntity?.Model is ISupportDiagnosticVoltageMonitor;
		}

		/// <summary>
		/// Disposes the components.
		/// </summary>
		protected override void DisposeComponents() {
			var way = Model;

			// Child view models are disposed before the model subscriptions are removed. The model
			// is read once, so every handler comes off the same instance it was attached to.
			InnerToneGenerator?.Dispose();
			OutputPilotTone?.Dispose();
			OutputLoadMonitor?.Dispose();
			OutputLoadDetect?.Dispose();

			// Each unsubscription mirrors a subscription made in OnModelAssigned and is guarded by
			// the same null check on the block. Removing a handler that was never added has no
			// effect.
			if (way.PilotTone != null) {
				way.PilotTone.HighThr.PropertyChanged -= OnOutputPilotToneHighThresholdPropertyChanged;
				way.PilotTone.LowThr.PropertyChanged -= OnOutputPilotToneLowThresholdPropertyChanged;
			}
			if (way.LoadMonitor != null) {
				way.LoadMonitor.HighThr.PropertyChanged -= OnOutputLoadMonitorHighThresholdPropertyChanged;
				way.LoadMonitor.LowThr.PropertyChanged -= OnOutputLoadMonitorLowThresholdPropertyChanged;
			}
			if (way.LoadDetect != null) {
				way.LoadDetect.HighThr.PropertyChanged -= OnOutputLoadDetectHighThresholdPropertyChanged;
				way.LoadDetect.LowThr.PropertyChanged -= OnOutputLoadDetectLowThresholdPropertyChanged;
			}

			// Unsubscribed without a null guard, so this relies on both switch entities always
			// being present on the model.
			way.SupportsLoadMonitor.PropertyChanged -= supportsLoadMonitor_PropertyChanged;
			way.SupportsNominalImpedanceDetection.PropertyChanged -= supportsNominalImpedanceDetection_PropertyChanged;

			base.DisposeComponents();
		}
		/// <summary>
		/// Disposes the references.
		/// </summary>
		protected override void DisposeReferences() {
			var way = Model;

			if (way.PilotTone != null) {
				way.PilotTone.HighThr.PropertyChanged -= OnOutputPilotToneHighThresholdPropertyChanged;
				way.PilotTone.LowThr.PropertyChanged -= OnOutputPilotToneLowThresholdPropertyChanged;
			}
			if (way.LoadMonitor != null) {
				way.LoadMonitor.HighThr.PropertyChanged -= OnOutputLoadMonitorHighThresholdPropertyChanged;
				way.LoadMonitor.LowThr.PropertyChanged -= OnOutputLoadMonitorLowThresholdPropertyChanged;
				// Inside the load-monitor guard because the subscription was only made when that
				// block exists.
				way.SupportsLoadMonitor.PropertyChanged -= supportsLoadMonitor_PropertyChanged;
			}
			if (way.LoadDetect != null) {
				way.LoadDetect.HighThr.PropertyChanged -= OnOutputLoadDetectHighThresholdPropertyChanged;
				way.LoadDetect.LowThr.PropertyChanged -= OnOutputLoadDetectLowThresholdPropertyChanged;
				way.SupportsNominalImpedanceDetection.PropertyChanged -= supportsNominalImpedanceDetection_PropertyChanged;
			}

			var harmonica = way.RootEntity?.Harmonica;

			// Must match the subscription made in OnModelAssigned, or the harmonica keeps this
			// view model alive through its handlers.
			if (harmonica != null) {
				harmonica.PropertyChanged -= harmonica_PropertyChanged;
				harmonica.IsEnabled.PropertyChanged -= harmonicaIsEnabledPropertyChanged;
			}

			base.DisposeReferences();
		}

		/// <summary>
		/// Vents the call when the [model assigned].
		/// </summary>
		protected override void OnModelAssigned() {
			// The base call runs first so Model is assigned before it is read below.
			base.OnModelAssigned();

			var way = Model;

			if (way.PilotToneGenerator != null) {
				InnerToneGenerator = ViewModelManager.GetViewModel<PilotToneGeneratorBlockViewModel>(way.PilotToneGenerator);
				// Set early here and recomputed later by updateSupportsPilotToneGenerator.
				SupportsPilotToneGenerator = Model.RootEntity?.Model is ISupportDiagnosticPilotToneGenerator;
			}

			if (way.PilotTone != null) {
				OutputPilotTone = ViewModelManager.GetViewModel<PilotToneBlockViewModel>(way.PilotTone);
				way.PilotTone.HighThr.PropertyChanged += OnOutputPilotToneHighThresholdPropertyChanged;
				way.PilotTone.LowThr.PropertyChanged += OnOutputPilotToneLowThresholdPropertyChanged;
			}
			if (way.LoadMonitor != null) {
				OutputLoadMonitor = ViewModelManager.GetViewModel<PilotToneBlockViewModel>(way.LoadMonitor);
				way.LoadMonitor.HighThr.PropertyChanged += OnOutputLoadMonitorHighThresholdPropertyChanged;
				way.LoadMonitor.LowThr.PropertyChanged += OnOutputLoadMonitorLowThresholdPropertyChanged;
				// The switch is watched only when a load monitor exists, because without one the
				// flag stays false anyway.
				way.SupportsLoadMonitor.PropertyChanged += supportsLoadMonitor_PropertyChanged;
			}
			if (way.LoadDetect != null) {
				OutputLoadDetect = ViewModelManager.GetViewModel<SimplePilotToneBlockViewModel>(way.LoadDetect);
				way.LoadDetect.HighThr.PropertyChanged += OnOutputLoadDetectHighThresholdPropertyChanged;
				way.LoadDetect.LowThr.PropertyChanged += OnOutputLoadDetectLowThresholdPropertyChanged;
				way.SupportsNominalImpedanceDetection.PropertyChanged += supportsNominalImpedanceDetection_PropertyChanged;
			}

			var harmonica = way.RootEntity?.Harmonica;

			if (harmonica != null) {
				harmonica.PropertyChanged += harmonica_PropertyChanged;
				harmonica.IsEnabled.PropertyChanged += harmonicaIsEnabledPropertyChanged;
			}

			// Runs after every block view model and subscription is in place, so each flag starts
			// out matching the current state instead of waiting for the first change event.
			updateSupportsPilotToneGenerator();
			updateSupportsPilotToneVoltageMonitor();
			updateSupportsPilotToneLoadMonitor();
			updateSupportsNominalImpedanceDetection();
		}
	}
}
