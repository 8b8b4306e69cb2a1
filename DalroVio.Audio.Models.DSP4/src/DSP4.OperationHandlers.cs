/*
 * Applies the operations reported by the DSP4 device to this entity's state, one handler per
 * operation type. Each handler casts the incoming Operation to its concrete type and either
 * updates remote states on this class directly or forwards the update to the input equalizer, the
 * pre-output equalizer, the modules or every channel from GetChannels. Most handlers return true,
 * while the input gain, delay and filter handlers pass back the input equalizer's result. The file
 * also builds aggregates such as overall temperature, headroom and output voltage from per-module
 * and per-channel remote states, generates the alarm sentries, restarts the link from an error
 * timer, and invalidates remote state when the link goes down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Operations.PreOutput;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.CrossoverFilter;
using DalroVio.Audio.Common.DSP4.Operations.Input;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.PowerLimiter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Common.Operations.LoadImpedance;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.DSP4.Components;
using DalroVio.Audio.Models.DSP4.Components.Details;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Grouping;
using DalroVio.FirmwareUpdate;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Audio.Common.Commands;
using UpdateMeters = DalroVio.Audio.Common.DSP4.Operations.UpdateMeters;
using UpdateStatus = DalroVio.Audio.Common.DSP4.Operations.UpdateStatus;

#pragma warning disable CS1591

namespace DalroVio.Audio.Models.DSP4
{
    public partial class DSP4 : SynchronizableEntity, IFeatureable, IPresetManageable, ISupportPresetLoad, ISupportPresetSave
    {
        #region Events

        public event EventHandler<EntityGeneratorNeededEventArgs> GeneratorNeeded;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Runs the base forced synchronization first, then has the input equalizer replay its
        /// cached remote values.
        /// </summary>
        protected override void OnForceSynchronizeFromRemote(bool forcedDueLocking = false)
        {
            base.OnForceSynchronizeFromRemote(forcedDueLocking);
            InputEqualizer._ForceSynchronizeFromCachedRemote();
        }

        /// <summary>
        /// The cache cleared here is the one OnForceSynchronizeFromRemote replays from, so a forced
        /// synchronization after a realign has started does not reuse values cached before it.
        /// </summary>
        protected override void OnRealignStarted(RealignStartedEventArgs args)
        {
            base.OnRealignStarted(args);
            InputEqualizer._ClearSynchronizeCache();
        }

        #endregion

        #region OperationHandlers

        /// <summary>
        /// The cast throws InvalidCastException if the handler is registered for the wrong
        /// operation type, and the same holds for every handler below.
        /// </summary>
        bool UpdatePreOutputFilters(Operation operation)
        {
            UpdatePreOutputParametricFilters update = (UpdatePreOutputParametricFilters)operation;
            PreOutputEqualizer.UpdateParametricFilters(update);

            return true;
        }

        /// <summary>
        /// The same update object goes to every channel of every module, with no filtering by
        /// channel here. Any selection of the target channel has to happen inside DSP4Channel.
        /// </summary>
        bool UpdateChannelCrossoverFilter(Operation operation)
        {
            UpdateCrossoverFilter update = (UpdateCrossoverFilter)operation;

            foreach (DSP4Channel channel in GetChannels())
            {
                channel.UpdateCrossOverFilters(update);
            }
            return true;
        }

        /// <summary>
        /// Unlike the channel handlers, this one returns the input equalizer's result instead of a
        /// constant true.
        /// </summary>
        private bool UpdateInputGainOperationHandler(Operation operation)
        {
            UpdateInputGain update = (UpdateInputGain)operation;
            return InputEqualizer._UpdateInputEqualizerGainOperationHandler(update);
        }

        private bool UpdateInputDelayOperationHandler(Operation operation)
        {
            UpdateInputDelay update = (UpdateInputDelay)operation;
            return InputEqualizer._UpdateInputEqualizerDelayOperationHandler(update);
        }

        private bool UpdateInputEqualizerFilterOperationHandler(Operation operation)
        {
            UpdateFilter update = (UpdateFilter)operation;
            return InputEqualizer._UpdateInputEqualizerFilterOperationHandler(update);
        }

        /// <summary>
        /// Mute is the device-level mute, while polarity is stored on the input equalizer's
        /// PhaseReverse, so one operation updates two separate components.
        /// </summary>
        private bool UpdateInputMuteAndPolarityOperationHandler(Operation operation)
        {
            UpdateInputMuteAndPolarity update = (UpdateInputMuteAndPolarity)operation;
            Mute.UpdateRemoteState(update.Mute);
            InputEqualizer.PhaseReverse.UpdateRemoteState(update.Polarity);
            return true;
        }

        /// <summary>
        /// Broadcasts the limiter update to each channel's PowerLimiter component. The peak
        /// limiter, gain, delay and mute/polarity handlers below follow the same pattern.
        /// </summary>
        bool UpdatePowerLimiterOperationHandler(Operation operation)
        {
            UpdatePowerLimiter update = (UpdatePowerLimiter)operation;

            foreach(var channel in GetChannels())
            {
                channel.PowerLimiter.UpdatePowerLimiterOperationHandler(update);
            }

            return true;
        }

        bool UpdatePeakLimiterOperationHandler(Operation operation)
        {
            Common.DSP4.Operations.Output.Channel.PeakLimiter.UpdatePeakLimiter update = (Common.DSP4.Operations.Output.Channel.PeakLimiter.UpdatePeakLimiter)operation;

            foreach (var channel in GetChannels())
            {
                channel.PeakLimiter.UpdatePeakLimiterOperationHandler(update);
            }

            return true;
        }

        bool UpdateChannelGainOperationHandler(Operation operation)
        {
            UpdateChannelGain update = (UpdateChannelGain)operation;

            foreach (DSP4Channel channel in GetChannels())
            {
                channel.UpdateGainOperationHandler(update);
            }

            return true;
        }

        bool UpdateChannelDelayOperationHandler(Operation operation)
        {
            UpdateChannelDelay update = (UpdateChannelDelay)operation;

            foreach (DSP4Channel channel in GetChannels())
            {
                channel.UpdateDelayOperationHandler(update);
            }

            return true;
        }

        bool UpdateMuteAndPolarityOperationHandler(Operation operation)
        {
            UpdateMuteAndPolarity update = (UpdateMuteAndPolarity)operation;

            foreach (var channel in GetChannels())
            {
                channel.UpdateMuteAndPolarityOperationHandler(update);
            }

            return true;
        }

        /// <summary>
        /// Yields channels lazily, module by module in Modules order. It does not filter on
        /// IsItemActive and re-enumerates Modules on each call.
        /// </summary>
        IEnumerable<DSP4Channel> GetChannels()
        {
            foreach (DSP4Module module in Modules)
            {
                foreach (DSP4Channel channel in module.Channels)
                {
                    yield return channel;
                }
            }
        }

        /// <summary>
        /// The setter compares by reference only, so assigning a different list with the same
        /// channels still raises PropertyChanged.
        /// </summary>
        public List<DSP4Channel> AvailableChannels
        {
            get
            {
                return m_availableChannels;
            }

            private set
            {
                if (m_availableChannels == value)
                {
                    return;
                }

                m_availableChannels = value;
                OnPropertyChanged("AvailableChannels");
            }
        }

        /// <summary>
        /// Collects only channels whose IsItemActive is true. Because a new list is built on every
        /// call, the reference check in the setter always passes and AvailableChannels notification
        /// fires each time.
        /// </summary>
        private void refreshAvailableChannels()
        {

            List<DSP4Channel> activeChannels = new List<DSP4Channel>();
            foreach (var module in Modules)
            {
                foreach (var channel in module.Channels)
                {
                    if (channel.IsItemActive)
                    {
                        activeChannels.Add(channel);
                    }
                }
            }
            AvailableChannels = activeChannels;
        }

        /// <summary>
        /// Has two paths. A live-impedance request is routed whole to one channel's
        /// LiveImpedanceController. Any other aggregate is unpacked and its inner operations are
        /// executed one by one.
        /// </summary>
        bool UpdateAggregatedOperationHandler(Operation operation)
        {
            AggregatedOperation aggregated = (AggregatedOperation)operation;

            if (aggregated.Command is GetChannelLiveImpedance)
            {
                GetChannelLiveImpedance cmd = aggregated.Command as GetChannelLiveImpedance;

                // The lookup uses m_availableChannels, so only active channels can receive live
                // impedance. Before refreshAvailableChannels has run, or when no channel's Index
                // matches, the result is silently dropped.
                if (m_availableChannels != null)
                {
                    DSP4Channel ch = m_availableChannels.FirstOrDefault(c => c.Index == cmd.Channel);

                    if (ch != null)
                        ch.LiveImpedanceController.UpdateStatus(aggregated);
                }
            }
            else
            {
                // Inner operations are passed to Execute in their stored order. Frequency, module,
                // phase and variance array operations are skipped on this path, so they never
                // reach a handler through a non-live-impedance aggregate.
                foreach (var internalOperation in aggregated.Operations)
                {
                    if (!(internalOperation is UpdateFrequencyArray) &&
                        !(internalOperation is UpdateModuleArray) &&
                        !(internalOperation is UpdatePhaseArray) &&
                        !(internalOperation is UpdateVarianceArray))
                    {
                        Execute(internalOperation);
                    }
                }
            }

            return true;
        }

        private bool UpdateDiscoveryInfoOperationHandler(Operation operation)
        {
            UpdateDiscoveryInfo update = (UpdateDiscoveryInfo)operation;
            SetSerial(update.SerialNumber);

            return true;
        }

        /// <summary>
        /// Copies the system parameters into the routing, digital backup, gain trim and digital
        /// mode remote states.
        /// </summary>
        private bool UpdateSystemParametersOperationHandler(Operation operation)
        {
            UpdateSystemParametersData update = (UpdateSystemParametersData)operation;

            InputRouting.UpdateRemoteState(update.InputSel);
            ARoutingMode.UpdateRemoteState(update.ARoutingMode);
            BRoutingMode.UpdateRemoteState(update.BRoutingMode);
            DigitalBackup.UpdateRemoteState(update.DigitalBackup);
            // The gain trim arrives as a linear factor and is stored in dB through LinearToDB.
            DigitalGainTrim.UpdateRemoteState(update.DigitalGainTrim.LinearToDB());
            DigitalMode.UpdateRemoteState(update.DigitalMode);

            return true;
        }

        private bool UpdateCurrentPresetnameOperationHandler(Operation operation)
        {
            UpdateSpecificPreset update = (UpdateSpecificPreset)operation;
            CurrentPresetName.UpdateRemoteState(update.PresetName);

            return true;
        }

        private bool ReportAcceptOperationHandler(Operation operation)
        {
            ReportAccept report = (ReportAccept)operation;
            // The accept report goes to the pre-output custom FIR first, then to each channel and
            // that channel's output custom FIR.
            PreOutputEqualizer.Layer.CustomFIR._ReportAcceptOperationHandler(report);

            foreach (DSP4Channel channel in GetChannels())
            {
                channel.ReportAcceptOperationHandler(report);
                channel.OutputEqualizer.Layer.CustomFIR._ReportAcceptOperationHandler(report);
            }

            return true;
        }

        private bool ReportRejectOperationHandler(Operation operation)
        {
            ReportReject report = (ReportReject)operation;

            // A rejection is only written to the trace log. No state is rolled back, and the
            // handler still reports success.
            LogManager.WriteTrace($"DSP4:ReportReject -> {LinkId} Command:{report.Command.CommandId} Reason:{report.Reason}");

            return true;
        }

        /// <summary>
        /// Restarts communication by pausing the link and resuming it right away.
        /// </summary>
        private void forceInitialization()
        {
            this.PauseCommunicationLink();
            this.ResumeCommunicationLink(false, true);
        }

        /// <summary>
        /// Error-timer callback. When the device is neither busy nor initializing, the link is
        /// restarted at once. Otherwise m_ErrorTimer is re-armed with 2000, so the check repeats
        /// until the device is idle.
        /// </summary>
        void OnErrorTimerTimeout(Object obj)
        {
            if (!IsBusy && !IsInitializing)
            {
                forceInitialization();
                return;
            }

            armTimer(m_ErrorTimer, 2000);
        }

        bool UpdateStatusOperationHandler(Operation operation)
        {
            UpdateStatus update = (UpdateStatus)operation;

            Ready.UpdateRemoteState(update.Ready);
            CurrentInputPlaying.UpdateRemoteState(update.CurrentInputPlaying);
            SignalPresence.UpdateRemoteState(update.SignalPresence);
            // SignalPresenceActive is a plain mirror of the same value, kept alongside the
            // synchronizable SignalPresence.
            SignalPresenceActive = update.SignalPresence;
            AnalogSignalPresence.UpdateRemoteState(update.AnalogSignalPresence);
            DigitalLeftSignalPresence.UpdateRemoteState(update.DigitalLeftSignalPresence);
            DigitalRightSignalPresence.UpdateRemoteState(update.DigitalRightSignalPresence);
            CurrentPresetNumber.UpdateRemoteState(update.PresetNumber);
            CurrentPresetModified.UpdateRemoteState(update.PresetModified);
            V12Positive.UpdateRemoteState(update.V12Positive);
            V12Negative.UpdateRemoteState(update.V12Negative);
            VExt.UpdateRemoteState(update.VExt);
            Touched.UpdateRemoteState(update.KeyPressed);
            ExternalInputGain.UpdateRemoteState(update.ExternalInputGain);
            DSPLoad.UpdateRemoteState(update.DspLoad);
            DSPLoadPeak.UpdateRemoteState(update.DspLoadPeak);

            // Assumes exactly two modules with two channels each: ProtectionCh1..Ch4 map in order
            // to module 0 channels 0 and 1, then module 1 channels 0 and 1. With fewer modules or
            // channels these lines throw.
            Modules[0].Channels[0].Protection.UpdateRemoteState(update.ProtectionCh1);
            Modules[0].Channels[1].Protection.UpdateRemoteState(update.ProtectionCh2);
            Modules[1].Channels[0].Protection.UpdateRemoteState(update.ProtectionCh3);
            Modules[1].Channels[1].Protection.UpdateRemoteState(update.ProtectionCh4);

            // Raw module temperatures are divided by 10. A raw 453 becomes 45.3 if the field is
            // floating point, and 45 if it is an integer, because integer division truncates.
            Modules[0].Temperature.UpdateRemoteState(update.TemperatureCh1Ch2 / 10);
            Modules[1].Temperature.UpdateRemoteState(update.TemperatureCh3Ch4 / 10);

            GPS.UpdateStatusOperationHandler(update);

            // Reads back the module RemoteStates set just above, so it must stay after them. With
            // modules at 45.3 and 51.0, the device temperature becomes 51.0.
            Temperature.UpdateRemoteState(Math.Max(Modules[0].Temperature.RemoteState, Modules[1].Temperature.RemoteState));

            return true;
        }

        private bool UpdateAccelerometerDataOperationHandler(Operation operation)
        {
            UpdateAccelerometerData update = (UpdateAccelerometerData)operation;
            Accelerometer.UpdateAccelerometerDataOperationHandler(update);
            return true;
        }

        private bool UpdateMeanImpedanceOperationHandler(Operation operation)
        {
            UpdateMeanImpedance op = (UpdateMeanImpedance)operation;
            DSP4Channel channel = GetChannels().FirstOrDefault(c => c.Index == (int)op.Channel);

            if (channel != null)
            {
                channel.UpdateMeanImpedanceOperationHandler(op);
            }

            return true;
        }

        private bool UpdateMetersOperationHandler(Operation operation)
        {
            UpdateMeters update = (UpdateMeters)operation;

            // Divides the selected-input reading by √2, then expresses it as 20·log10(x / 0.775).
            // A reading of 1.096 gives 0.775 and therefore 0 dB. Zero is mapped to -40 because the
            // logarithm of 0 is undefined.
            double linearValue = update.InputSelected / Math.Sqrt(2);
            SelectedInput.UpdateRemoteState(linearValue == 0 ? -40 : 20 * Math.Log10(linearValue / 0.775));

            foreach (var input in DigitalInputs)
            {
                input.UpdateStatusOperationHandler(update);
            }

            foreach (var input in AnalogInputs)
            {
                input.UpdateMetersOperationHandler(update);
            }

            // Per-channel meters are updated before the three aggregates below, which read the
            // channels' freshly set RemoteStates. Max and Min throw if Modules yields no channels.
            foreach (DSP4Channel channel in Modules.SelectMany(x => x.Channels))
            {
                channel.UpdateMeterOperationHandler(update);
            }

            // The device output level is the highest VOut of any channel.
            double analogVoltageLevel = Modules.SelectMany(x => x.Channels).Max(c => c.VOut.RemoteState);
            OutputVoltageLevel.UpdateRemoteState(analogVoltageLevel);

            // Despite its name, this variable holds the largest total limiter gain reduction
            // across channels.
            double absoluteHeadroom = Modules.SelectMany(x => x.Channels).Max(c => c.TotalLimiterGainReduction.RemoteState);
            GainReduction.UpdateRemoteState(absoluteHeadroom);

            // Global headroom is the smallest per-channel headroom, so the channel closest to its
            // limit sets the value.
            double globalHeadroom = Modules.SelectMany(x => x.Channels).Min(c => c.TotalHeadroom.RemoteState);
            GlobalHeadroom.UpdateRemoteState(globalHeadroom);

            return true;
        }

        #endregion

        #region Input

        /// <summary>
        /// Maps the selected input onto the playing-input enum. A selection matching none of the
        /// four cases leaves CurrentInput unchanged.
        /// </summary>
        void RefreshCurrentInput(InputChannelSelectionEnum value)
        {
            if (value == InputChannelSelectionEnum.Analog)
                CurrentInput.UpdateRemoteState(InputPlayingEnum.Analog);

            if (value == InputChannelSelectionEnum.DigitalXLR)
                CurrentInput.UpdateRemoteState(InputPlayingEnum.XLRDigital);
            if (value == InputChannelSelectionEnum.DigitalStreamB)
                CurrentInput.UpdateRemoteState(InputPlayingEnum.DigitalStreamB);

            if (value == InputChannelSelectionEnum.DigitalStreamA)
                CurrentInput.UpdateRemoteState(InputPlayingEnum.DigitalStreamA);
        }

        #endregion
        #region Monitoring

        /// <summary>
        /// Generates the alarm sentries.
        /// </summary>
        /// <returns>List of alarm sentries.</returns>
        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            // Yields eight sentries in order: DSP load, current input, then for each of the two
            // modules its temperature followed by its two channel protections. The DSP load check
            // is strict: a load equal to AlarmThreshold stays Normal.
            yield return new AlarmSentry(DSPLoad,
                obj =>
                {
                    if (!(obj is double))
                        throw new ArgumentException("Remote state must be double ", "remoteState");

                    if ((double) obj > ((DSP4LoadStateDetails)(object)DSPLoad.StateDetails).AlarmThreshold)
                    {
                        return AlarmSeverity.Critical;
                    }
                    return AlarmSeverity.Normal;
                },
                LocalizationManager.GetResource<string>(
                    Localization.TextKeysDsp4.DSP4LoadAlarm));

            // Playing from either AES3 digital input raises a Warning, and every other input is
            // Normal.
            yield return new AlarmSentry(CurrentInputPlaying, obj =>
            {
                var input = (CurrentInputPlayingEnum)obj;
                if(input == CurrentInputPlayingEnum.DigitalLeftAES3 || input == CurrentInputPlayingEnum.DigitalRightAES3)
                {
                    return AlarmSeverity.Warning;
                }

                return AlarmSeverity.Normal;
            }, LocalizationManager.GetResource<string>(Common.Localization.AudioCommonTextKeys.AES3));

            // Temperature bands are half-open. If TemperatureLowThreshold were 70 and
            // TemperatureHighThreshold 85, then 69.9 would be Normal, 70 to 84.9 Warning, and 85
            // or more Critical.
            for (int i = 0; i < 2; i++)
            {
                yield return new AlarmSentry(Modules[i].Temperature,
                    obj =>
                    {
                        var temp = (double) obj;

                        if (temp >= TemperatureLowThreshold && temp < TemperatureHighThreshold)
                        {
                            return AlarmSeverity.Warning;
                        }

                        if (temp >= TemperatureHighThreshold)
                        {
                            return AlarmSeverity.Critical;
                        }

                        return AlarmSeverity.Normal;
                    },
                    LocalizationManager.GetResource<string>(
                        Common.Localization.AudioCommonTextKeys.Temperature));

                for (int ch = 0; ch < 2; ch++)
                {
                    // A true protection flag on the channel is Critical, and false is Normal.
                    yield return new AlarmSentry(Modules[i].Channels[ch].Protection,
                        obj => { return ((bool) obj) == true ? AlarmSeverity.Critical : AlarmSeverity.Normal; },
                        LocalizationManager.GetResource<string>(
                            Common.Localization.AudioCommonTextKeys.Protection));
                }
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Internal pass-through that lets components inside this assembly report a mismatch
        /// through this entity's ReportDesynchronization.
        /// </summary>
        internal void _ReportDesynchronization(string description, object localValue, object remoteValue)
        {
            ReportDesynchronization(description, localValue, remoteValue);
        }

        /// <summary>
        /// Runs the base link-down handling first, then drops every remote state this class and its
        /// components hold. Values from before the outage are then no longer treated as the
        /// device's current state.
        /// </summary>
        protected override void OnLinkDown()
        {
            base.OnLinkDown();

            Accelerometer._OnLinkDown();
            AnalogSignalPresence.InvalidateRemoteState();
            DigitalLeftSignalPresence.InvalidateRemoteState();
            DigitalRightSignalPresence.InvalidateRemoteState();
            CurrentInput.InvalidateRemoteState();
            CurrentInputPlaying.InvalidateRemoteState();
            ARoutingMode.InvalidateRemoteState();
             BRoutingMode.InvalidateRemoteState();
             CurrentPresetNumber.InvalidateRemoteState();
             DigitalBackup.InvalidateRemoteState();
             DigitalGainTrim.InvalidateRemoteState();

            foreach (var input in AnalogInputs)
            {
                input._OnLinkDown();
            }

            foreach (var input in DigitalInputs)
            {
                input._OnLinkDown();
            }

            // SignalPresence is set to false before being invalidated, and SignalPresenceActive is
            // cleared with it, so the last known value after a link loss is no signal.
            SignalPresence.UpdateRemoteState(false);
            SignalPresenceActive = false;
            SignalPresence.InvalidateRemoteState();
            DigitalMode.InvalidateRemoteState();
             ExternalInputGain.InvalidateRemoteState();

            InputEqualizer._OnLinkDown();
            InputRouting.InvalidateRemoteState();

            foreach (var module in Modules)
            {
                module._OnLinkDown();
            }

            Mute.InvalidateRemoteState();
            Network._OnLinkDown();
            PreOutputEqualizer._OnLinkDown();

             CurrentPresetModified.InvalidateRemoteState();
             Ready.InvalidateRemoteState();
             Touched.InvalidateRemoteState();
             V12Negative.InvalidateRemoteState();
             V12Positive.InvalidateRemoteState();
             VExt.InvalidateRemoteState();
             CurrentPresetName.InvalidateRemoteState();
             GainReduction.InvalidateRemoteState();
             OutputVoltageLevel.InvalidateRemoteState();
             GlobalHeadroom.InvalidateRemoteState();

            SourceLockCode.InvalidateRemoteState();
            OutputEqLockCode.InvalidateRemoteState();
            ChannelLockCode.InvalidateRemoteState();
        }

        private void OnCurrentPresetNumberPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to changes of the remote state and ignores other property changes on
            // CurrentPresetNumber, such as local edits.
            if (e.PropertyName.Equals(Synchronizable.RemoteStatePropertyName))
            {
                // A preset number below the offset is clamped to the offset itself; otherwise the
                // offset is subtracted, so with an offset of 1 a remote number of 5 requests
                // preset 4. Forcing makes the request go out even when it repeats the previous
                // one.
                InvokeCommand(new GetSpecificPreset(CurrentPresetNumber.RemoteState < GetSpecificPreset.PresetCountOffset ? GetSpecificPreset.PresetCountOffset : 
                    CurrentPresetNumber.RemoteState - GetSpecificPreset.PresetCountOffset), true);
            }
        }

        #endregion
    }
}
