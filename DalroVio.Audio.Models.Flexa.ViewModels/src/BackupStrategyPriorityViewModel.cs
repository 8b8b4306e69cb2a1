/*
 * Presents one priority entry of a source selector: it wraps a SourceBlock whose
 * Source.EditableState is the signal source chosen for that slot. OnModelAssigned subscribes to
 * change events on the block, its parent SourceSelector, the Dante configuration, the enclosing
 * InputSource, the pilot tone block and the current source's clip, tapping and group gain, then
 * recomputes every derived property. When the block's source changes, the source-specific
 * subscriptions are moved from the stored previous source to the new one. Reordering never moves
 * priority objects; it rewrites SourceIndex values across the selector's Priorities list, and the
 * SourceIndex handlers then recompute PriorityIndex. DisposeComponents removes the subscriptions
 * made in OnModelAssigned.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Armonia;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Extensions;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.Wrapper.Audinate.Enums;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	[Export]
	public partial class BackupStrategyPriorityViewModel : GenericProcessingBlockViewModel<SourceBlock>
	{
		#region Fields
        private AlarmSeverity m_alarmStatus;
        private bool m_isActive;
        private bool m_isDigital;
        private bool m_isDraggingOverFromAbove;
        private bool m_isDraggingOverFromBelow;
        private bool m_isForced;
        /// <summary>
        /// Re-entry guard for refreshCustomThresholdSignalDetect. That method assigns
        /// ViewCustomThresholdSignalDetect, whose setter calls it again, and it writes the model
        /// value, which raises the model change handler that also calls it.
        /// </summary>
        private bool m_isValuatingCustomThresholdSignalDetect;
        private int m_priorityIndex;
        /// <summary>
        /// Source instance the status handlers are attached to. It is kept separately because, by
        /// the time Source_PropertyChanged runs, Model.Source.EditableState already holds the new
        /// source, and detachEventsStatus needs the old one to unsubscribe.
        /// </summary>
        private ISignalSource m_sourceEditableState;
        private SourceSelectionStatusEnum m_sourceSelectionStatus;
        private string m_sourceSelectionStatusDescription;
        private string m_tappedChannel;
        private string m_tappedDevice;
        /// <summary>
        /// Threshold as shown in the view: the model value minus the dBu offset computed in
        /// refreshCustomThresholdSignalDetect.
        /// </summary>
        private double m_viewCustomThresholdSignalDetect;
		#endregion

		#region Properties
		public bool IsActive
		{
			get { return m_isActive; }
			// The status is re-evaluated here because its fallback result, Active or Available,
			// depends on this flag.
			private set
			{
				if (value == m_isActive)
				{
					return;
				}

				m_isActive = value;

				OnPropertyChanged("IsActive");

				evaluateSourceSelectionStatus();
			}
		}

		public bool IsDraggingOverFromAbove
		{
			get { return m_isDraggingOverFromAbove; }
			set
			{
				if (value == m_isDraggingOverFromAbove)
				{
					return;
				}

				m_isDraggingOverFromAbove = value;

				OnPropertyChanged("IsDraggingOverFromAbove");
			}
		}

		public bool IsDraggingOverFromBelow
		{
			get { return m_isDraggingOverFromBelow; }
			set
			{
				if (value == m_isDraggingOverFromBelow)
				{
					return;
				}

				m_isDraggingOverFromBelow = value;

				OnPropertyChanged("IsDraggingOverFromBelow");
			}
		}

		public SourceSelectionStatusEnum SourceSelectionStatus
		{
			get { return m_sourceSelectionStatus; }
			set
			{
				if (m_sourceSelectionStatus == value)
				{
					return;
				}

				m_sourceSelectionStatus = value;

				OnPropertyChanged("SourceSelectionStatus");
			}
		}

		public string SourceSelectionStatusDescription
		{
			get { return m_sourceSelectionStatusDescription; }
			set
			{
				if (m_sourceSelectionStatusDescription == value)
				{
					return;
				}

				m_sourceSelectionStatusDescription = value;

				OnPropertyChanged("SourceSelectionStatusDescription");
			}
		}

		public bool IsDigital
		{
			get { return m_isDigital; }
			private set
			{
				if (value == m_isDigital)
				{
					return;
				}

				m_isDigital = value;

				OnPropertyChanged("IsDigital");
			}
		}

		public bool IsForced
		{
			get
			{
				return m_isForced;
			}
			// Setting true writes this entry's PriorityIndex into the selector's DefaultPriority;
			// setting false writes nothing, so the default stays where it was. This requires
			// Model.Parent to be a SourceSelector, since the cast throws otherwise.
			set
			{
				if (value == m_isForced)
				{
					return;
				}

				m_isForced = value;

				if (value)
				{
					// When UpdateIsForced sets the flag to true, this writes back the value
					// DefaultPriority already holds.
					SourceSelector sourceSelector = (SourceSelector)Model.Parent;
					sourceSelector.DefaultPriority.EditableState = PriorityIndex;
				}

				OnPropertyChanged("IsForced");
			}
		}

		public int PriorityIndex
		{
			get { return m_priorityIndex; }
			// Set only by RefreshPriorityIndex from the GlobalIndex of the matching priority; the
			// reorder methods also use it as a position in sourceSelector.Priorities.
			private set
			{
				if (value == m_priorityIndex)
				{
					return;
				}

				m_priorityIndex = value;

				OnPropertyChanged("PriorityIndex");
			}
		}

		public AlarmSeverity AlarmStatus
		{
			get { return m_alarmStatus; }
			private set
			{
				if (m_alarmStatus == value)
				{
					return;
				}

				m_alarmStatus = value;

				OnPropertyChanged("AlarmStatus");
			}
		}

		public string Description => Model.Description;

		/// <summary>
		/// The source this priority selects (its editable state).
		/// </summary>
		public SignalSourceViewModel Source => Model.Source.EditableState == null ? null : ViewModelManager.GetViewModel<SignalSourceViewModel>(Model.Source.EditableState);

		/// <summary>
		/// View model of the nearest ancestor SourceSelectorSignalProcessingLine of the block.
		/// </summary>
		public SourceSelectorSignalProcessingLineViewModel SourceInputLine => ViewModelManager.GetViewModel<SourceSelectorSignalProcessingLineViewModel>(Model
				.ParentOrDefault<SourceSelectorSignalProcessingLine>());

		public GainViewModel CustomThresholdSignalDetect => ViewModelManager.GetViewModel<GainViewModel>(Model.CustomThresholdSignalDetect);

		public MeterViewModel VMeterPeak
		{
			// With no source this returns a NullableMeterViewModel that has no model, so a binding
			// still gets an object. VMeterRms returns null in the same case.
			get
			{
				var source = Model.Source.EditableState;

				if (source == null)
				{
					return new NullableMeterViewModel();
				}

				return ViewModelManager.GetViewModel<MeterViewModel>(source.VPeak);
			}
		}

		public MeterViewModel VMeterRms
		{
			get
			{
				var source = Model.Source.EditableState;

				return source == null ? null : ViewModelManager.GetViewModel<MeterViewModel>(source.VRms);
			}
		}

		public string TappedDevice
		{
			get { return m_tappedDevice; }
			private set
			{
				if (m_tappedDevice == value)
				{
					return;
				}

				m_tappedDevice = value;

				OnPropertyChanged("TappedDevice");
			}
		}

		public string TappedChannel
		{
			get { return m_tappedChannel; }
			private set
			{
				if (m_tappedChannel == value)
				{
					return;
				}

				m_tappedChannel = value;

				OnPropertyChanged("TappedChannel");
			}
		}

		public InputSourceViewModel InputSource
		{
			get
			{
				var block = this.Model;
				if (block == null)
					return null;

				var inputSource = block.ParentOrDefault<InputSource>();
				if (inputSource == null)
					return null;

				return ViewModelManager.GetViewModel<InputSourceViewModel>(inputSource);
			}
		}

		public SourceGroupViewModel SourceGroup
		{
			// Resolved on every read from the current source's parent. It is null when there is no
			// block, no source, or the parent is not an ISignalSourceGroup.
			get
			{
				var sourceBlock = this.Model;
				if (sourceBlock == null)
					return null;

				var sourceEditableState = sourceBlock.Source.EditableState;
				if (sourceEditableState == null)
					return null;

				var group = (sourceEditableState.Parent as ISignalSourceGroup);
				if (group == null)
					return null;

				return ViewModelManager.GetViewModel<SourceGroupViewModel>(group);
			}
		}

		public SourcesWrappersViewModel SourceNavigator
		{
			get
			{
				return ViewModelManager.GetViewModel<SourcesWrappersViewModel>(Model);
			}
		}

		public double DigitalFsMaximum
		{
			get
			{
				return 0;
			}
		}

		public double ViewCustomThresholdSignalDetect
		{
			get { return m_viewCustomThresholdSignalDetect; }
			// Changes smaller than 1e-8 are ignored. Otherwise the new value goes through
			// refreshCustomThresholdSignalDetect with manualChange set, which clamps it and writes
			// it to the model.
			set
			{
				// Epsilon comparison
				if (Math.Abs(value - m_viewCustomThresholdSignalDetect) < 0.00000001)
				{
					return;
				}

				m_viewCustomThresholdSignalDetect = value;

				refreshCustomThresholdSignalDetect(manualChange: true);

				OnPropertyChanged("ViewCustomThresholdSignalDetect");
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// A Dante configuration remote state change can alter the source's alarm severity.
		/// </summary>
		void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				RefreshAlarmStatus();
			}
		}

		/// <summary>
		/// A change of ActiveSource on the selector can turn this entry's IsActive on or off.
		/// </summary>
		void selector_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ActiveSource")
			{
				RefreshIsActive();
			}
		}

		/// <summary>
		/// Runs when this slot is given a different source; every derived property is recomputed.
		/// </summary>
		void Source_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				RefreshIsActive();
				RefreshAlarmStatus();
				// IsDigital is refreshed before the threshold because the dBu offset applies only
				// to digital sources.
				RefreshIsDigital();
				refreshCustomThresholdSignalDetect();
				// Detach runs before attach: it unsubscribes from the stored old source and clears
				// it, then attach stores the new one and subscribes to it.
				detachEventsStatus();
				attachEventsStatus();
				evaluateSourceSelectionStatus();
				RefreshTappedInfos();
				OnPropertyChanged("VMeterPeak");
				OnPropertyChanged("VMeterRms");
				OnPropertyChanged("SourceGroup");
			}
		}

		/// <summary>
		/// This handler is attached to every priority's SourceIndex, because a reorder anywhere can
		/// move this block to another slot.
		/// </summary>
		void SourceIndex_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				RefreshPriorityIndex();
			}
		}

		void pilotToneEnable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				evaluateSourceSelectionStatus();
			}
		}

		/// <summary>
		/// A change in the block's actual pilot tone detection can switch the status to or from
		/// PilotToneNotDetected.
		/// </summary>
		void PilotToneDetectedActual_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				evaluateSourceSelectionStatus();
			}
		}

		/// <summary>
		/// The group gain feeds the dBu offset of the displayed threshold.
		/// </summary>
		void Gain_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Value")
			{
				refreshCustomThresholdSignalDetect();
			}
		}

		void CustomThresholdSignalDetect_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				refreshCustomThresholdSignalDetect();
			}
		}

		/// <summary>
		/// Switching dBu display on or off changes whether the offset applies.
		/// </summary>
		void ShowDigitalMetersInDbu_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				refreshCustomThresholdSignalDetect();
			}
		}

		/// <summary>
		/// DefaultPriority decides which entry counts as forced.
		/// </summary>
		void DefaultPriority_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				UpdateIsForced();
			}
		}

		void SignalClip_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				evaluateSourceSelectionStatus();
			}
		}

		void TappingStatus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				evaluateSourceSelectionStatus();
			}
		}

		void DigitalSignalSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// A new tapped device can change the tapping status and the displayed device name.
				case "TappedDevice":
					evaluateSourceSelectionStatus();
					RefreshTappedInfos();
					break;
				// A channel change only affects the displayed tapped names, not the status.
				case "TappedChannel":
					RefreshTappedInfos();
					break;
			}
		}

		/// <summary>
		/// Shared by the pilot tone LowThr, HighThr and Frequency values; any edit of one
		/// re-evaluates the selection status.
		/// </summary>
		void thrOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "EditableState")
			{
				evaluateSourceSelectionStatus();
			}
		}

		/// <summary>
		/// Does nothing when no source is selected. Each handler is removed before it is added, so
		/// repeated calls leave a single subscription. The group gain handler is attached only when
		/// the source has a group; the tapping and property handlers only for a
		/// DigitalSignalSource.
		/// </summary>
		private void attachEventsStatus()
		{
			if (Model.Source.EditableState != null)
			{
				m_sourceEditableState = Model.Source.EditableState;
				m_sourceEditableState.SignalClip.PropertyChanged -= SignalClip_PropertyChanged;
				m_sourceEditableState.SignalClip.PropertyChanged += SignalClip_PropertyChanged;

				if (SourceGroup != null)
				{
					SourceGroup.Gain.Gain.PropertyChanged -= Gain_PropertyChanged;
					SourceGroup.Gain.Gain.PropertyChanged += Gain_PropertyChanged;
				}

				var digitalSignalSource = m_sourceEditableState as DigitalSignalSource;
				if (digitalSignalSource != null)
				{
					digitalSignalSource.TappingStatus.PropertyChanged -= TappingStatus_PropertyChanged;
					digitalSignalSource.TappingStatus.PropertyChanged += TappingStatus_PropertyChanged;

					digitalSignalSource.PropertyChanged -= DigitalSignalSource_PropertyChanged;
					digitalSignalSource.PropertyChanged += DigitalSignalSource_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// Unsubscribes from the stored source rather than the current one. The old group's gain is
		/// reached through that source's Parent. Clearing the stored source makes a second call do
		/// nothing.
		/// </summary>
		private void detachEventsStatus()
		{
			var signalSource = m_sourceEditableState;
			if (signalSource == null)
				return;

			signalSource.SignalClip.PropertyChanged -= SignalClip_PropertyChanged;

			if (signalSource.Parent is ISignalSourceGroup oldGroup)
			{
				ViewModelManager.GetViewModel<SourceGroupViewModel>(oldGroup).Gain.Gain.PropertyChanged -= Gain_PropertyChanged;
			}

			var digitalSignalSource = signalSource as DigitalSignalSource;
			if (digitalSignalSource != null)
			{
				digitalSignalSource.TappingStatus.PropertyChanged -= TappingStatus_PropertyChanged;
				digitalSignalSource.PropertyChanged -= DigitalSignalSource_PropertyChanged;
			}

			m_sourceEditableState = null;
		}

		/// <summary>
		/// Clamps the value into [Minimum + delta, Maximum + delta]. Example: with Minimum -60,
		/// Maximum 0 and delta -4 the range is [-64, -4], so -70 becomes -64, -2 becomes -4, and
		/// -10 stays.
		/// </summary>
		private static double normalizeCustomThresholdSignalDetectValue(double value, RangedStateDetails<double> state, double delta = 0)
		{
			return value < state.Minimum + delta ? state.Minimum + delta : value > state.Maximum + delta ? state.Maximum + delta : value;
		}

		/// <summary>
		/// Keeps the model threshold and the displayed threshold in step, offset by adjustplus. If
		/// the model's state details are not ranged doubles, nothing changes.
		/// </summary>
		private void refreshCustomThresholdSignalDetect(bool manualChange = false)
		{
			if (m_isValuatingCustomThresholdSignalDetect)
			{
				return;
			}

			m_isValuatingCustomThresholdSignalDetect = true;

			var stateDetails = Model.CustomThresholdSignalDetect.StateDetails as RangedStateDetails<double>;
			if (stateDetails == null)
			{
				m_isValuatingCustomThresholdSignalDetect = false;
				return;
			}

			// The offset is nonzero only when the source has a group, is digital, and its input
			// source does not show digital meters in dBu. It is then the group gain converted by
			// DbToDbuPeak.
			double adjustplus = SourceGroup != null
					   && IsDigital
					   && !InputSource.Model.ShowDigitalMetersInDbu.EditableState ? Mathematics.ConversionHelper.DbToDbuPeak(SourceGroup.Gain.Gain.Value) : 0.0;

			// A manual edit is clamped to the model range shifted by -adjustplus, so that adding
			// adjustplus lands inside the model range. Example: with range [-60, 0] and adjustplus
			// 4, a view value of -70 becomes -64 and the model gets -60.
			if (manualChange)
			{
				ViewCustomThresholdSignalDetect = normalizeCustomThresholdSignalDetectValue(ViewCustomThresholdSignalDetect, stateDetails, -adjustplus);
				Model.CustomThresholdSignalDetect.EditableState = ViewCustomThresholdSignalDetect + adjustplus;
			}
			else
			{
				// Without a manual edit the view follows the model; with adjustplus 4 a model
				// value of -20 is shown as -24.
				ViewCustomThresholdSignalDetect = Model.CustomThresholdSignalDetect.EditableState - adjustplus;
			}

			m_isValuatingCustomThresholdSignalDetect = false;
		}

		/// <summary>
		/// Reverses the subscriptions made in OnModelAssigned. Block-level handlers come off first;
		/// detachEventsStatus then removes the handlers on the stored source.
		/// </summary>
		protected override void DisposeComponents()
		{
			var block = Model;

			if (block != null)
			{
				block.PilotToneDetectedActual.PropertyChanged -= PilotToneDetectedActual_PropertyChanged;

				block.Source.PropertyChanged -= Source_PropertyChanged;

				var flexa = Model.RootEntity as Flexa;
				if (flexa != null)
				{
					var danteConfiguration = flexa.Dante;
					if (danteConfiguration != null)
					{
						danteConfiguration.Configuration.PropertyChanged -= Configuration_PropertyChanged;
					}
				}

				if (Model.Parent is SourceSelector sourceSelector)
				{
					sourceSelector.PropertyChanged -= selector_PropertyChanged;

					sourceSelector.DefaultPriority.PropertyChanged -= DefaultPriority_PropertyChanged;

					foreach (var priorityBlock in sourceSelector.Priorities)
					{
						priorityBlock.SourceIndex.PropertyChanged -= SourceIndex_PropertyChanged;
					}

					// The pilot tone handlers exist only for a root model that supports tone
					// generation, matching the condition used when they were added.
					if (flexa?.Model is ISupportToneGeneration)
					{
						var pilotToneBlock = sourceSelector.PilotTone;
						pilotToneBlock.Enable.PropertyChanged -= pilotToneEnable_PropertyChanged;
						pilotToneBlock.LowThr.PropertyChanged -= thrOnPropertyChanged;
						pilotToneBlock.HighThr.PropertyChanged -= thrOnPropertyChanged;
						pilotToneBlock.Frequency.PropertyChanged -= thrOnPropertyChanged;
					}
				}

				var inputSource = block.ParentOrDefault<InputSource>();
				if (inputSource != null)
				{
					inputSource.ShowDigitalMetersInDbu.PropertyChanged -= ShowDigitalMetersInDbu_PropertyChanged;
				}
			}

			detachEventsStatus();

			if (block != null)
			{
				block.CustomThresholdSignalDetect.PropertyChanged -= CustomThresholdSignalDetect_PropertyChanged;
			}

			// Unsubscribes the group gain of the current source, whose group may differ from the
			// one detachEventsStatus reached through the stored source.
			if (SourceGroup != null)
			{
				SourceGroup.Gain.Gain.PropertyChanged -= Gain_PropertyChanged;
			}

			base.DisposeComponents();
		}

		/// <summary>
		/// The base call runs first so that Model is available. The cast in the pilot tone branch
		/// requires Model.Parent to be a SourceSelector.
		/// </summary>
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			Model.Source.PropertyChanged += Source_PropertyChanged;

			Model.PilotToneDetectedActual.PropertyChanged += PilotToneDetectedActual_PropertyChanged;

			var flexa = Model.RootEntity as Flexa;
			if (flexa != null)
			{
				var danteConfiguration = flexa.Dante;
				if (danteConfiguration != null)
				{
					danteConfiguration.Configuration.PropertyChanged += Configuration_PropertyChanged;
				}
			}

			if (Model.Parent is SourceSelector sourceSelector)
			{
				sourceSelector.PropertyChanged += selector_PropertyChanged;

				sourceSelector.DefaultPriority.PropertyChanged += DefaultPriority_PropertyChanged;

				foreach (var priorityBlock in sourceSelector.Priorities)
				{
					priorityBlock.SourceIndex.PropertyChanged += SourceIndex_PropertyChanged;
				}
			}

			var inputSource2 = Model.ParentOrDefault<InputSource>();
			if (inputSource2 != null)
			{
				inputSource2.ShowDigitalMetersInDbu.PropertyChanged += ShowDigitalMetersInDbu_PropertyChanged;
			}

			Model.CustomThresholdSignalDetect.PropertyChanged += CustomThresholdSignalDetect_PropertyChanged;

			if (SourceGroup != null)
			{
				SourceGroup.Gain.Gain.PropertyChanged += Gain_PropertyChanged;
			}

			if (RootEntity.Model is ISupportToneGeneration)
			{
				var pilotToneBlock = ((SourceSelector)Model.Parent).PilotTone;
				// Each pilot tone handler is removed before it is added, so one handler stays
				// attached even though LowThr, HighThr and Frequency share thrOnPropertyChanged.
				pilotToneBlock.Enable.PropertyChanged -= pilotToneEnable_PropertyChanged;
				pilotToneBlock.Enable.PropertyChanged += pilotToneEnable_PropertyChanged;
				pilotToneBlock.LowThr.PropertyChanged -= thrOnPropertyChanged;
				pilotToneBlock.LowThr.PropertyChanged += thrOnPropertyChanged;
				pilotToneBlock.HighThr.PropertyChanged -= thrOnPropertyChanged;
				pilotToneBlock.HighThr.PropertyChanged += thrOnPropertyChanged;
				pilotToneBlock.Frequency.PropertyChanged -= thrOnPropertyChanged;
				pilotToneBlock.Frequency.PropertyChanged += thrOnPropertyChanged;
			}

			// Initial evaluation order matters. Subscriptions come first; the priority index comes
			// before UpdateIsForced; IsActive comes before the status evaluation that reads it;
			// IsDigital comes before the threshold offset that depends on it.
			attachEventsStatus();
			RefreshPriorityIndex();
			RefreshIsActive();
			RefreshAlarmStatus();
			RefreshIsDigital();
			refreshCustomThresholdSignalDetect();
			evaluateSourceSelectionStatus();
			UpdateIsForced();
			RefreshTappedInfos();
		}

		/// <summary>
		/// A relative swap: -1 exchanges this entry's source with the one directly above it.
		/// </summary>
		public void MovePriority(int val)
		{
			SwitchPriority(PriorityIndex + val);
		}

        /// <summary>
        /// Moves this entry's source to targetIndex and shifts the entries in between by one slot.
        /// Example: SourceIndex values [A,B,C,D] with current 1 and target 3 become [A,C,D,B]; with
        /// current 3 and target 1 they become [A,D,B,C]. Each write raises SourceIndex change
        /// events, which make every entry recompute PriorityIndex.
        /// </summary>
        public void PlacePriority(int targetIndex)
        {
            var block = Model;
            if (block == null)
            {
                return;
            }

            SourceSelector sourceSelector = block.Parent as SourceSelector;
            if (sourceSelector == null)
            {
                return;
            }

            var currentIndex = PriorityIndex;

            if (currentIndex >= sourceSelector.Priorities.Count || targetIndex >= sourceSelector.Priorities.Count || targetIndex < 0)
            {
                return;
            }

            if (currentIndex == targetIndex)
            {
                return;
            }
            
            // The moving value is saved before the loop overwrites its slot.
            var currentSourceIndex = sourceSelector.Priorities[currentIndex].SourceIndex.EditableState;

            // insertion from above    
            if (currentIndex < targetIndex)
            {
                for (var i = currentIndex; i < targetIndex; i++)
                {
                    sourceSelector.Priorities[i].SourceIndex.EditableState = sourceSelector.Priorities[i + 1].SourceIndex.EditableState;
                }
            }
            // insertion from below
            else
            {
                for (var i = currentIndex; i > targetIndex; i--)
                {
                    sourceSelector.Priorities[i].SourceIndex.EditableState = sourceSelector.Priorities[i - 1].SourceIndex.EditableState;
                }

            }

            sourceSelector.Priorities[targetIndex].SourceIndex.EditableState = currentSourceIndex;
        }

		/// <summary>
		/// Severity comes from the GetSourceAlarmSeverity extension on the current source.
		/// </summary>
		public void RefreshAlarmStatus()
		{
			var block = Model;
			if (block == null)
			{
				return;
			}

			AlarmStatus = block.Source.EditableState.GetSourceAlarmSeverity();
		}

		/// <summary>
		/// Sources are compared by AbsoluteId; the result is false when either the active source or
		/// this slot's source is null.
		/// </summary>
		public void RefreshIsActive()
		{
			var block = Model;
			if (block == null)
			{
				return;
			}

			var selector = block.Parent as SourceSelector;
			if (selector == null)
			{
				return;
			}

			var activeSource = selector.ActiveSource;
			var source = block.Source.EditableState;

			IsActive =
				activeSource != null
				&& source != null
				&& source.AbsoluteId == activeSource.AbsoluteId;
		}

		/// <summary>
		/// Sets SourceSelectionStatus and its description from the entry's source: a tapping error
		/// of a digital source first, then a missing pilot tone while the selector detects it, then a
		/// clip; otherwise the entry is active or available.
		/// </summary>
		private void evaluateSourceSelectionStatus()
		{
			var block = Model;
			// With no block or no source the status is None with an empty description.
			var source = block?.Source.EditableState;
			if (source == null)
			{
				SourceSelectionStatus = SourceSelectionStatusEnum.None;
				SourceSelectionStatusDescription = string.Empty;
				return;
			}

			// Null when the parent is not a SourceSelector, which skips the pilot tone check.
			var pilotTone = (block.Parent as SourceSelector)?.PilotTone;

			// A tapping error outranks a missing pilot tone and a clip, in that order.
			if (source is DigitalSignalSource digitalSignalSource
				&& digitalSignalSource.TappingStatus.RemoteState.GetStatusSeverity() == StatusSeverity.Error)
			{
				SourceSelectionStatus = SourceSelectionStatusEnum.TappingError;
				SourceSelectionStatusDescription = string.Empty;
			}
			else if (pilotTone != null && pilotTone.Enable.EditableState && !block.PilotToneDetectedActual.RemoteState)
			{
				SourceSelectionStatus = SourceSelectionStatusEnum.PilotToneNotDetected;
				SourceSelectionStatusDescription = LocalizationManager.GetResource<string>(TextKeysFlexa.PilotToneNotDetected);
			}
			else if (source.SignalClip.RemoteState)
			{
				SourceSelectionStatus = SourceSelectionStatusEnum.Clip;
				SourceSelectionStatusDescription = LocalizationManager.GetResource<string>(TextKeysFlexa.InputIsClipping);
			}
			else
			{
				SourceSelectionStatus = IsActive ? SourceSelectionStatusEnum.Active : SourceSelectionStatusEnum.Available;
				SourceSelectionStatusDescription = string.Empty;
			}
		}

		/// <summary>
		/// DigitalSignalSource, AES3SignalSource and USBSignalSource count as digital; any other
		/// source, or none, does not.
		/// </summary>
		public void RefreshIsDigital()
		{
			var block = Model;
			if (block == null)
			{
				return;
			}

			var source = block.Source.EditableState;

			IsDigital =
				source is DigitalSignalSource
				|| source is AES3SignalSource
				|| source is USBSignalSource;
		}

		/// <summary>
		/// Finds the priority whose SourceIndex equals this block's GlobalIndex. Example: if
		/// Priorities[2].SourceIndex is 5 and this block's GlobalIndex is 5, PriorityIndex becomes
		/// the GlobalIndex of that priority. With no match, PriorityIndex and IsForced stay
		/// unchanged.
		/// </summary>
		public void RefreshPriorityIndex()
		{
			var sourceBlock = Model;
			if (sourceBlock == null)
			{
				return;
			}

			var sourceSelector = sourceBlock.Parent as SourceSelector;
			if (sourceSelector == null)
			{
				return;
			}

			var priorityIndex = sourceSelector.Priorities.FirstOrDefault(x => x.SourceIndex.EditableState == sourceBlock.GlobalIndex);
			if (priorityIndex == null)
			{
				return;
			}

			PriorityIndex = priorityIndex.GlobalIndex;
			UpdateIsForced();
		}

		/// <summary>
		/// Only a DigitalSignalSource carries tapped names; any other source, or none, shows empty
		/// strings.
		/// </summary>
		public void RefreshTappedInfos()
		{
			DigitalSignalSource dss = Model?.Source.EditableState as DigitalSignalSource;
			if (dss != null)
			{
				TappedDevice = dss.TappedDevice;
				TappedChannel = dss.TappedChannel;
			}
			else
			{
				TappedDevice = String.Empty;
				TappedChannel = String.Empty;
			}
		}


		/// <summary>
		/// Assigning the source raises the Source handler, which recomputes all derived state.
		/// </summary>
		public void SelectSource(SourceWrapper toSelect)
		{
			if (toSelect == null)
			{
				return;
			}

			var priorityBlock = Model;
			if (priorityBlock == null)
			{
				return;
			}

			priorityBlock.Source.EditableState = toSelect.Source;
		}

		/// <summary>
		/// Exchanges the SourceIndex values of two slots. Example: [A,B,C] with current 0 and
		/// target 2 becomes [C,B,A]. When current equals target, both writes store the same value.
		/// </summary>
		public void SwitchPriority(int targetIndex)
		{
			var block = Model;
			if (block == null)
			{
				return;
			}

			SourceSelector sourceSelector = block.Parent as SourceSelector;
			if (sourceSelector == null)
			{
				return;
			}

			var currentIndex = PriorityIndex;

			if (currentIndex >= sourceSelector.Priorities.Count || targetIndex >= sourceSelector.Priorities.Count || targetIndex < 0)
			{
				return;
			}

			var currentSourceIndex = sourceSelector.Priorities[currentIndex].SourceIndex.EditableState;
			var targetSourceIndex = sourceSelector.Priorities[targetIndex].SourceIndex.EditableState;

			sourceSelector.Priorities[currentIndex].SourceIndex.EditableState = targetSourceIndex;
			sourceSelector.Priorities[targetIndex].SourceIndex.EditableState = currentSourceIndex;
		}

		/// <summary>
		/// The entry is forced when DefaultPriority equals its PriorityIndex. This requires a
		/// SourceSelector parent.
		/// </summary>
		public void UpdateIsForced()
		{
			IsForced = ((SourceSelector)Model.Parent).DefaultPriority.EditableState == PriorityIndex;
		}
		#endregion

		#region Commands
		#endregion

        #region Inner Classes
        /// <summary>
        /// Meter returned by VMeterPeak when no source exists. Without a Model, Maximum and Minimum
        /// both return double.MaxValue, the value is 0, and SecondaryMeter is another model-less
        /// instance.
        /// </summary>
        public class NullableMeterViewModel : MeterViewModel
        {
            public override double Maximum
            {
                get
                {
                    if (Model == null)
                    {
                        return double.MaxValue;
                    }
                    
                    return base.Maximum;
                }
            }

            public override MeterViewModel SecondaryMeter
            {
                get
                {
                    if (Model == null)
                    {
                        return new NullableMeterViewModel();
                    }
                    
                    return base.SecondaryMeter;
                }
            }

            public override double Minimum
            {
                get
                {
                    if (Model == null)
                    {
                        return double.MaxValue;
                    }
                    
                    return base.Minimum;
                }
            }

            protected override double GetValue()
            {
                if (Model == null)
                {
                    return 0;
                }
                
                return base.GetValue();
            }

            protected override void SetValue(double value)
            {
                base.SetValue(value);
            }
        }
        #endregion
    }
}
