/*
 * Turns device commands into outgoing protocol messages, with one static handler per command type.
 * Each handler takes a ConversionContext and a base Command and casts the command to its concrete
 * type. It then yields exactly one request, built from a fresh message id and the command's
 * fields, which are passed on unchanged. Every handler is a C# iterator, so none of its body runs
 * until the returned sequence is enumerated. The cast, the id allocation and the request
 * construction all happen at the first MoveNext, and again on each later enumeration. The only
 * shared state touched is the context, through GetUniqueMessageId.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.AdjustFactorStruct;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using DalroVio.Audio.Common.DSP4.Commands.Misc;
using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
using DalroVio.Audio.Common.DSP4.Commands.PreOutput;
using DalroVio.Audio.Common.DSP4.Commands.PreOutput.ParametricFilter;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Crc;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Locking;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.PreOutput;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.AdjustFactor;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Locking;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Misc;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.PreOutput;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using OutputEqLockingRequest = DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Locking.OutputEqLockingRequest;
using SetDigitalMode = DalroVio.Audio.Common.DSP4.Commands.SetDigitalMode;
using SetVendorString = DalroVio.Audio.Common.DSP4.Commands.SetVendorString;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Group;
namespace DalroVio.Audio.Protocols.DSP4
{
    public partial class ProtocolHandler : IProtocolHandler
    {
        #region Private methods

        /// <summary>
        /// Every handler below follows this pattern. It uses a direct cast rather than "as", so a
        /// command of the wrong type raises InvalidCastException. Because of the iterator, that
        /// happens when the result is enumerated, not when this method is called.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleSetName(ConversionContext context, Command command)
        {
            var c = (SetName)command;
            // The name string reaches the request with no length, null or content check at this
            // level.
            yield return new SetNameRequest(context.GetUniqueMessageId(), c.Name);
        }

        private static IEnumerable<OutgoingMessage> HandleSetDiscoveryString(ConversionContext context, Command command)
        {
            // The discovery string is forwarded as given, just like the name and vendor string.
            var c = (SetDiscoveryString)command;
            yield return new SetDiscoveryStringRequest(context.GetUniqueMessageId(), c.DiscoveryString);
        }

        private static IEnumerable<OutgoingMessage> HandleSetVendorString(ConversionContext context, Command command)
        {
            // SetVendorString resolves through the using alias to the Common.DSP4.Commands type,
            // which makes the cast target unambiguous.
            var c = (SetVendorString)command;
            yield return new SetVendorStringRequest(context.GetUniqueMessageId(), c.VendorString);
        }

        private static IEnumerable<OutgoingMessage> HandleSetInputPinkNoiseGeneratorEnable(ConversionContext context, Command command)
        {
            // Enable is forwarded as is, so this one handler covers both switching the generator
            // on and switching it off.
            var c = (SetInputPinkNoiseEnable)command;
            yield return new EnablePinkNoiseGeneratorRequest(context.GetUniqueMessageId(), c.Enable);
        }

        private static IEnumerable<OutgoingMessage> HandleSetInputPinkNoiseGeneratorLevel(ConversionContext context, Command command)
        {
            // The level value, like the latency compensation and aux delay values below, goes to
            // its request unchanged; no clamping or range check happens here.
            var c = (SetInputPinkNoiseLevel)command;
            yield return new SetPinkNoiseLevelRequest(context.GetUniqueMessageId(), c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleSetInputLatencyCompensation(ConversionContext context, Command command)
        {
            var c = (SetInputLatencyCompensation)command;
            yield return new SetLatencyCompensationRequest(context.GetUniqueMessageId(), c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleSetInputAuxDelay(ConversionContext context, Command command)
        {
            var c = (SetInputAuxDelay)command;
            yield return new SetAuxDelayRequest(context.GetUniqueMessageId(), c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleSetTemperatureCorrection(ConversionContext context, Command command)
        {
            // Module comes before Value in the request arguments, matching the order of the
            // command's fields.
            var c = (SetTemperatureCorrection)command;
            yield return new SetTemperatureCorrectionRequest(context.GetUniqueMessageId(), c.Module, c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleSetActiveChannels(ConversionContext context, Command command)
        {
            // The active channel value is passed through without validation against any channel
            // count.
            var c = (SetActiveChannels)command;
            yield return new SetActiveChannelsRequest(context.GetUniqueMessageId(), c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleAdjustCurrentScaleFactor(ConversionContext context, Command command)
        {
            // The four adjust handlers share one shape. Each passes Channel then Value straight
            // from the command to its own request type. The command types carry a Set prefix that
            // the matching requests drop.
            var c = (SetAdjustCurrentScaleFactor)command;
            yield return new AdjustCurrentScaleFactorRequest(context.GetUniqueMessageId(), c.Channel, c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleAdjustOutputScaleFactor(ConversionContext context, Command command)
        {
            var c = (SetAdjustOutputScaleFactor)command;
            yield return new AdjustOutputScaleFactorRequest(context.GetUniqueMessageId(), c.Channel, c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleAdjustOutputCapacitorValue(ConversionContext context, Command command)
        {
            var c = (SetAdjustOutputCapacitorValue)command;
            yield return new AdjustOutputCapacitorValueRequest(context.GetUniqueMessageId(), c.Channel, c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleAdjustOutputVoltageScaleFactor(ConversionContext context, Command command)
        {
            var c = (SetAdjustOutputVoltageScaleFactor)command;
            yield return new AdjustOutputVoltageScaleFactorRequest(context.GetUniqueMessageId(), c.Channel, c.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleDisableFiltersBlock(ConversionContext context, Command command)
        {
            // Only BlockId is taken from the command; the block is named by id, not described.
            var c = (DisableFiltersBlock)command;
            yield return new DisableFiltersBlockRequest(context.GetUniqueMessageId(), c.BlockId);
        }

        private static IEnumerable<OutgoingMessage> HandleGetSourceLocking(
            ConversionContext context, Command command)
        {
            // The locking getters read only PresetId from the command, so each request covers a
            // single preset.
            var com = (GetSourceLocking)command;
            yield return new GetSourceLockingRequest(context.GetUniqueMessageId(), com.PresetId);
        }

        private static IEnumerable<OutgoingMessage> HandleGetOutputEqLocking(
            ConversionContext context, Command command)
        {
            var com = (GetOutputEqLocking)command;
            yield return new GetOutputEqLockingRequest(context.GetUniqueMessageId(), com.PresetId);
        }

        private static IEnumerable<OutgoingMessage> HandleSetPreOutputParametricFilter(ConversionContext context, Command command)
        {
            var c = (SetPreOutputParametricFilter)command;

            // The seven filter fields are passed by position in the order Index, Frequency, Gain,
            // Q, Slope, Type, IsEnabled. If two adjacent arguments share a type, swapping them
            // would still compile, so this order must match the request constructor exactly.
            yield return new SetPreOutputParametricFilterRequest(context.GetUniqueMessageId(), c.Index, c.Frequency, c.Gain, c.Q, c.Slope, c.Type, c.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> HandleGetChannelLocking(
            ConversionContext context, Command command)
        {
            var com = (GetChannelLocking)command;
            yield return new GetChannelLockingRequest(context.GetUniqueMessageId(), com.PresetId);
        }

        private static IEnumerable<OutgoingMessage> HandleGetPreOutputParametricFilters(ConversionContext context, Command command)
        {
            // This command exposes its preset as Preset, not PresetId as in the locking commands,
            // and that value is forwarded unchanged.
            var c = (GetPreOutputParametricFilters)command;

            yield return new GetPreOutputParametricFiltersRequest(context.GetUniqueMessageId(), c.Preset);
        }

        private static IEnumerable<OutgoingMessage> HandleSetChannelLocking(
            ConversionContext context, Command command)
        {
            var com = (SetChannelLocking)command;
            // Channel locking hands the Parameters object itself to the request. Output EQ and
            // source locking, below, convert their parameters to bytes first.
            yield return new SetChannelLockingRequest(context.GetUniqueMessageId(), com.PresetId, com.Parameters);
        }

        private static IEnumerable<OutgoingMessage> HandleSetOutputEqLocking(
            ConversionContext context, Command command)
        {
            var com = (SetOutputEqLocking)command;
            // GetBytes is called on the parameters object with that same object as its argument.
            // The request receives only the resulting bytes, not the parameters object.
            yield return new OutputEqLockingRequest(context.GetUniqueMessageId(), com.PresetId,
                com.Parameters.GetBytes(com.Parameters));
        }

        private static IEnumerable<OutgoingMessage> HandleSetSourceLocking(
            ConversionContext context, Command command)
        {
            var com = (SetSourceLocking)command;
            // The source locking parameters are serialized the same way as the output EQ locking
            // ones, and only the bytes reach the request.
            yield return new SetSourceLockingRequest(context.GetUniqueMessageId(), com.PresetId,
                com.Parameters.GetBytes(com.Parameters));
        }

        private static IEnumerable<OutgoingMessage> HandleInputPlaying(
            ConversionContext context, Command command)
        {
            // The command is never cast or read here, so any Command value works. The request is
            // built from the message id alone.
            yield return new InputPlayingRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleIdentifyDevice(ConversionContext context, Command command)
        {
            var com = (IdentifyDevice)command;
            // Stop is forwarded as given, so this one request both starts and stops device
            // identification, depending on the flag.
            yield return new IdentifyDeviceRequest(context.GetUniqueMessageId(), com.Stop);
        }

        private static IEnumerable<OutgoingMessage> HandleGetDiscoveryInfo(ConversionContext context, Command command)
        {
            // Like the other id-only read handlers below (firmware CRC and info, MAC address,
            // serial, accelerometer, preset area, network parameters, settings and status), this
            // one ignores the command's contents entirely.
            yield return new DiscoveryInfoRequest(context.GetUniqueMessageId());
        }
        private static IEnumerable<OutgoingMessage> HandleGetFirmwareCrc(ConversionContext context, Command command)
        {
            yield return new FirmwareCrcRequest(context.GetUniqueMessageId());
        }
        private static IEnumerable<OutgoingMessage> HandleGetFirmwareInfo(ConversionContext context, Command command)
        {
            yield return new FirmwareInfoRequest(context.GetUniqueMessageId());
        }
        private static IEnumerable<OutgoingMessage> HandleGetFirmwarePart(ConversionContext context, Command command)
        {
            GetFirmwarePart com = (GetFirmwarePart)command;
            // Offset and Length go to the request without any bounds or overflow check. A caller
            // reading firmware piecewise must advance Offset by Length itself between calls.
            yield return new FirmwarePartRequest(context.GetUniqueMessageId(), com.Offset, com.Length);
        }

        private static IEnumerable<OutgoingMessage> HandleGetMacAddress(ConversionContext context, Command command)
        {
            // The type is qualified with the Read namespace because both the Read and Write
            // namespaces are imported and each defines a MacAddressRequest. Without the prefix the
            // name would be ambiguous.
            yield return new Messages.Outgoing.Read.MacAddressRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetSerial(ConversionContext context, Command command)
        {
            yield return new SerialRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetAccelerometerData(ConversionContext context,
            Command command)
        {
            yield return new AccelerometerDataRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetPresetArea(ConversionContext context, Command command)
        {
            yield return new PresetAreaRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetGroupStruct(ConversionContext context, Command command)
        {
            var com = (GetGroupStruct)command;
            // GroupId is the only field read, so each request fetches the structure of a single
            // group.
            yield return new GetGroupStructRequest(context.GetUniqueMessageId(), com.GroupId);
        }

        private static IEnumerable<OutgoingMessage> HandleGetNetworkParametersCrc(ConversionContext context, Command command)
        {
            yield return new NetworkParametersCrcRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetNetworkParametersData(ConversionContext context, Command command)
        {
            yield return new NetworkParametersDataRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetSettings(ConversionContext context, Command command)
        {
            // The explicit Read namespace qualification fixes which SettingsRequest type is used
            // among the imported namespaces.
            yield return new Messages.Outgoing.Read.SettingsRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetStatus(ConversionContext context, Command command)
        {
            yield return new StatusRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetSystemParametersData(ConversionContext context, Command command)
        {
            // The command's contents are ignored and preset one is always requested. Whatever
            // preset a caller has in mind, the data read here comes from PresetNumberEnum.One.
            yield return new Messages.Outgoing.Read.SystemParametersDataRequest(context.GetUniqueMessageId(), PresetNumberEnum.One);
        }

        private static IEnumerable<OutgoingMessage> HandleGetSystemParametersCrc(ConversionContext context, Command command)
        {
            // The CRC is also fixed to PresetNumberEnum.One, so the data and CRC handlers always
            // address the same preset.
            yield return new SystemParametersCrcRequest(context.GetUniqueMessageId(), PresetNumberEnum.One);
        }

        private static IEnumerable<OutgoingMessage> HandleSetARoutingMode(ConversionContext context, Command command)
        {
            var c = (SetARoutingMode)command;
            // The A and B routing modes use separate command and request types. Each one carries
            // only its own RoutingMode value.
            yield return new ARoutingModeRequest(context.GetUniqueMessageId(), c.RoutingMode);
        }

        private static IEnumerable<OutgoingMessage> HandleSetBRoutingMode(ConversionContext context, Command command)
        {
            var c = (SetBRoutingMode)command;
            yield return new BRoutingModeRequest(context.GetUniqueMessageId(), c.RoutingMode);
        }

        private static IEnumerable<OutgoingMessage> HandleSetCopyPresetCommand(ConversionContext context, Command command)
        {
            var c = (SetCopyPresetCommand)command;
            // SourcePreset is passed before DestinationPreset. Exchanging them would copy in the
            // opposite direction and overwrite the preset meant as the source. Nothing here
            // rejects copying a preset onto itself.
            yield return new CopyPresetCommandRequest(context.GetUniqueMessageId(), c.SourcePreset, c.DestinationPreset);
        }

        private static IEnumerable<OutgoingMessage> HandleSetDigitalBackup(ConversionContext context, Command command)
        {
            var c = (SetDigitalBackup)command;
            // The digital backup, gain trim and mode handlers each forward a single field of the
            // same name unchanged.
            yield return new DigitalBackupRequest(context.GetUniqueMessageId(), c.DigitalBackup);
        }

        private static IEnumerable<OutgoingMessage> HandleSetDigitalGainTrim(ConversionContext context, Command command)
        {
            var c = (SetDigitalGainTrim)command;
            yield return new DigitalGainTrimRequest(context.GetUniqueMessageId(), c.DigitalGainTrim);
        }

        private static IEnumerable<OutgoingMessage> HandleSetDigitalMode(ConversionContext context, Command command)
        {
            // SetDigitalMode resolves through the using alias to the Common.DSP4.Commands type.
            var c = (SetDigitalMode)command;
            yield return new DigitalModeRequest(context.GetUniqueMessageId(), c.DigitalMode);
        }

        private static IEnumerable<OutgoingMessage> HandleWriteFirmwareBlock(ConversionContext context, Command command)
        {
            var c = (WriteFirmwareBlock)command;
            // The address offset and block data are forwarded together. No size, alignment or null
            // check on FirmwareBlockData happens here, and any ordering of successive blocks is up
            // to the caller.
            yield return new WriteFirmwareBlockRequest(context.GetUniqueMessageId(), c.MemoryAddressOffset, c.FirmwareBlockData);
        }

        private static IEnumerable<OutgoingMessage> HandleSetInputSelection(ConversionContext context, Command command)
        {
            var c = (SetInputSelection)command;
            // InputSelection is passed through as the only payload besides the message id.
            yield return new InputSelectionRequest(context.GetUniqueMessageId(), c.InputSelection);
        }

        private static IEnumerable<OutgoingMessage> HandleSetMacAddress(ConversionContext context, Command command)
        {
            var c = (SetMacAddress)command;
            // This type is qualified with the Write namespace to separate it from the read request
            // of the same name. The null-forgiving operator on context only silences the
            // compiler's nullable warning; a null context would still throw when the sequence is
            // enumerated.
            yield return new Messages.Outgoing.Write.MacAddressRequest(context!.GetUniqueMessageId(), c.MacAddress);
        }
        private static IEnumerable<OutgoingMessage> HandleSetEnableGroup(ConversionContext context, Command command)
        {
            var c = (SetEnableGroup)command;
            // The group handlers pass the value first and GroupId last. That order must be kept
            // for each group request, since the id always comes after the payload.
            yield return new EnableGroupRequest(context.GetUniqueMessageId(), c.Enable, c.GroupId);
        }
        private static IEnumerable<OutgoingMessage> HandleSetGroupGuid(ConversionContext context, Command command)
        {
            var c = (SetGroupGuid)command;
            // The Guid is forwarded as given together with the target GroupId.
            yield return new GuidGroupRequest(context.GetUniqueMessageId(), c.Guid, c.GroupId);
        }
        private static IEnumerable<OutgoingMessage> HandleSetGroupName(ConversionContext context, Command command)
        {
            var c = (SetGroupName)command;
            // The group name goes through with no length check at this level, just as in the
            // device name handler.
            yield return new NameGroupRequest(context.GetUniqueMessageId(), c.Name, c.GroupId);
        }
        private static IEnumerable<OutgoingMessage> HandleSetGain1Group(ConversionContext context, Command command)
        {
            var c = (SetGain1Group)command;
            // Gain1Value is sent for the given GroupId; no conversion or range check is applied
            // here.
            yield return new Gain1GroupRequest(context.GetUniqueMessageId(), c.Gain1Value, c.GroupId);
        }

        #endregion
    }
}
