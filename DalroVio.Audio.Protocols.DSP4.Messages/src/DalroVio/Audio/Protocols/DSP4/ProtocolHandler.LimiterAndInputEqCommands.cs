/*
 * Translates protocol-neutral commands into DSP4 outgoing request messages: output-channel peak
 * and power limiter settings, input gain, delay, layer modes and equalizer filters, impedance
 * arrays, presets, user area headers and CRC, and LitemodSoa limiter values. Most handlers are
 * iterator methods that cast the Command to the concrete type expected for its kind, take a fresh
 * id from the ConversionContext and yield one request. Because of yield return, the cast, the id
 * allocation and the message construction run only when the caller enumerates the result, and
 * again on each enumeration. Filter handlers whose id is above 255 yield an empty sequence, and
 * the input handlers address PresetNumberEnum.ActivePreset rather than a preset carried by the
 * command. The two impedance handlers instead return GenerateReadMessages directly, so their work
 * happens at call time.
 */
using System.Collections.Generic;
using System;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Commands.LoadImpedance;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using DalroVio.Audio.Common.DSP4.Commands.LitemodSoa;
using DalroVio.Audio.Network.Protocols;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Crc;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Erase;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.PeakLimiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel.PowerLimiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.LitemodSoa;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using KdspChannelParameter = DalroVio.Audio.Common.Commands.KDSP.SetChannelParameter;
using KdspPeakLimiter = DalroVio.Audio.Common.Commands.KDSP.Channel.PeakLimiter;
using KdspPowerLimiter = DalroVio.Audio.Common.Commands.KDSP.Channel.PowerLimiter;
using PeakLimiterCommands = DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PeakLimiter;
using PowerLimiterCommands = DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PowerLimiter;
using PeakLimiterMessages = DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PeakLimiter;
using PowerLimiterMessages = DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter;
using InputReadMessages = DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Input;
using InputWriteMessages = DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Input;

namespace DalroVio.Audio.Protocols.DSP4
{
    /// <summary>
    /// DSP4 Protocol Handler 
    /// </summary>
    public partial class ProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Read request for one channel's peak limiter block; unlike the setters below, the get
        /// command exposes its preset and channel through the presetNumber and dSPChannelIdentifier
        /// members, which are passed in that order.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelPeakLimiterGetPeakLimiter(ConversionContext context, Command command)
        {
            // The cast throws InvalidCastException when the sequence is enumerated, not when the
            // handler is called, if the command is of another type.
            var pCommand = (PeakLimiterCommands.GetPeakLimiter)command;
            yield return new PeakLimiterRequest(context.GetUniqueMessageId(), pCommand.presetNumber, pCommand.dSPChannelIdentifier);
        }

        /// <summary>
        /// Peak limiter setters all follow the same shape: preset, channel, then the value copied
        /// from the command into the matching write message.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelPeakLimiterSetAttackTime(ConversionContext context, Command command)
        {
            var pCommand = (PeakLimiterCommands.SetAttackTime)command;
            yield return new PeakLimiterMessages.AttackTimeRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelPeakLimiterSetDecayTime(ConversionContext context, Command command)
        {
            var pCommand = (PeakLimiterCommands.SetDecayTime)command;
            yield return new PeakLimiterMessages.DecayTimeRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.Value);
        }

