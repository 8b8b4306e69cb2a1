/*
 * Tracks the active source of the model's SourceSelector and exposes it for display. Each change
 * of that source rewires the digital-source listener, rebuilds the Dante patcher, recomputes the
 * digital flag and tapped device/channel, and renotifies the meters and source group.
 * OnModelAssigned fetches the backup-strategy, enable and pilot-tone view models, syncs the
 * current source, and subscribes to selector, alarm and enable changes; DisposeComponents removes
 * those same subscriptions. Alarm state combines the backup alarm level with the pilot-tone alarm.
 * Pilot-tone enable is tied to backup-strategy enable, so disabling backup switches pilot tone
 * off, and enabling pilot tone turns custom-threshold signal detection off.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Utils;
using DalroVio.Audio;

#pragma warning disable CA1416

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	[Export]
    public class SourceSelectorSignalProcessingLineViewModel : MeteredSignalProcessingLineViewModel<SourceSelectorSignalProcessingLine>
	{
        private BackupStrategyPriorityViewModel m_currentlyActivePriority;
		private ISignalSource m_currentlyActiveSource;
		private string m_currentlyActiveSourceTappedChannel;
		private string m_currentlyActiveSourceTappedDevice;
        private AoipPatchableViewModel m_currentPatchable;
        private bool m_isDigital;
        private bool m_isInAlarm;

        public ObservableCollection<string> BackupModeSource { get; private set; }

        public BackupStrategyViewModel BackupStrategy { get; private set; }

        public EnableViewModel BackupStrategyEnable { get; private set; }

        public ObservableCollection<string> BackupStrategySource { get; }

        public ObservableCollection<string> BackupThresholdSource { get; private set; }

        public ISignalSource CurrentlyActiveSource
		{
			get => m_currentlyActiveSource;
		    set
			{
				// Returning early on an equal source skips all rewiring, so reassigning the same
				// source neither rebuilds the patchable nor raises notifications.
				if (Equals(value, m_currentlyActiveSource))
					return;

			    // Detach from the outgoing digital source first, otherwise its tapped-coordinate
			    // changes would keep refreshing the display after it is no longer active.
			    if (m_currentlyActiveSource as DigitalSignalSource is { } digi)
			        digi.PropertyChanged -= DigiCurrentlyActiveSource_PropertyChanged;

			    m_currentlyActiveSource = value;

				// Only DigitalSignalSource is watched, because it is the only type
				// RefreshTappedInfos reads tapped device and channel from.
				if (m_currentlyActiveSource as DigitalSignalSource is { } newDigi)
					newDigi.PropertyChanged += DigiCurrentlyActiveSource_PropertyChanged;

				OnPropertyChanged(nameof(CurrentlyActiveSource));
				updatePatcher();
				RefreshIsDigital();
				RefreshTappedInfos();

				// The meter and group getters are computed from CurrentlyActiveSource, so they are
				// renotified here rather than stored.
				OnPropertyChanged(nameof(VMeterPeak));
				OnPropertyChanged(nameof(VMeterRms));
				OnPropertyChanged(nameof(SourceGroup));
			}
		}
		public string CurrentlyActiveSourceTappedChannel
		{
			get => m_currentlyActiveSourceTappedChannel;
			private set
			{
				if (m_currentlyActiveSourceTappedChannel == value)
					return;
				m_currentlyActiveSourceTappedChannel = value;
				OnPropertyChanged(nameof(CurrentlyActiveSourceTappedChannel));
			}
		}
		public string CurrentlyActiveSourceTappedDevice
		{
			get => m_currentlyActiveSourceTappedDevice;
			private set
			{
				if (m_currentlyActiveSourceTappedDevice == value)
					return;
				m_currentlyActiveSourceTappedDevice = value;
				OnPropertyChanged(nameof(CurrentlyActiveSourceTappedDevice));
			}
		}

		public string Description { get; set; }

		public double DigitalFsMaximum => 0;

		public RemoteComponent<double> HiPassFreq => Model.SourceSelector.HiPassFreq;

        public PilotToneGpoBlockViewModel InputInnerPilotTone { get; private set; }

        public InputSourceViewModel InputSource
        {
            get
            {
                // Yields null when there is no model or no InputSource ancestor of it.
                var inputSource = Model?.ParentOrDefault<InputSource>();
                if (inputSource == null)
                {
                    return null;
                }

                return inputSource.GetViewModel<InputSourceViewModel>();
            }
        }

        public bool IsDigital
		{
			get => m_isDigital;
			private set
			{
				if(value == m_isDigital)
					return;
				m_isDigital = value;
				OnPropertyChanged(nameof(IsDigital));
			}
		}
        public bool IsInAlarm
        {
            get => m_isInAlarm;
            private set
            {
                if(m_isInAlarm == value)
                    return;

                m_isInAlarm = value;
                OnPropertyChanged(nameof(IsInAlarm));
            }
        }

        public AoipDevicePatcherViewModel Patcher { get; }

        public SourceGroupViewModel SourceGroup
        {
            get
            {
                // Null when no source is active or the active source belongs to no group.
                if (CurrentlyActiveSource is not {} source)
                    return null;
                if (source.SignalSourceGroup is not {} group)
                    return null;

                return group.GetViewModel<SourceGroupViewModel>();
            }
        }

		public override MeterViewModel VMeterPeak
		{
			get
			{
				// With no active source a fresh NullableMeterViewModel is returned instead of
				// null, so meter bindings always receive an object.
				if (CurrentlyActiveSource is not { } source)
					return new BackupStrategyPriorityViewModel.NullableMeterViewModel();

				return source.VPeak.GetViewModel<MeterViewModel>();
			}
		}

		public override MeterViewModel VMeterRms
		{
			get
			{
				if (CurrentlyActiveSource is not { } source)
					return new BackupStrategyPriorityViewModel.NullableMeterViewModel();

				return source.VRms.GetViewModel<MeterViewModel>();
			}
		}

        #region Ctor

        public SourceSelectorSignalProcessingLineViewModel()
        {
            // The patcher lives for the whole view model; updatePatcher only swaps the patchable
            // it shows.
            Patcher = new AoipDevicePatcherViewModel();

            // Fixed two-entry list, Force then Auto, built once at construction, unlike the mode
            // and threshold lists built in OnModelAssigned.
            BackupStrategySource = new ObservableCollection<string>
            {
                LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_Force),
                LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_Auto),
            };
        }

        #endregion

        #region Event handlers
        
        private void BackupAlarm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only AlarmLevel changes matter; other property changes on the backup alarm are
            // ignored.
            if (e.PropertyName == nameof(Model.SourceSelector.BackupAlarm.AlarmLevel))
            {
                EvaluateIsInAlarm();
            }
        }

        private void DigiCurrentlyActiveSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the tapped coordinates refresh the shown device and channel.
            if (e.PropertyName == nameof(DigitalSignalSource.TappedDevice) ||
                e.PropertyName == nameof(DigitalSignalSource.TappedChannel))
                RefreshTappedInfos();
        }

        private void HasPilotToneAlarm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Model.SourceSelector.HasPilotToneAlarm.RemoteState))
            {
                EvaluateIsInAlarm();
            }
        }

        protected void OnBackupStrategyEnablePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When backup strategy is switched off while pilot tone is on, pilot tone is forced
            // off, so pilot tone never stays enabled without backup strategy. Turning backup back
            // on does not re-enable it.
            if (e.PropertyName == nameof(BackupStrategyEnable.Value) &&
                !BackupStrategyEnable.Value && InputInnerPilotTone.Enable.Value)
            {
                InputInnerPilotTone.Enable.Value = false;
            }
        }

        private void OnInputInnerPilotToneEnable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals(nameof(InputInnerPilotTone.Enable.Value)))
                return;

            // Enabling pilot tone clears custom-threshold signal detection; disabling pilot tone
            // leaves that setting as it is.
            if (InputInnerPilotTone.Enable.Value)
                Model.SourceSelector.CustomThresholdSignalDetectEnable.EditableState = false;
        }

        private void SourceSelector_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The selector's ActiveSource is copied through the setter so that all dependent state
            // is refreshed.
            if (e.PropertyName == nameof(SourceSelector.ActiveSource))
            {
                CurrentlyActiveSource = Model.SourceSelector.ActiveSource;
            }
        }

        #endregion

        private void updatePatcher()
        {
            // The previous patchable is disposed before a new one is built, so at most one
            // AoipPatchableViewModel is held here at a time.
            m_currentPatchable?.Dispose();
            m_currentPatchable = null;

            var activeSource = CurrentlyActiveSource;

            // Searches every source wrapper, recursively, for the first Dante wrapper wrapping the
            // active source. A non-Dante or null source finds none and the patcher is cleared.
            var sourceWrapper = Model.AvailableSources.GetSourceWrappersRecursive().OfType<DanteSourceWrapper>().FirstOrDefault(x => x.Source == activeSource);
            if (sourceWrapper == null)
            {
                Patcher.SetPatchable(null);
                return;
            }

            m_currentPatchable = new AoipPatchableViewModel(sourceWrapper);
            Patcher.SetPatchable(m_currentPatchable);
        }

        #region Override methods

        protected override void DisposeComponents()
		{
		    // Mirrors the subscriptions made in OnModelAssigned and in the CurrentlyActiveSource
		    // setter.
		    var smodel = Model;
			smodel.SourceSelector.PropertyChanged -= SourceSelector_PropertyChanged;
			BackupStrategyEnable.PropertyChanged -= OnBackupStrategyEnablePropertyChanged;
			smodel.SourceSelector.BackupAlarm.PropertyChanged -= BackupAlarm_PropertyChanged;

            smodel.SourceSelector.HasPilotToneAlarm.PropertyChanged -= HasPilotToneAlarm_PropertyChanged;
			
			// unsubscribe Digi coordinates changes
			if (m_currentlyActiveSource as DigitalSignalSource is { } digi)
					digi.PropertyChanged -= DigiCurrentlyActiveSource_PropertyChanged;

            // The enable handler is detached before the pilot-tone block is disposed.
            if (InputInnerPilotTone is { } block)
			{
                if (block.Enable is { } enable)
                    enable.PropertyChanged -= OnInputInnerPilotToneEnable_PropertyChanged;
                block.Dispose();
			}

            BackupStrategy.Dispose();
            BackupStrategyEnable.Dispose();

            base.DisposeComponents();
		}
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			// Description is the user-facing global index as text, e.g. index 4 gives "4"; no
			// change notification is raised for it.
			Description = Model.GlobalIndexForUser.ToString();
            
			BackupStrategy = Model.SourceSelector.GetViewModel<BackupStrategyViewModel>();
			BackupStrategyEnable = Model.SourceSelector.BackupStrategyEnable.GetViewModel<EnableViewModel>();

			InputInnerPilotTone = Model.SourceSelector.PilotTone.GetViewModel<PilotToneGpoBlockViewModel>();
			
			// The initial source goes through the setter before subscribing, which also builds the
			// patcher and tapped info for it.
			CurrentlyActiveSource = Model.SourceSelector.ActiveSource;
			Model.SourceSelector.PropertyChanged += SourceSelector_PropertyChanged;

            // Applies the pilot-tone/backup rule to the loaded state, before the enable handler is
            // attached.
            if (InputInnerPilotTone.Enable.Value && !BackupStrategyEnable.Value)
            {
                InputInnerPilotTone.Enable.Value = false;
            }

            InputInnerPilotTone.Enable.PropertyChanged += OnInputInnerPilotToneEnable_PropertyChanged;

            Model.SourceSelector.BackupAlarm.PropertyChanged += BackupAlarm_PropertyChanged;
            Model.SourceSelector.HasPilotToneAlarm.PropertyChanged += HasPilotToneAlarm_PropertyChanged;

            // Alarm handlers only react to later changes, so the starting state is computed once
            // here.
            EvaluateIsInAlarm();
			
			BackupStrategyEnable.PropertyChanged += OnBackupStrategyEnablePropertyChanged;

			BackupModeSource = new ObservableCollection<string>
			{
				LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_SignalPresence)
			};

			// Signal presence is always offered; pilot tone is added only when the root model
			// supports tone generation.
			if (((RemoteableEntity)RootEntity).Model is ISupportToneGeneration)
			{
				BackupModeSource.Add(LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_PilotTone));
			}

			BackupThresholdSource = new ObservableCollection<string>
			{
				LocalizationManager.GetResource<string>(AudioCommonTextKeys.Default),
				LocalizationManager.GetResource<string>(AudioCommonTextKeys.User)
			};
		}

		#endregion

		public void DisableManualSrcSelection()
		{
			// Depends on BackupStrategy, which is set only in OnModelAssigned.
			BackupStrategy.Model.ManualSource.ResetEditableState();
		}

		public void EvaluateIsInAlarm()
		{
			var model = Model;
			// True when the backup alarm is at Alarm severity or the pilot-tone alarm state is
			// true; any other severity with no pilot-tone alarm gives false, as does a missing
			// model.
			IsInAlarm = model != null && (model.SourceSelector.BackupAlarm.AlarmLevel == AlarmSeverity.Alarm || model.SourceSelector.HasPilotToneAlarm.RemoteState);
		}

		public void RefreshIsDigital()
		{
			// AES3 and USB sources also count as digital, even though only DigitalSignalSource
			// supplies tapped coordinates.
			IsDigital = CurrentlyActiveSource switch
			{
				DigitalSignalSource _ => true,
				AES3SignalSource _ => true,
				USBSignalSource _ => true,
				_ => false
			};
		}

		public void RefreshTappedInfos()
		{
			// Non-digital or null sources show empty strings rather than null.
			if (CurrentlyActiveSource is DigitalSignalSource digiSS)
			{
				CurrentlyActiveSourceTappedDevice = digiSS.TappedDevice;
				CurrentlyActiveSourceTappedChannel = digiSS.TappedChannel;
			}
			else
			{
				CurrentlyActiveSourceTappedDevice = string.Empty;
				CurrentlyActiveSourceTappedChannel = string.Empty;
			}
		}


	}
}
