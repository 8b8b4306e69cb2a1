/*
 * Builds the complete realign command from the current editable state of the DSP4 and registers
 * the handlers that apply incoming device operations to that state. GetRealignCommand gathers
 * system parameters, the name, input and pre-output equalizer sub-commands, the three locking
 * tables, per-channel output settings and filters, and group data, in that order, into one
 * AggregatedCommand. RegisterOperations maps each operation type to a handler. Every handler shown
 * casts the operation to its registered type, applies it, and returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.CrossoverFilter;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PeakLimiter;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PowerLimiter;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Enum;
using DalroVio.Audio.Common.DSP4.Locking;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.DSP4.Operations.Group;
using DalroVio.Audio.Common.DSP4.Operations.Input;
using DalroVio.Audio.Common.DSP4.Operations.Locking;
using DalroVio.Audio.Common.DSP4.Operations.LitemodSoa;
using DalroVio.Audio.Common.DSP4.Operations.Output;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.CrossoverFilter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.Limiter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.PeakLimiter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.PowerLimiter;
using DalroVio.Audio.Common.DSP4.Operations.PreOutput;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Collections;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Network;

namespace DalroVio.Audio.Models.DSP4;

public partial class DSP4 : SynchronizableEntity, IFeatureable, IPresetManageable,
    ISupportPresetLoad, ISupportPresetSave, ISupportPresetLock, ISupportPresetImport, ISupportPresetManagement,
    ISupportOutputVoltageLevel, IProvideGainReduction, IProvideMainsPresence, IProvideCurrentPresetInfo,
    ISupportPresetModified, ISupportInputProcessing
{
    /// <summary>
    /// Reads EditableState values rather than remote ones, so the device is driven to match what is
    /// being edited locally. The command order in the list is the order inside the resulting
    /// AggregatedCommand.
    /// </summary>
    protected override Command GetRealignCommand()
    {
        // Digital gain trim is held in dB and converted to a linear factor before sending, as are
        // channel gains further down.
        var set = new List<Command>
        {
            new SetSystemParametersData(ARoutingMode.EditableState, BRoutingMode.EditableState,
                InputRouting.EditableState, DigitalMode.EditableState, DigitalBackup.EditableState,
                ConversionHelper.DbToLinear(DigitalGainTrim.EditableState)),
            new SetName(RemoteableName.EditableState)
        };

        set.AddRange(InputEqualizer._GetRealignSubCommands());
        set.AddRange(PreOutputEqualizer._GetRealignSubCommands());

        // Each locking table is sent with the default value of PresetNumberEnum as its preset
        // argument, which is the same value the per-channel gain, mute, limiter and filter
        // commands below pass.
        var sourceLockingCollection = GetSourceLockingParameters();
        set.Add(new SetSourceLocking(sourceLockingCollection, default(PresetNumberEnum)));

        var outputEqCollection = GetOutputEqParameters();
        set.Add(new SetOutputEqLocking(outputEqCollection, default(PresetNumberEnum)));

        var channelLockingBytes = GetChannelLockingBytes();
        set.Add(new SetChannelLocking(channelLockingBytes, default(PresetNumberEnum)));

        // The running counter numbers channels across all modules in the order SelectMany yields
        // them. With two modules of four channels each, the first module's channels get
        // identifiers 0 to 3 and the second module's get 4 to 7. Being a byte, it wraps after 255.
        byte index = default;
        foreach (var channel in Modules.SelectMany(x => x.Channels))
        {
            var channelIdentifier = (DSPChannelIdentifier)index;
            set.Add(new SetChannelGain(default(PresetNumberEnum), channelIdentifier,
                ConversionHelper.DbToLinear(channel.OutputEqualizer.Gain.EditableState)));
            set.Add(new SetMuteAndPolarity(default(PresetNumberEnum), channelIdentifier,
                channel.Mute.EditableState, channel.OutputEqualizer.PhaseReverse.EditableState));
            set.Add(new SetDelay(channelIdentifier, channel.OutputEqualizer.Delay.EditableState));
            set.Add(new SetDampingFactor(channelIdentifier, channel.DampingController.DampingFactor.EditableState));
            // The damping factor is always sent, while the mode only switches between over-damped
            // response when enabled and no damping when disabled.
            var enable = channel.DampingController.Enable.EditableState;
            var mode = enable ? DampingMode.Damping_OverDampedResponse : DampingMode.NoDamping;
            set.Add(new SetDampingMode(channelIdentifier, mode));
            var peakLimiter = channel.PeakLimiter;
            // Attack and release times are multiplied by 1000 before sending, so an editable
            // attack of 0.005 is sent as 5.
            set.Add(new SetPeakLimiter(default(PresetNumberEnum), channelIdentifier, peakLimiter.Enable.EditableState,
                peakLimiter.AttackTime.EditableState * 1000,
                peakLimiter.ReleaseTime.EditableState * 1000d,
                peakLimiter.MaxVoltage.EditableState,
                peakLimiter.Mode.EditableState));


            var powerLimiter = channel.PowerLimiter;
            set.Add(new SetPowerLimiter(default(PresetNumberEnum), channelIdentifier,
                powerLimiter.Enable.EditableState,
                powerLimiter.AttackTime.EditableState * 1000,
                powerLimiter.ReleaseTime.EditableState * 1000,
                powerLimiter.MaxOut.EditableState,
                powerLimiter.SoftKneeEnable.EditableState,
                powerLimiter.CrossLimiterEnable.EditableState,
                powerLimiter.Mode.EditableState
            ));

            // Filters are dispatched by runtime type through independent checks. A filter matching
            // none of the three types adds no command.
            foreach (var filter in channel.OutputEqualizer.Layer.Filters)
            {
                if (filter is CustomFIRFilter customFir)
                {
                    // The custom FIR identifier comes from the channel's own Index, not from the
                    // running counter used for every other command in this loop.
                    var ch = (DSPChannelIdentifier)(byte)channel.Index;
                    // Two commands are queued for each custom FIR filter: one with the taps alone,
                    // then one with the enable flag together with the same taps.
                    set.Add(new SetCustomFilter(ch, customFir.Taps.EditableState.AsArray()));
                    set.Add(new SetCustomFilter(ch, customFir.Enable.EditableState,
                        customFir.Taps.EditableState.AsArray()));
                }

                if (filter is ParametricFilter parametricFilter)
                {
                    set.Add(new SetParametricFilter(default(PresetNumberEnum), channelIdentifier, (byte)parametricFilter.Id,
                        parametricFilter.Enable.EditableState,
                        parametricFilter.Frequency.EditableState,
                        parametricFilter.Gain.EditableState,
                        parametricFilter.Q.EditableState,
                        parametricFilter.Slope.EditableState,
                        parametricFilter.Type.EditableState
                    ));
                }

                if (filter is CrossoverFilter crossoverFilter)
                {
                    // The crossover filter id comes from _GetId(), while parametric filters use
                    // their Id property.
                    set.Add(new SetCrossoverFilter(default(PresetNumberEnum), channelIdentifier, (byte)crossoverFilter._GetId(),
                        crossoverFilter.Alignment.EditableState,
                        crossoverFilter.Enable.EditableState,
                        crossoverFilter.Frequency.EditableState,
                        crossoverFilter.Slope.EditableState));
                }
            }

            index++;
        }

        // Group slots 0 to 7 are erased first, so a slot with no entry in the association table
        // stays cleared after realign.
        for (uint i = 0; i < 8; i++) set.Add(new EraseGroupStruct(i));
        // Only keys that implement IBasicGroup are sent. The dictionary value is the device slot
        // index.
        foreach (var pair in m_GroupsAssociationTable)
            if (pair.Key is IBasicGroup group)
            {
                var groupIndex = pair.Value;
                // Advanced groups send a zero first gain, their equalizer gain as the second gain,
                // and their equalizer delay. Basic groups send ProvideGain as the first gain, zero
                // as the second, and no delay. The same flag is passed to SetGroupData as its
                // fourth argument.
                var enabled = pair.Key is IAdvancedGroup;
                var gain1 = enabled ? 0 : group.ProvideGain.EditableState;
                var gain2 = enabled ? (pair.Key as IAdvancedGroup).Equalizer.Gain.EditableState : 0;
                set.Add(new SetGroupData(groupIndex, group.Id, true, enabled, group.Name));
                set.Add(new SetGain1Group(gain1, groupIndex));
                set.Add(new SetGroupMute(group.Mute.EditableState, groupIndex));
                set.Add(new SetGain2Group(gain2, groupIndex));
                if (enabled)
                    set.Add(new SetDelayGroup((pair.Key as IAdvancedGroup).Equalizer.Delay.EditableState, groupIndex));
            }

        return new AggregatedCommand(set.ToArray());
    }
    /// <summary>
    /// Builds the dispatch table from operation type to handler. The network parameter and MAC
    /// address operations are routed to the Network member rather than to this class.
    /// </summary>
    protected void RegisterOperations()
    {
        Register(typeof(UpdateGroupFilters), UpdateGetGroupFilters);
        Register(typeof(UpdateSettings), UpdateUpdateSettings);
        Register(typeof(UpdateGetDSP4GroupFilter), UpdateFilterGroup);
        Register(typeof(UpdateGetGroupStruct), UpdateGroupsDataHandler);
        Register(typeof(UpdateSpecificPreset), UpdateCurrentPresetnameOperationHandler);
        Register(typeof(AggregatedOperation), UpdateAggregatedOperationHandler);
        Register(typeof(Audio.Common.Operations.ReportAccept), ReportAcceptOperationHandler);
        Register(typeof(UpdateStatus), UpdateStatusOperationHandler);
        Register(typeof(UpdateNetworkParametersData), Network.UpdateNetworkParametersOperationHandler);
        Register(typeof(UpdateMacAddress), Network.UpdateMacAddressOperationHandler);
        Register(typeof(UpdateSystemParametersData), UpdateSystemParametersOperationHandler);
        Register(typeof(UpdateMeters), UpdateMetersOperationHandler);
        Register(typeof(UpdateMeanImpedance), UpdateMeanImpedanceOperationHandler);
        Register(typeof(UpdateDiscoveryInfo), UpdateDiscoveryInfoOperationHandler);
        Register(typeof(UpdatePowerLimiter), UpdatePowerLimiterOperationHandler);
        Register(typeof(UpdatePeakLimiter), UpdatePeakLimiterOperationHandler);
        Register(typeof(UpdateChannelGain), UpdateChannelGainOperationHandler);
        Register(typeof(UpdateChannelDelay), UpdateChannelDelayOperationHandler);
        Register(typeof(UpdateMuteAndPolarity), UpdateMuteAndPolarityOperationHandler);
        Register(typeof(UpdateInputMuteAndPolarity), UpdateInputMuteAndPolarityOperationHandler);
        Register(typeof(UpdateInputGain), UpdateInputGainOperationHandler);
        Register(typeof(UpdateInputDelay), UpdateInputDelayOperationHandler);
        Register(typeof(Audio.Common.Operations.InputEqualizer.UpdateFilter), UpdateInputEqualizerFilterOperationHandler);
        Register(typeof(UpdateCrossoverFilter), UpdateChannelCrossoverFilter);
        Register(typeof(UpdateParametricFilter), UpdateChannelParametricFilter);
        Register(typeof(UpdatePreOutputParametricFilters), UpdatePreOutputFilters);
        Register(typeof(Audio.Common.Operations.InputEqualizer.UpdateLayersModes), UpdateInputChannelLayerModes);
        Register(typeof(UpdateCustomFilterParameters), UpdateOutputChannelCustomFilterParameters);
        Register(typeof(UpdateCustomFilterTapsPortion), UpdateOutputChannelCustomFilterTapsPortion);
        Register(typeof(UpdatePreOutEqGain), UpdatePreOutEqGain);
        Register(typeof(UpdatePreOutEqDelay), UpdatePreOutEqDelay);
        Register(typeof(UpdatePreOutEqMuteAndPolarity), UpdatePreOutEqMuteAndPolarity);
        Register(typeof(UpdateOutputDampingValues), UpdateOutputChannelDampingValues);
        Register(typeof(UpdateInputEnableProcessing), UpdateInputEnableProcessingHandler);
        Register(typeof(UpdateInputPlaying), UpdateCurrentInputHandler);
        Register(typeof(UpdateFirmwareInfo), UpdateFirmwareInfoOperationHandler);
        Register(typeof(UpdateSerial), UpdateSerialOperationHandler);
        Register(typeof(UpdateAccelerometerData), UpdateAccelerometerDataOperationHandler);
        Register(typeof(UpdateSourceLocking), UpdateSourceLockingHandler);
        Register(typeof(UpdateOutputEqLocking), UpdateOutputEqLockingHandler);
        Register(typeof(UpdateChannelLocking), UpdateChannelLockingHandler);
        Register(typeof(UpdateUserAreaPresetHeader), UpdateuseSpareAreahandler);
        Register(typeof(UpdateName), UpdateNameOperationHandler);
        Register(typeof(UpdateLimiter), UpdateLimiterOperationHandler);
        Register(typeof(Audio.Common.Operations.ReportReject), ReportRejectOperationHandler);
        // These LitemodSoa get operations are accepted without changing any state.
        Register(typeof(GetLitemodSoaEnableOperation), VoidOperationHandler);
        Register(typeof(GetLitemodSoaHiFreqLimiterThOperation), VoidOperationHandler);
        Register(typeof(GetLitemodSoaTempLimiterMaxOperation), VoidOperationHandler);
        Register(typeof(GetLitemodSoaClipLimiterThOperation), VoidOperationHandler);
        Register(typeof(GetLitemodSoaTempLimiterLimitOperation), VoidOperationHandler);
        Register(typeof(GetLitemodSoaCurrentLimiterThOperation), VoidOperationHandler);
    }

    /// <summary>
    /// Returning true with no work lets registered operation types be acknowledged while being
    /// ignored.
    /// </summary>
    private bool VoidOperationHandler(Operation operation) => true;

    /// <summary>
    /// A single UpdateLimiter is applied to both the power limiter and the peak limiter of every
    /// channel returned by GetChannels. Each limiter's UpdateLimiter decides what part of the
    /// update it uses.
    /// </summary>
    private bool UpdateLimiterOperationHandler(Operation operation)
    {
        var update = (UpdateLimiter)operation;
        var channels = GetChannels();

        foreach (var channel in channels)
        {
            channel.PowerLimiter.UpdateLimiter(update);
            channel.PeakLimiter.UpdateLimiter(update);
        }

        return true;
    }

    private bool UpdateNameOperationHandler(Operation operation)
    {
        var update = (UpdateName)operation;
        return OnUpdateNameOperation(update);
    }

    /// <summary>
    /// Virtual so derived models can change how a received name is applied.
    /// </summary>
    protected virtual bool OnUpdateNameOperation(UpdateName operation)
    {
        // A null or empty name from the device does not overwrite the remote state. Instead, the
        // editable name is reset to the entity's Name.
        if (string.IsNullOrEmpty(operation.Name))
        {
            RemoteableName.EditableState = Name;
        }
        else
        {
            // A non-empty name is taken as the device's remote state.
            RemoteableName.UpdateRemoteState(operation.Name);
        }

        return true;
    }

    /// <summary>
    /// Only the slot locking code is read from the user area preset header. The rest of the header
    /// is ignored here.
    /// </summary>
    private bool UpdateuseSpareAreahandler(Operation operation)
    {
        var update = (UpdateUserAreaPresetHeader)operation;

        // Reads the two bytes at offsets 2 and 3 using BitConverter, so byte order follows the
        // host machine. A header shorter than four bytes makes this call throw.
        var slotLock = BitConverter.ToInt16(update.Header, 2);
        // The signed value is reinterpreted as unsigned, so bytes 0xFF 0xFF give -1, which becomes
        // 65535.
        SlotLockingCode.UpdateRemoteState((ushort)slotLock);
        return true;
    }
}
