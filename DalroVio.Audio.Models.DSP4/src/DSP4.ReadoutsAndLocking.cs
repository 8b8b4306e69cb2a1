using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.PreOutputEqualizerStruct.Set;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Events;
using DalroVio.Events.Enums;
using DalroVio.Events.Interfaces;
using DalroVio.Network;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The members of the board that its interfaces ask for and the other pieces do not hold: the
    /// way readouts of the group overview, the lock tables built from and applied to the lockable
    /// components, the preset commands and replies, the aux preset and the event source.
    /// The wrappers of the main mutes take the mute provider of the audio-common generation, the
    /// entity's other pieces the entities one: both are the one OverallGroupMute.
    /// </summary>
    public partial class DSP4 : DalroVio.Audio.Common.Interfaces.IProvideOverallMute
    {
        #region Readouts

        /// <summary>
        /// The output voltage of the first channel of the first module (the board's way readout).
        /// </summary>
        public RemoteComponent<double> OutputVoltageLevel { get; private set; }

        /// <summary>
        /// The total limiter gain reduction of the first channel of the first module.
        /// </summary>
        public RemoteComponent<double> GainReduction { get; private set; }

        /// <summary>
        /// The total headroom of the first channel of the first module.
        /// </summary>
        public RemoteComponent<double> GlobalHeadroom { get; private set; }

        /// <summary>
        /// The input equalizer's enable, the board's one input-processing switch.
        /// </summary>
        public IEnumerable<IRemoteComponent<bool>> EnableInputProcessing
        {
            get { yield return InputEqualizer.Enable; }
        }

        FirmwareVersion IFirmwareVersionsAwareComponentContainer.FirmwareVersion => ((BaseDSP4Model)Model).ParseFirmwareVersion(FirmwareVersion);

        #endregion

        #region IGroupOverview

        public bool SignalPresenceActive
        {
            get { return m_SignalPresenceActive; }
            private set
            {
                if (m_SignalPresenceActive != value)
                {
                    m_SignalPresenceActive = value;
                    OnPropertyChanged(nameof(SignalPresenceActive));
                }
            }
        }

        public bool InputEqActive
        {
            get { return m_InputEqActive; }
            private set
            {
                if (m_InputEqActive != value)
                {
                    m_InputEqActive = value;
                    OnPropertyChanged(nameof(InputEqActive));
                }
            }
        }

        /// <summary>
        /// The way is in alarm while a channel of the board is in protection; the description
        /// names those channels (one-based).
        /// </summary>
        public bool OverallWayAlarm => GetChannels().Any(c => c.Protection.RemoteState);

        public string OverallWayAlarmDescription =>
            OverallWayAlarm
                ? "Protection Ch " + string.Join(", ", GetChannels().Where(c => c.Protection.RemoteState).Select(c => c.GlobalIndexForUser))
                : string.Empty;

        /// <summary>
        /// The output clips when its voltage reaches the top of the voltage readout's range.
        /// </summary>
        public bool ClippingActive => OutputVoltageLevel.StateDetails is IRangedStateDetails<double> details && OutputVoltageLevel.RemoteState >= details.Maximum;

        public double WayGainReduction => GainReduction.RemoteState;

        public double WayGainReductionMinimum => ((IRangedStateDetails<double>)GainReduction.StateDetails).Minimum;

        public double WayGainReductionMaximum => ((IRangedStateDetails<double>)GainReduction.StateDetails).Maximum;

        #endregion

        #region Locking tables

        /// <summary>
        /// The source lock table from the source components' editable locks and the source lock
        /// code.
        /// </summary>
        public SourceLockingParametersCollection GetSourceLockingParameters()
        {
            return new SourceLockingParametersCollection
            {
                InputRouting = InputRouting.EditableLocking,
                DigitalBackup = DigitalBackup.EditableLocking,
                DigitalMode = DigitalMode.EditableLocking,
                DigitalGainTrim = DigitalGainTrim.EditableLocking,
                ARoutingMode = ARoutingMode.EditableLocking,
                InputPhaseReverse = InputEqualizer.PhaseReverse.EditableLocking,
                SourceLockCode = SourceLockCode.EditableState
            };
        }

        /// <summary>
        /// The output equalizer lock table: per channel (1 to 4: module 0 channels 0 and 1, module
        /// 1 channels 0 and 1) gain, delay, polarity, crossovers, custom FIR, damping and limiters,
        /// the sixteen parametric filters of each channel (slot id + 16 * channel), the pre-output
        /// custom FIR and parametric filters, and the output equalizer lock code.
        /// </summary>
        public OutputEqParametersCollection GetOutputEqParameters()
        {
            var parameters = new OutputEqParametersCollection();
            var channels = new[] { Modules[0].Channels[0], Modules[0].Channels[1], Modules[1].Channels[0], Modules[1].Channels[1] };

            LockingType Locking(IEditableComponent<double> component) => ((LockableRemoteableComponent<ushort, double>)component).EditableLocking;

            parameters.Channel1Gain = Locking(channels[0].OutputEqualizer.Gain);
            parameters.Channel2Gain = Locking(channels[1].OutputEqualizer.Gain);
            parameters.Channel3Gain = Locking(channels[2].OutputEqualizer.Gain);
            parameters.Channel4Gain = Locking(channels[3].OutputEqualizer.Gain);
            parameters.Channel1Delay = Locking(channels[0].OutputEqualizer.Delay);
            parameters.Channel2Delay = Locking(channels[1].OutputEqualizer.Delay);
            parameters.Channel3Delay = Locking(channels[2].OutputEqualizer.Delay);
            parameters.Channel4Delay = Locking(channels[3].OutputEqualizer.Delay);
            parameters.Channel1PhaseReverse = channels[0].OutputEqualizer.PhaseReverse.EditableLocking;
            parameters.Channel2PhaseReverse = channels[1].OutputEqualizer.PhaseReverse.EditableLocking;
            parameters.Channel3PhaseReverse = channels[2].OutputEqualizer.PhaseReverse.EditableLocking;
            parameters.Channel4PhaseReverse = channels[3].OutputEqualizer.PhaseReverse.EditableLocking;
            parameters.Channel1XOver1 = channels[0].OutputEqualizer.Layer.XOver1.Locking.EditableState;
            parameters.Channel2XOver1 = channels[1].OutputEqualizer.Layer.XOver1.Locking.EditableState;
            parameters.Channel3XOver1 = channels[2].OutputEqualizer.Layer.XOver1.Locking.EditableState;
            parameters.Channel4XOver1 = channels[3].OutputEqualizer.Layer.XOver1.Locking.EditableState;
            parameters.Channel1XOver2 = channels[0].OutputEqualizer.Layer.XOver2.Locking.EditableState;
            parameters.Channel2XOver2 = channels[1].OutputEqualizer.Layer.XOver2.Locking.EditableState;
            parameters.Channel3XOver2 = channels[2].OutputEqualizer.Layer.XOver2.Locking.EditableState;
            parameters.Channel4XOver2 = channels[3].OutputEqualizer.Layer.XOver2.Locking.EditableState;
            parameters.Channel1CustomFir = channels[0].OutputEqualizer.Layer.CustomFIR.Locking.EditableState;
            parameters.Channel2CustomFir = channels[1].OutputEqualizer.Layer.CustomFIR.Locking.EditableState;
            parameters.Channel3CustomFir = channels[2].OutputEqualizer.Layer.CustomFIR.Locking.EditableState;
            parameters.Channel4CustomFir = channels[3].OutputEqualizer.Layer.CustomFIR.Locking.EditableState;
            parameters.Channel1DampingControl = channels[0].DampingController.DampingControllerLocking.EditableLocking;
            parameters.Channel2DampingControl = channels[1].DampingController.DampingControllerLocking.EditableLocking;
            parameters.Channel3DampingControl = channels[2].DampingController.DampingControllerLocking.EditableLocking;
            parameters.Channel4DampingControl = channels[3].DampingController.DampingControllerLocking.EditableLocking;
            parameters.Channel1PowerLimiter = channels[0].PowerLimiter.PowerLimiterLocking.EditableLocking;
            parameters.Channel2PowerLimiter = channels[1].PowerLimiter.PowerLimiterLocking.EditableLocking;
            parameters.Channel3PowerLimiter = channels[2].PowerLimiter.PowerLimiterLocking.EditableLocking;
            parameters.Channel4PowerLimiter = channels[3].PowerLimiter.PowerLimiterLocking.EditableLocking;
            parameters.Channel1PeakLimiter = channels[0].PeakLimiter.PeakLimiterLocking.EditableLocking;
            parameters.Channel2PeakLimiter = channels[1].PeakLimiter.PeakLimiterLocking.EditableLocking;
            parameters.Channel3PeakLimiter = channels[2].PeakLimiter.PeakLimiterLocking.EditableLocking;
            parameters.Channel4PeakLimiter = channels[3].PeakLimiter.PeakLimiterLocking.EditableLocking;
            parameters.PreOutputCustomFir = PreOutputEqualizer.Layer.CustomFIR.Locking.EditableState;

            foreach (var channel in channels)
            {
                foreach (OutputEqualizer.ParametricFilter filter in channel.OutputEqualizer.Layer.ParametricFilters)
                {
                    parameters.ChannelParametricFilters[filter.Id + channel.Index * 16] = filter.Locking.EditableState;
                }
            }

            foreach (PreOutputEqualizer.PreOutputParametricFilter filter in PreOutputEqualizer.Layer.ParametricFilters)
            {
                parameters.PreOutputParametricFilters[filter.Id] = filter.Locking.EditableState;
            }

            parameters.OutputEqLockCode = OutputEqLockCode.EditableState;
            return parameters;
        }

        /// <summary>
        /// The channel lock table as the board stores it: the four channels' visibility, then the
        /// channel lock code (two bytes, low byte first).
        /// </summary>
        public byte[] GetChannelLockingBytes()
        {
            var code = BitConverter.GetBytes(ChannelLockCode.EditableState);
            return new[]
            {
                (byte)Modules[0].Channels[0].ChannelVisibility.EditableState,
                (byte)Modules[0].Channels[1].ChannelVisibility.EditableState,
                (byte)Modules[1].Channels[0].ChannelVisibility.EditableState,
                (byte)Modules[1].Channels[1].ChannelVisibility.EditableState,
                code[0],
                code[1]
            };
        }

        /// <summary>
        /// Applies the three lock tables of a stored status to the lockable components (the
        /// editable side of what GetSourceLockingParameters, GetOutputEqParameters and
        /// GetChannelLockingBytes read).
        /// </summary>
        private void SetGlobalLock(SourceLockingParametersCollection source, OutputEqParametersCollection outputEq, byte[] channelLockingBytes)
        {
            InputRouting.EditableLocking = source.InputRouting;
            DigitalBackup.EditableLocking = source.DigitalBackup;
            DigitalMode.EditableLocking = source.DigitalMode;
            DigitalGainTrim.EditableLocking = source.DigitalGainTrim;
            ARoutingMode.EditableLocking = source.ARoutingMode;
            InputEqualizer.PhaseReverse.EditableLocking = source.InputPhaseReverse;
            SourceLockCode.EditableState = source.SourceLockCode;

            var channels = new[] { Modules[0].Channels[0], Modules[0].Channels[1], Modules[1].Channels[0], Modules[1].Channels[1] };
            var gains = new[] { outputEq.Channel1Gain, outputEq.Channel2Gain, outputEq.Channel3Gain, outputEq.Channel4Gain };
            var delays = new[] { outputEq.Channel1Delay, outputEq.Channel2Delay, outputEq.Channel3Delay, outputEq.Channel4Delay };
            var polarities = new[] { outputEq.Channel1PhaseReverse, outputEq.Channel2PhaseReverse, outputEq.Channel3PhaseReverse, outputEq.Channel4PhaseReverse };
            var xOvers1 = new[] { outputEq.Channel1XOver1, outputEq.Channel2XOver1, outputEq.Channel3XOver1, outputEq.Channel4XOver1 };
            var xOvers2 = new[] { outputEq.Channel1XOver2, outputEq.Channel2XOver2, outputEq.Channel3XOver2, outputEq.Channel4XOver2 };
            var customFirs = new[] { outputEq.Channel1CustomFir, outputEq.Channel2CustomFir, outputEq.Channel3CustomFir, outputEq.Channel4CustomFir };
            var dampings = new[] { outputEq.Channel1DampingControl, outputEq.Channel2DampingControl, outputEq.Channel3DampingControl, outputEq.Channel4DampingControl };
            var powerLimiters = new[] { outputEq.Channel1PowerLimiter, outputEq.Channel2PowerLimiter, outputEq.Channel3PowerLimiter, outputEq.Channel4PowerLimiter };
            var peakLimiters = new[] { outputEq.Channel1PeakLimiter, outputEq.Channel2PeakLimiter, outputEq.Channel3PeakLimiter, outputEq.Channel4PeakLimiter };

            for (var i = 0; i < channels.Length; i++)
            {
                var channel = channels[i];
                ((LockableRemoteableComponent<ushort, double>)channel.OutputEqualizer.Gain).EditableLocking = gains[i];
                ((LockableRemoteableComponent<ushort, double>)channel.OutputEqualizer.Delay).EditableLocking = delays[i];
                channel.OutputEqualizer.PhaseReverse.EditableLocking = polarities[i];
                channel.OutputEqualizer.Layer.XOver1.Locking.EditableState = xOvers1[i];
                channel.OutputEqualizer.Layer.XOver2.Locking.EditableState = xOvers2[i];
                channel.OutputEqualizer.Layer.CustomFIR.Locking.EditableState = customFirs[i];
                channel.DampingController.DampingControllerLocking.EditableLocking = dampings[i];
                channel.PowerLimiter.PowerLimiterLocking.EditableLocking = powerLimiters[i];
                channel.PeakLimiter.PeakLimiterLocking.EditableLocking = peakLimiters[i];

                foreach (OutputEqualizer.ParametricFilter filter in channel.OutputEqualizer.Layer.ParametricFilters)
                {
                    filter.Locking.EditableState = outputEq.ChannelParametricFilters[filter.Id + channel.Index * 16];
                }

                channel.ChannelVisibility.EditableState = (LockingType)channelLockingBytes[i];
            }

            PreOutputEqualizer.Layer.CustomFIR.Locking.EditableState = outputEq.PreOutputCustomFir;
            foreach (PreOutputEqualizer.PreOutputParametricFilter filter in PreOutputEqualizer.Layer.ParametricFilters)
            {
                filter.Locking.EditableState = outputEq.PreOutputParametricFilters[filter.Id];
            }

            OutputEqLockCode.EditableState = outputEq.OutputEqLockCode;
            ChannelLockCode.EditableState = BitConverter.ToUInt16(channelLockingBytes, 4);
        }

        #endregion

        #region Presets

        /// <summary>
        /// Presets can be managed while the board is reachable, or offline (not linked).
        /// </summary>
        public bool IsPresetManagementAvailable => IsLinkActive || !IsLinked;

        public void PresetImport(PresetEntry preset)
        {
            InvokeCommand(GetPresetImportCommand(preset), true);
        }

        /// <summary>
        /// A locked slot is written only with the slot's own password.
        /// </summary>
        public void PresetImport(PresetEntry preset, string presetUnlockingPassword)
        {
            if (PresetIsLocked(0, preset.Id) && !CheckSlotLockingPassword(presetUnlockingPassword, m_PresetEntryList[preset.Id]))
            {
                return;
            }

            PresetImport(preset);
        }

        /// <summary>
        /// The slot's lock code (read with the preset list) against the code the password gives,
        /// as CheckLockingPassword compares the board's slot locking code.
        /// </summary>
        public bool CheckSlotLockingPassword(string password, PresetEntry entry)
        {
            ushort enteredCode = Audio.Common.Utilities.ExtractCodeFromPassword(password);

            return enteredCode == entry.Password ||
                enteredCode == Audio.Common.Utilities.ExtractCodeFromPassword(entry.Password.ToString());
        }

        public BaseAggregatedCommand GetPresetListLoadCommand(MemoryTypeEnum memoryType)
        {
            return new AggregatedCommand(new GetPresetList());
        }

        /// <summary>
        /// Locks the slot with the code the password gives (the slot password, then its CRC read
        /// back).
        /// </summary>
        public BaseAggregatedCommand GetPresetLockCommand(string password, PresetEntry entry)
        {
            return new SetUserAreaLock(Audio.Common.Utilities.ExtractCodeFromPassword(password), entry.Id);
        }

        /// <summary>
        /// A loaded preset changes every setting of the board: the board is read again.
        /// </summary>
        public void PresetLoadResponseHandle()
        {
            ForceInitialization(0);
        }

        /// <summary>
        /// A saved preset changes the slot names: the list is read again.
        /// </summary>
        public void PresetSaveResponseHandle()
        {
            PresetList(MemoryTypeEnum.User);
        }

        public void PresetDeleteResponseHandle()
        {
            PresetList(MemoryTypeEnum.User);
        }

        /// <summary>
        /// The aux preset of a stored status: each output channel's filters, limiters, equalizer
        /// and FIR, then the pre-output parametric filters, written to the aux preset.
        /// </summary>
        public Command GetAuxPresetCommand(AudioSystemStatusEntity status)
        {
            var commands = new List<Command>();

            foreach (var channel in GetChannels())
            {
                commands.Add(channel.OutputEqualizer.GetChannelSetAuxCommand(status, Model.UniqueId));
            }

            commands.Add(new SetPreOutputEqualizer(PresetNumberEnum.UserAux, PreOutputEqualizer.Layer.GetPreOutputParametricFilters(status)));

            return new AggregatedCommand(commands.ToArray());
        }

        public void InvokePresetAuxCommand(Command command)
        {
            InvokeCommand(command, true);
        }

        #endregion

        #region Events

        /// <summary>
        /// Events of the board come from the device.
        /// </summary>
        public EventType EventType => EventType.Device;

        /// <summary>
        /// The event-driven conditions listening to the board.
        /// </summary>
        public event EventHandler<GarsalinEvent> RaiseEvent;

        #endregion
    }
}