        /// <summary>
        /// Enable carries both the on/off flag and a Mode, so switching the limiter on and choosing
        /// its mode travel in one message.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelPeakLimiterSetEnable(ConversionContext context, Command command)
        {
            var pCommand = (PeakLimiterCommands.SetEnable)command;
            yield return new PeakLimiterMessages.EnableRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.IsEnabled, pCommand.Mode);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelPeakLimiterSetThreshold(ConversionContext context, Command command)
        {
            var pCommand = (PeakLimiterCommands.SetThreshold)command;
            yield return new PeakLimiterMessages.ThresholdRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.Value);
        }

        /// <summary>
        /// Power limiter read mirrors the peak limiter read, using the same lowercase preset and
        /// channel members on its get command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterGetPowerLimiter(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.GetPowerLimiter)command;
            yield return new PowerLimiterRequest(context.GetUniqueMessageId(), pCommand.presetNumber, pCommand.dSPChannelIdentifier);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterSetAttackTime(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.SetAttackTime)command;
            yield return new PowerLimiterMessages.AttackTimeRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.Value);
        }

        /// <summary>
        /// Mode is sent on its own here, unlike the peak limiter where mode rides with the enable
        /// flag.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterSetMode(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.SetMode)command;
            yield return new PowerLimiterMessages.ModeRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.Mode);
        }

        /// <summary>
        /// CrossLimEnable, Enable and SoftEnable are three separate flags, each written by its own
        /// request, so setting one does not change the others in the shown code.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterSetCrossLimEnable(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.SetCrossLimEnable)command;
            yield return new PowerLimiterMessages.CrossLimEnableRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterSetDecayTime(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.SetDecayTime)command;
            yield return new PowerLimiterMessages.DecayTimeRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterSetEnable(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.SetEnable)command;
            yield return new PowerLimiterMessages.EnableRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterSetSoftEnable(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.SetSoftEnable)command;
            yield return new PowerLimiterMessages.SoftEnableRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> HandleOutputChannelPowerLimiterSetThreshold(ConversionContext context, Command command)
        {
            var pCommand = (PowerLimiterCommands.SetThreshold)command;
            yield return new PowerLimiterMessages.ThresholdRequest(context.GetUniqueMessageId(), pCommand.Preset, pCommand.Channel, pCommand.Value);
        }



        /// <summary>
        /// Needs no command data, so the command argument is ignored and the request carries only
        /// the message id.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetMeters(ConversionContext context, Command command)
        {
            yield return new MetersRequest(context.GetUniqueMessageId());
        }

        /// <summary>
        /// Input gain is always written to the active preset, whatever preset the caller may have
        /// in mind.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetGain(ConversionContext context,
            Command command)
        {
            var pCommand = (SetGain)command;
            // The gain value comes before the preset in this constructor, whereas
            // LayersModeRequest below takes the preset before its data; keep argument order per
            // constructor when editing.
            yield return new InputWriteMessages.GainRequest(context.GetUniqueMessageId(), pCommand.Gain, PresetNumberEnum.ActivePreset);
        }

        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetDelay(ConversionContext context,
            Command command)
        {
            var pCommand = (SetDelay)command;
            yield return new InputWriteMessages.DelayRequest(context.GetUniqueMessageId(), pCommand.Delay, PresetNumberEnum.ActivePreset);
        }

        /// <summary>
        /// Sends all layer modes in one request, taken as a whole from the command's Modes member.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetLayersModes(ConversionContext context, Command command)
        {
            var pCommand = (SetLayersModes)command;
            yield return new LayersModeRequest(context.GetUniqueMessageId(), PresetNumberEnum.ActivePreset, pCommand.Modes);
        }

        /// <summary>
        /// Reads layer modes for the active preset; the command carries no data that is used.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerGetLayersModes(ConversionContext context, Command command)
        {
            yield return new LayerModesRequest(context.GetUniqueMessageId(), PresetNumberEnum.ActivePreset);
        }

        /// <summary>
        /// Writes every field of one input equalizer filter at once: enable and valid flags, type,
        /// layer, id, two frequencies, two gains and two slopes.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetFilter(ConversionContext context,
            Command command)
        {
            var pCommand = (SetFilter)command;
            // The wire id is a byte, so ids above 255 produce no message at all; for example
            // FilterId 300 yields an empty sequence, while FilterId 12 is sent as byte 12.
            if (pCommand.FilterId <= byte.MaxValue)
                yield return new InputWriteMessages.FilterRequest(context.GetUniqueMessageId(), pCommand.Enabled, pCommand.Valid,
                    pCommand.Type, pCommand.Layer, (byte) pCommand.FilterId, pCommand.Frequency1, pCommand.Frequency2,
                    pCommand.Gain1, pCommand.Gain2, pCommand.Slope1, pCommand.Slope2);

        }

        /// <summary>
        /// Changes only the frequency of one filter; ShelfID selects which shelf of the filter is
        /// addressed and is also narrowed to a byte.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetFilterFrequency(ConversionContext context,
            Command command)
        {
            var pCommand = (SetFilterFrequency)command;
            // Only FilterId is range-checked; ShelfID is cast to byte without a check.
            if (pCommand.FilterId <= byte.MaxValue)
                yield return new FilterFrequencyRequest(context.GetUniqueMessageId(), (byte) pCommand.FilterId,
                    (byte)pCommand.ShelfID, pCommand.Freq);
        }

        /// <summary>
        /// Same id check and byte narrowing as the frequency handler, carrying a slope instead.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetFilterSlope(ConversionContext context,
            Command command)
        {
            var pCommand = (SetFilterSlope)command;
            if (pCommand.FilterId <= byte.MaxValue)
                yield return new FilterSlopeRequest(context.GetUniqueMessageId(), (byte) pCommand.FilterId, (byte)pCommand.ShelfID,
                    pCommand.Slope);
        }

        /// <summary>
        /// Same id check and byte narrowing as the frequency handler, carrying a gain instead.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetFilterGain(ConversionContext context,
            Command command)
        {
            var pCommand = (SetFilterGain)command;
            if (pCommand.FilterId <= byte.MaxValue)
                yield return new FilterGainRequest(context.GetUniqueMessageId(), (byte) pCommand.FilterId, (byte)pCommand.ShelfID,
                    pCommand.Gain);
        }

        /// <summary>
        /// Sets only the enable flag; the valid flag is always sent as true, so enabling or
        /// disabling through this command also marks the filter valid.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetFilterEnable(ConversionContext context,
            Command command)
        {
            var pCommand = (SetFilterEnable)command;
            if (pCommand.FilterId <= byte.MaxValue)
                yield return new FilterEnableRequest(context.GetUniqueMessageId(), (byte) pCommand.FilterId, pCommand.Enable,
                    true);
        }
        /// <summary>
        /// Variant that lets the caller choose both flags; note its command names the filter id Id,
        /// not FilterId.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetFilterEnableAndValid(ConversionContext context,
            Command command)
        {
            var pCommand = (SetFilterEnableAndValid)command;
            if (pCommand.Id <= byte.MaxValue)
                yield return new FilterEnableRequest(context.GetUniqueMessageId(), (byte)pCommand.Id, pCommand.IsEnabled,
                    pCommand.IsValid);
        }

        /// <summary>
        /// Removal reuses FilterEnableRequest rather than a dedicated message: sending enabled
        /// false and valid false is what takes the filter out.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerRemoveFilter(ConversionContext context,
            Command command)
        {
            var pCommand = (RemoveFilter)command;

            // An id above 255 silently drops the removal, as with the other filter handlers.
            if (pCommand.FilterId <= byte.MaxValue)
                yield return new FilterEnableRequest(context.GetUniqueMessageId(), (byte) pCommand.FilterId, false, false);
        }


        /// <summary>
        /// Moves one filter to another layer; uses the same id range check as the filter setters.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleFilterLayerField(ConversionContext context, Command command)
        {
            var pCommand = (SetFilterLayer)command;
            if (pCommand.Id <= byte.MaxValue)
                yield return new FilterLayerRequest(context.GetUniqueMessageId(), (byte)pCommand.Id, pCommand.Layer);
        }

        /// <summary>
        /// Changes only the filter type, leaving frequency, gain and slope to their own requests.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerSetFilterType(ConversionContext context,
            Command command)
        {
            var pCommand = (SetFilterType)command;
            if (pCommand.FilterId <= byte.MaxValue)
                yield return new FilterTypeRequest(context.GetUniqueMessageId(), (byte) pCommand.FilterId, pCommand.Type);
        }

        /// <summary>
        /// Reads input gain from the active preset; no field of the command is used.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerGetGain(ConversionContext context,
            Command command)
        {
            yield return new InputReadMessages.GainRequest(context.GetUniqueMessageId(), PresetNumberEnum.ActivePreset);
        }

        /// <summary>
        /// Reads input delay from the active preset; no field of the command is used.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerGetDelay(ConversionContext context,
            Command command)
        {
            yield return new InputReadMessages.DelayRequest(context.GetUniqueMessageId(), PresetNumberEnum.ActivePreset);
        }

        /// <summary>
        /// Reads one filter; FilterId is passed on as it is, with none of the range check or byte
        /// cast the write handlers apply.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleInputEqualizerGetFilter(ConversionContext context,
            Command command)
        {
            var pCommand = (GetFilter)command;
            yield return new InputReadMessages.FilterRequest(context.GetUniqueMessageId(), pCommand.FilterId);
        }

        /// <summary>
        /// Not an iterator: the cast and address calculation run as soon as the method is called,
        /// and enumeration is left to GenerateReadMessages.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetImpedenceLoadPhaseArray(ConversionContext context,
            Command command)
        {
            var pCommand = (GetLoadPhaseArray)command;
            // The phase array is read from the channel's impedance base address plus 2064; that
            // sum is then passed through AddressUtil.CalcAddress before being handed on.
            return GenerateReadMessages(context,
                AddressUtil.CalcAddress(
                    BaseOutgoingMessage.GetChannelImpedenceBaseAddress(pCommand.Channel) + 2064u), 0, 1024);
        }

        /// <summary>
        /// Same pattern as the phase array handler, eager rather than deferred.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetImpedenceVarianceArray(ConversionContext context,
            Command command)
        {
            var pCommand = (GetVarianceArray)command;
            // Offset 3088 is 1024 past the phase array's 2064, which matches the 1024 passed as
            // the last argument to both reads.
            return GenerateReadMessages(context,
                AddressUtil.CalcAddress(
                    BaseOutgoingMessage.GetChannelImpedenceBaseAddress(pCommand.Channel) + 3088u), 0, 1024);
        }

        /// <summary>
        /// Requests the list of presets; takes nothing from the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetPresetList(ConversionContext context, Command command)
        {
            yield return new PresetListRequest(context.GetUniqueMessageId());
        }

        /// <summary>
        /// Requests one preset selected by the command's PresetId.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetSpecificPreset(ConversionContext context, Command command)
        {
            var specificPresetCommand = (GetSpecificPreset)command;
            yield return new SpecificPresetRequest(context.GetUniqueMessageId(), specificPresetCommand.PresetId);
        }

        /// <summary>
        /// Writes a preset's header fields: its id, used flag, name and whether it may be edited.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleUpdateSetSpecificPreset(ConversionContext context,
            Command command)
        {
            var setSpecificPresetCommand = (SetSpecificPreset)command;
            yield return new SetSpecificPresetRequest(context.GetUniqueMessageId(), setSpecificPresetCommand.PresetId,
                setSpecificPresetCommand.Used, setSpecificPresetCommand.Presetname,
                setSpecificPresetCommand.IsEditable);
        }


        /// <summary>
        /// Requests the CRC of the user spare area presets; takes nothing from the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetUserSpareAreaPresetCrc(ConversionContext context,
            Command command)
        {
            yield return new UserSpareAreaPresetCrcRequest(context.GetUniqueMessageId());
        }

        /// <summary>
        /// Requests the user area preset header; takes nothing from the command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetUserAreaPresetHeader(ConversionContext context,
            Command command)
        {
            yield return new UserAreaPresetHeaderRequest(context.GetUniqueMessageId());
        }

        /// <summary>
        /// Writes the header with the checksum, lock password and spare values supplied by the
        /// command.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetUserAreaPresetHeader(ConversionContext context,
            Command command)
        {
            var cAuxCommand = (SetUserAreaPresetHeader)command;
            yield return new WriteUserAreaPresetHeaderRequest(context.GetUniqueMessageId(), cAuxCommand.Checksum,
                cAuxCommand.LockPassword, cAuxCommand.Spare);
        }

        /// <summary>
        /// Erases the user spare area; no parameters travel beyond the message id.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleEraseUserSpareArea(ConversionContext context, Command command)
        {
            yield return new EraseUserSpareAreaRequest(context.GetUniqueMessageId());
        }

        /// <summary>
        /// The LitemodSoa handlers are instance methods but use no instance members; each sends one
        /// value with no preset or channel addressing.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleSetLitemodSoaHiFreqLimiterTh(ConversionContext context, Command command)
        {
            // The id is taken before the cast, so an enumeration that fails with a wrong command
            // type has already consumed one message id.
            var id = context.GetUniqueMessageId();
            var cCommand = (SetLitemodSoaHiFreqLimiterTh)command;
            yield return new HiFreqLimitLitemodSoaRequest(id, cCommand.Value);

        }

        /// <summary>
        /// Sends the command's Value as the maximum temperature setting.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleSetLitemodSoaTempLimiterMax(ConversionContext context, Command command)
        {
            var id = context.GetUniqueMessageId();
            var cCommand = (SetLitemodSoaTempLimiterMax)command;
            yield return new TmaxLitemodSoaRequest(id, cCommand.Value);

        }

        /// <summary>
        /// Sends the command's Value as the temperature limit setting.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleSetLitemodSoaTempLimiterLimit(ConversionContext context, Command command)
        {
            var id = context.GetUniqueMessageId();
            var cCommand = (SetLitemodSoaTempLimiterLimit)command;
            yield return new TlimitLitemodSoaRequest(id, cCommand.Value);

        }

        /// <summary>
        /// Sends the command's Value as the current limiter threshold.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleSetLitemodSoaCurrentLimiter(ConversionContext context, Command command)
        {
            var id = context.GetUniqueMessageId();
            var cCommand = (SetLitemodSoaCurrentLimiter)command;
            yield return new CurrentLimitThLitemodSoaRequest(id, cCommand.Value);

        }

        /// <summary>
        /// Sends the command's Value as the clip limiter threshold.
        /// </summary>
        private IEnumerable<OutgoingMessage> HandleSetLitemodSoaClipLimiter(ConversionContext context, Command command)
        {
            var id = context.GetUniqueMessageId();
            var cCommand = (SetLitemodSoaClipLimiter)command;
            yield return new ClipThLitemodSoaRequest(id, cCommand.Value);

        }

    }
}
