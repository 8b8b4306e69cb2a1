/*
 * Turns command objects into outgoing protocol requests, one iterator method per command kind,
 * covering groups, presets, FIR and equalizer data, limiters, inputs, live impedance and
 * pre-output equalizer settings. Each handler casts the incoming Command to its concrete type,
 * takes a fresh message id from the shared ConversionContext, and yields one request built from
 * the command's fields. Because the handlers are iterators, none of their code runs until the
 * caller enumerates the result. The two handlers that read a reply resume after their request is
 * consumed, wait on the same context for the next unsubscribed incoming message, and pass the
 * converted result to the command's OnResponse callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using DalroVio.Audio.Common.DSP4.Commands.Output;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.Limiter;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Commands.Preset;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking.Set;
using DalroVio.Audio.Common.DSP4.Commands.PreOutputEqualizerStruct;
using DalroVio.Audio.Common.DSP4.Commands.PreOutputEqualizerStruct.Set;
using DalroVio.Audio.Common.DSP4.Commands.OutputStruct.Set;
using DalroVio.Audio.Common.DSP4.Commands.InputStruct.Set;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Group;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.Limiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.LiveImpedance;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Group;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.LockingStruct;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Preset;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.PreOutputEqualizerStruct;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.OutputEqualizerStruct;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.InputStruct;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Input;
using DalroVio.Entities;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Erase;
using DalroVio.Network;

using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.DSP4
{
    public partial class ProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Yields a single group gain request; the tag32 id comes from the context so each request
        /// can be told apart from others in flight.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetGain2Group(ConversionContext context, Command command)
        {
            // The cast runs on the first MoveNext, not when the method is called, so a command of
            // another type throws InvalidCastException only once enumeration starts.
            var setGain2Group = (SetGain2Group) command;

            yield return new Gain2GroupRequest(
                tag32: context.GetUniqueMessageId(),
                gainValue: setGain2Group.Gain2Value,
                groupId: setGain2Group.GroupId
            );
        }

        /// <summary>
        /// Same single-request pattern as the gain handler, carrying the command's delay for its
        /// group.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetDelayGroup(ConversionContext context, Command command)
        {
            var setDelayGroup = (SetDelayGroup) command;

            yield return new DelayGroupRequest(
                tag32: context.GetUniqueMessageId(),
                delay: setDelayGroup.Delay,
                groupId: setDelayGroup.GroupId
            );
        }

        /// <summary>
        /// Builds a group id request for the command's group.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetGroupId(ConversionContext context, Command command)
        {
            var setGroupId = (SetGroupId) command;

            // The id is converted with an explicit cast because the request takes a short.
            yield return new GroupIdRequest(
                tag32: context.GetUniqueMessageId(),
                id: (short) setGroupId.Id,
                groupId: setGroupId.GroupId
            );
        }

        /// <summary>
        /// Yields one group mute request carrying the mute flag for the command's group.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetGroupMute(ConversionContext context, Command command)
        {
            var setGroupMute = (SetGroupMute) command;

            yield return new MuteGroupRequest(
                tag32: context.GetUniqueMessageId(),
                mute: setGroupMute.Mute,
                groupId: setGroupMute.GroupId
            );
        }

        /// <summary>
        /// One of the two handlers here that completes a read: it sends a name request and then
        /// reports the reply back through the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetName(ConversionContext context, Command command)
        {
            // Execution pauses here until the caller asks for the next element, so the wait below
            // starts only after the request has been handed over.
            yield return new Messages.Outgoing.Read.GetNameRequest(context.GetUniqueMessageId());
            // The `as` conversion gives null when the next unsubscribed message is of another
            // type, as well as when none is returned.
            var response = context.WaitNextUnsubscribed() as Messages.Incoming.Read.GetNameResponse;
            // The null-conditional call means OnResponse receives null rather than throwing when
            // no matching reply arrived; otherwise it receives the reply's ToString text.
            command.OnResponse(response?.ToString());
        }

        /// <summary>
        /// Sends the lock password for one preset slot; no reply is awaited.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetPresetSlotPassword(ConversionContext context, Command command)
        {
            var request = (SetPresetSlotPassword)command;
            yield return new SetPresetSlotPasswordRequest(
                tag32: context.GetUniqueMessageId(),
                presetId: request.PresetId,
                lockCode: request.LockPassword);
        }

        /// <summary>
        /// Forwards the preset and its locking data unchanged in one request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetPresetLocking(ConversionContext context, Command command)
        {
            var request = (SetPresetLocking)command;
            yield return new SetPresetLockingRequest(
                tag32: context.GetUniqueMessageId(),
                preset: request.Preset,
                data: request.Data);
        }

        /// <summary>
        /// After the named tag32, the remaining arguments are positional, so their order must stay
        /// preset, channel, data to match the request constructor.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetOutputFilters(ConversionContext context, Command command)
        {
            var request = (SetOutputFilters)command;
            yield return new SetOutputFiltersRequest(
                tag32: context.GetUniqueMessageId(),
                request.Preset,
                request.Channel,
                request.Data);
        }

        /// <summary>
        /// Positional arguments again: preset, channel and the enable data are passed in
        /// constructor order.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetOutputFIREnable(ConversionContext context, Command command)
        {
            var request = (SetOutputFIREnable)command;
            yield return new SetOutputFIREnableRequest(
                tag32: context.GetUniqueMessageId(),
                request.Preset,
                request.Channel,
                request.Data);
        }

        /// <summary>
        /// Unlike the output variant, the pre-output FIR enable request carries no channel, only
        /// preset and data.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetPreOutputFIREnable(ConversionContext context, Command command)
        {
            var request = (SetPreOutputFIREnable)command;
            yield return new SetPreOutputFIREnableRequest(
                tag32: context.GetUniqueMessageId(),
                request.Preset,
                request.Data);
        }

        /// <summary>
        /// Sends one portion of an output FIR for a preset and channel; the command supplies which
        /// taps portion it is, its size and the data.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetOutputFIR(ConversionContext context, Command command)
        {
            var request = (SetOutputFIR) command;
            yield return new SetOutputFIRRequest(
              tag32: context.GetUniqueMessageId(),
            preset: request.Preset,
            channel: request.Channel,
            tapsPortion: request.TapsPortion,
            size: request.Size,
            data: request.Data);
        }

        /// <summary>
        /// Passes the command's preset, channel and limiter data straight through to one request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetLimiter(ConversionContext context, Command command)
        {
            var request = (SetLimiter)command;
            yield return new SetLimiterRequest(
                tag32: context.GetUniqueMessageId(),
                preset: request.Preset,
                channel: request.Channel,
                data: request.Data);
        }

        /// <summary>
        /// Sends equalizer data for one output channel of a preset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetOutputEqualizer(ConversionContext context, Command command)
        {
            var request = (SetOutputEqualizer) command;
            yield return new SetOutputEqualizerRequest(
                tag32: context.GetUniqueMessageId(),
                preset: request.Preset,
                channel: request.Channel,
                data: request.Data
            );
        }

        /// <summary>
        /// Pre-output equalizer data is per preset only, so no channel is passed.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetPreOutputEqualizer(ConversionContext context, Command command)
        {
            var request = (SetPreOutputEqualizer)command;
            yield return new SetPreOutputEqualizerRequest(
                tag32: context.GetUniqueMessageId(),
                preset: request.Preset,
                data: request.Data
            );
        }

        /// <summary>
        /// Sends a preset's input routing and processing data in one request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetInputRoutingAndProcessing(ConversionContext context, Command command)
        {
            var request = (SetInputRoutingAndProcessing)command;
            yield return new SetInputRoutingAndProcessingRequest(
                tag32: context.GetUniqueMessageId(),
                preset: request.Preset,
                data: request.Data);
        }

        /// <summary>
        /// Only queues the limiter read; no reply is awaited or passed back to the command here.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetLimiter(ConversionContext context, Command command)
        {
            var request = (GetLimiter)command;

            yield return new GetLimiterRequest(
                tag32: context.GetUniqueMessageId(),
                channelIdentifier: request.ChannelIdentifier);
        }

        /// <summary>
        /// The group type is sent as the advanced flag from the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetGroupType(ConversionContext context, Command command)
        {
            var setGroupType = (SetGroupType) command;

            yield return new TypeGroupRequest(
                tag32: context.GetUniqueMessageId(),
                typeAdvanced: setGroupType.IsAdvancedGroup,
                groupId: setGroupType.GroupId
            );
        }

        /// <summary>
        /// The filter id is passed positionally after tag32.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetDSP4GroupFilter(ConversionContext context, Command command)
        {
            var getGroupFilter = (GetDSP4GroupFilter) command;

            yield return new GetDSP4GroupFilterRequest(
                tag32: context.GetUniqueMessageId(),
                getGroupFilter.FilterId
            );
        }

        /// <summary>
        /// Requests one portion of the group filters, selected by the command's Portion.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetGroupFilters(ConversionContext context, Command command)
        {
            var getGroupFilters = (GetGroupFilters) command;

            yield return new GroupFiltersRequest(
                tag32: context.GetUniqueMessageId(),
                portion: getGroupFilters.Portion
            );
        }

        /// <summary>
        /// Erases the group structure identified by the command's GroupId.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleEraseGroupStruct(ConversionContext context, Command command)
        {
            var eraseGroupStruct = (EraseGroupStruct) command;

            yield return new EraseGroupStructRequest(
                tag32: context.GetUniqueMessageId(),
                eraseGroupStruct.GroupId
            );
        }

        /// <summary>
        /// Erases a single filter by id; the local variable name does not match the
        /// EraseGroupFilter type it holds.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleEraseGroupFilter(ConversionContext context, Command command)
        {
            var eraseGroupStruct = (EraseGroupFilter) command;

            yield return new EraseFilterRequest(
                tag32: context.GetUniqueMessageId(),
                id: eraseGroupStruct.Id
            );
        }

        /// <summary>
        /// Copies address, netmask, gateway and mode from the command into one network parameters
        /// request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetNetworkParameters(ConversionContext context, Command command)
        {
            var setNetworkParameters = (SetNetworkParameters) command;

            yield return new NetworkParametersRequest(
                tag32: context.GetUniqueMessageId(),
                ipaddress: setNetworkParameters.IpAddress,
                netmask: setNetworkParameters.NetMask,
                gateway: setNetworkParameters.Gateway,
                mode: setNetworkParameters.Mode
            );
        }

        /// <summary>
        /// The type is fully qualified to pick the Write namespace's SettingsRequest; the command's
        /// TurnOff value is what is passed as powerledon.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetSettings(ConversionContext context, Command command)
        {
            var setSettings = (SetSettings) command;

            yield return new Messages.Outgoing.Write.SettingsRequest(
                tag32: context.GetUniqueMessageId(),
                powerledon: setSettings.TurnOff
            );
        }

        /// <summary>
        /// Sends the system parameter fields from the command in one request.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetSystemParametersData(ConversionContext context, Command command)
        {
            var setSPData = (SetSystemParametersData) command;

            // The preset is fixed to Current here, whatever preset the command may have.
            yield return new Messages.Outgoing.Write.SystemParametersDataRequest(
                tag32: context.GetUniqueMessageId(),
                aroutingmode: setSPData.ARoutingMode,
                broutingmode: setSPData.BRoutingMode,
                inputsel: setSPData.InputSel,
                digitalmode: setSPData.DigitalMode,
                digitalbackup: setSPData.DigitalBackup,
                digitalgaintrim: setSPData.DigitalGainTrim,
                presetNumber: PresetNumberEnum.Current
            );
        }

        private static IEnumerable<OutgoingMessage> HandleAldaliaFirmwareCommand(ConversionContext context, Command command)
        {
            // The command object is not read. A firmware aldalia request carries only its message
            // id.
            yield return new AldaliaFirmwareCommandRequest(
                tag32: context.GetUniqueMessageId());
        }

        /// <summary>
        /// The second reading handler: it requests the input enable processing flags for the
        /// current preset and reports them back through the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputGetInputEnableProcessing(ConversionContext context, Command command)
        {
            // Fully qualified because Read.Input and Write.Input both define an
            // InputEnableProcessingRequest; this one is the read.
            yield return new Messages.Outgoing.Read.Input.InputEnableProcessingRequest(
                tag32: context.GetUniqueMessageId(),
                preset: PresetNumberEnum.Current);
            // As in HandleGetName, a reply of another type or no reply yields null here.
            var response = context.WaitNextUnsubscribed() as Messages.Incoming.Read.Input.InputEnableProcessingResponse;
            // Each byte becomes true only when it equals 1, so a reply of {1, 0, 2} gives {true,
            // false, false}. The tuple pairs those flags with the reply's IoType, and both
            // elements are null when no matching reply was received.
            command.OnResponse((response?.InputEnableProcessing.ToList().Select(b => b == 1).ToArray(),response?.IoType));
        }

        /// <summary>
        /// Only queues the mute and polarity read for the current preset; unlike
        /// HandleInputGetInputEnableProcessing it does not wait for or forward a reply.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputGetInputMuteAndPolarity(ConversionContext context, Command command)
        {
            yield return new Messages.Outgoing.Read.Input.InputMuteAndPolarityRequest(
                tag32: context.GetUniqueMessageId(),
                presetNumber: PresetNumberEnum.Current);
        }

        /// <summary>
        /// The Write.Input request of the same name as the read above, carrying the command's
        /// preset and enabled flags.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputSetInputEnableProcessing(ConversionContext context, Command command)
        {
            var request = (SetInputEnableProcessing)command;

            yield return new Messages.Outgoing.Write.Input.InputEnableProcessingRequest(
                tag32: context.GetUniqueMessageId(),
                preset: request.Preset,
                isenabled: request.IsEnabled);
        }

        /// <summary>
        /// The mute and polarity come from the command, but the preset is always Current.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputSetInputMuteAndPolarity(ConversionContext context, Command command)
        {
            var request = (SetInputMuteAndPolarity)command;

            yield return new Messages.Outgoing.Write.Input.InputMuteAndPolarityRequest(
                tag32: context.GetUniqueMessageId(),
                mute: request.Mute,
                polarity: request.Polarity,
                presetNumber: PresetNumberEnum.Current);
        }

        /// <summary>
        /// Requests the live impedance frequency array for one channel and the given sample count.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleLiveImpedanceFrequencyArray(ConversionContext context, Command command)
        {
            var request = (GetLiveImpedanceFrequencyArray)command;
            yield return new LiveImpedanceFrequencyArrayRequest(
                tag32: context.GetUniqueMessageId(),
                samples: request.Samples, 
                channel: request.Channel);
        }

        /// <summary>
        /// Same shape as the frequency array request, asking instead for the module array.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleLiveImpedanceModuleArray(ConversionContext context, Command command)
        {
            var request = (GetLiveImpedanceModuleArray)command;
            yield return new LiveImpedanceModuleArrayRequest(
                tag32: context.GetUniqueMessageId(),
                samples: request.Samples, 
                channel: request.Channel);
        }

        /// <summary>
        /// Asks how many impedance samples a channel holds; only the channel is sent.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleLiveImpedanceNumberOfSamples(ConversionContext context, Command command)
        {
            var request = (GetLiveImpedanceSampleCount)command;
            yield return new NumberOfImpedanceSamplesRequest(
                tag32: context.GetUniqueMessageId(),
                channel: request.Channel);
        }

        /// <summary>
        /// Requests the mean impedance of the command's channel.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleMeanImpedance(ConversionContext context, Command command)
        {
            var request = (GetMeanImpedance)command;
            yield return new MeanImpedanceRequest(
              tag32: context.GetUniqueMessageId(),
              channel: request.Channel);
        }

        /// <summary>
        /// Requests the phase array for a channel and sample count.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleLiveImpedancePhaseArray(ConversionContext context, Command command)
        {
            var request = (GetLiveImpedancePhaseArray)command;
            yield return new LiveImpedancePhaseArrayRequest(
                tag32: context.GetUniqueMessageId(),
                samples: request.Samples, 
                channel: request.Channel);
        }

        /// <summary>
        /// Requests the variance array for a channel and sample count.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleLiveImpedanceVarianceArray(ConversionContext context, Command command)
        {
            var request = (GetLiveImpedanceVarianceArray)command;
            yield return new LiveImpedanceVarianceArrayRequest(
                tag32: context.GetUniqueMessageId(),
                samples: request.Samples, 
                channel: request.Channel);
        }

        /// <summary>
        /// The preset and channel identifier are passed positionally, in that order, after tag32.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelGetChannelGain(ConversionContext context, Command command)
        {
            var request = (GetChannelGain)command;
            yield return new ChannelGainRequest(
                tag32: context.GetUniqueMessageId(),
                request.presetNumber,
                request.dSPChannelIdentifier);
        }

        /// <summary>
        /// Mirrors the channel gain read with the same preset and channel arguments.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelGetChannelDelay(ConversionContext context, Command command)
        {
            var request = (GetChannelDelay)command;
            yield return new ChannelDelayRequest(
                tag32: context.GetUniqueMessageId(),
                request.presetNumber,
                request.dSPChannelIdentifier);
        }

        /// <summary>
        /// The command is not read; the request always targets the current preset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePreOutEqGetCustomFilterParameters(ConversionContext context, Command command)
        {
            yield return new PreOutEqCustomFilterParametersRequest(
                tag32: context.GetUniqueMessageId(),
                presetnumber: PresetNumberEnum.Current);
        }

        /// <summary>
        /// Reads the pre-output equalizer gain for the preset the command names.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePreOutEqGetGain(ConversionContext context, Command command)
        {
            var getPreOutEqGain = (GetPreOutEqGain)command;
            // Qualified with Read.Output because Write.Output has a request of the same name.
            yield return new Messages.Outgoing.Read.Output.PreOutEqGainRequest(
                tag32: context.GetUniqueMessageId(),
                presetnumber: getPreOutEqGain.presetNumber);
        }

        /// <summary>
        /// The Write.Output counterpart, sending the preset and new gain.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePreOutEqSetGain(ConversionContext context, Command command)
        {
            var setPreOutEqGain = (SetPreOutEqGain)command;
            yield return new Messages.Outgoing.Write.Output.PreOutEqGainRequest(
                tag32: context.GetUniqueMessageId(),
                presetnumber: setPreOutEqGain.presetNumber,
                gain: setPreOutEqGain.gain);
        }

        /// <summary>
        /// The command is not read; one request carrying only a message id is sent.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleResetAllGroup(ConversionContext context, Command command)
        {
            yield return new Messages.Outgoing.Write.Group.DisableAllGroupRequest(context.GetUniqueMessageId());
        }

        /// <summary>
        /// Reads the pre-output equalizer delay for the command's preset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePreOutEqGetDelay(ConversionContext context, Command command)
        {
            var getPreOutEqGain = (GetPreOutEqDelay)command;
            yield return new Messages.Outgoing.Read.Output.PreOutEqDelayRequest(
                tag32: context.GetUniqueMessageId(),
                presetnumber: getPreOutEqGain.presetNumber);
        }

        /// <summary>
        /// Writes the delay for the command's preset through the Write.Output request of the same
        /// name.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePreOutEqSetDelay(ConversionContext context, Command command)
        {
            var request = (SetPreOutEqDelay)command;
            yield return new Messages.Outgoing.Write.Output.PreOutEqDelayRequest(
                tag32: context.GetUniqueMessageId(),
                presetnumber: request.presetNumber,
                delay: request.delay);
        }

        /// <summary>
        /// Reads the pre-output mute and polarity for the command's preset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePreOutEqGetMuteAndPolarity(ConversionContext context, Command command)
        {
            var getPreOutEqMuteAndPolarity = (GetPreOutEqMuteAndPolarity)command;
            yield return new Messages.Outgoing.Read.Output.PreOutEqMuteAndPolarityRequest(
                tag32: context.GetUniqueMessageId(),
                presetnumber: getPreOutEqMuteAndPolarity.presetNumber);
        }

        /// <summary>
        /// Writes mute and polarity together for the command's preset.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandlePreOutEqSetMuteAndPolarity(ConversionContext context, Command command)
        {
            var request = (SetPreOutEqMuteAndPolarity)command;
            yield return new Messages.Outgoing.Write.Output.PreOutEqMuteAndPolarityRequest(
                tag32: context.GetUniqueMessageId(),
                presetnumber: request.presetNumber,
                mute: request.mute,
                polarity: request.polarity);
        }
    }
}
