/*
 * Translates between the QuattroCanaliNonDSP byte protocol and the framework's commands and
 * operations on UDP links. Three static dictionaries are filled once by the static constructor and
 * drive every step. Slice cuts framed, CRC-checked packets out of received bytes. Translate picks
 * a response parser by the frame's ReferenceId. One Convert overload maps a Command's type, or its
 * nearest registered base type, to one outgoing request, and another checks a reply against the
 * request it answers before turning it into operations. Instances hold no state of their own, and
 * every request takes its message id from the ConversionContext built by CreateConversionContext.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Output;
using DalroVio.Audio.Network.Protocols.RCP;
using DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages;
using DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read;
using DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Read;
using DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Commands = DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using ReportAccept = DalroVio.Audio.Common.Operations.ReportAccept;
using ReportReject = DalroVio.Audio.Common.Operations.ReportReject;
using BaseRCPAdvParametersCollection = DalroVio.Audio.Common.BaseRCPAdvParametersCollection;
using FirmwareVersion = DalroVio.Entities.Firmware.FirmwareVersion;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP
{
    /// <summary>
    /// There are no instance fields, so every instance shares the same static registries and
    /// behaves identically.
    /// </summary>
    public class ProtocolHandler : IProtocolHandler
    {
        static readonly FirmwareVersion m_minFwVersionExtendedStatus = new FirmwareVersion(new Version(2, 0, 2, 52), null);
        /// <summary>
        /// Keyed by a Command's runtime type; tryGetCallback also walks up base types when the
        /// exact type has no entry.
        /// </summary>
        static readonly Dictionary<Type, OutgoingHandlerCallback> m_CommandsRegistry;
        /// <summary>
        /// Keyed by the exact runtime type of a parsed response; Convert does no base-type search
        /// here, so a subclass of a registered response would not match.
        /// </summary>
        static readonly Dictionary<Type, IncomingHandlerCallback> m_OperationsRegistry;
        /// <summary>
        /// Keyed by the ReferenceId each request kind carries; Translate looks up an incoming
        /// frame's ReferenceId here, so a reply becomes a specific response class only when its
        /// ReferenceId equals one of these keys.
        /// </summary>
        static readonly Dictionary<String, DataHandlerCallback> m_MessagesRegistry;

        /// <summary>
        /// Nothing to set up per instance; the registries already exist because the static
        /// constructor runs before the first instance is created.
        /// </summary>
        public ProtocolHandler()
        { }

        /// <summary>
        /// Runs once per process before first use of the type; the initializer of the firmware
        /// threshold field runs before this body.
        /// </summary>
        static ProtocolHandler()
        {
            // The dictionaries have to exist before InitializeRegistries fills them; an Add on a
            // null field would throw, and an exception in a static constructor makes every later
            // use of the type throw TypeInitializationException.
            m_OperationsRegistry = new Dictionary<Type, IncomingHandlerCallback>();
            m_CommandsRegistry = new Dictionary<Type, OutgoingHandlerCallback>();
            m_MessagesRegistry = new Dictionary<String, DataHandlerCallback>();
            InitializeRegistries();
        }

        static void InitializeRegistries()
        {
            // None of the three fills reads another registry, so their order is free, but a
            // duplicate key in any Dictionary.Add throws ArgumentException here and breaks the
            // whole type.
            InitializeOperationsRegistry();
            InitializeCommandsRegistry();
            InitializeMessagesRegistry();
        }

        static void InitializeMessagesRegistry()
        {
            // Keys come from request instances built with message id 0; only their ReferenceId is
            // kept, and the instance is discarded.
            m_MessagesRegistry.Add(new DiscoveryInfoRequest(0).ReferenceId, GetDiscoveryInfoResponse);
            m_MessagesRegistry.Add(new GetFirmwareInfoRequest(0).ReferenceId, GetGetFirmwareInfoResponse);
            m_MessagesRegistry.Add(new GetPSUFirmwareInfoRequest(0).ReferenceId, GetPSUFirmwareInfoResponse);
            // Registered once with 2 and once with 4 in the position HandleGetMeters fills from
            // the command's Channels; both map to the same factory, and the two ReferenceIds must
            // differ or the second Add throws.
            m_MessagesRegistry.Add(new Messages.Outgoing.Read.MetersRequest(0, 2).ReferenceId, GetMetersResponse);
            m_MessagesRegistry.Add(new Messages.Outgoing.Read.MetersRequest(0, 4).ReferenceId, GetMetersResponse);

            m_MessagesRegistry.Add(new StatusRequest(0, 2).ReferenceId, GetStatusResponse);
            m_MessagesRegistry.Add(new StatusRequest(0, 4).ReferenceId, GetStatusResponse);
            m_MessagesRegistry.Add(new GetAttenuationRequest(0, 2).ReferenceId, GetGetAttenuationResponse);
            m_MessagesRegistry.Add(new GetAttenuationRequest(0, 4).ReferenceId, GetGetAttenuationResponse);

            m_MessagesRegistry.Add(new GetMuteRequest(0, 2).ReferenceId, GetMuteResponse);
            m_MessagesRegistry.Add(new GetMuteRequest(0, 4).ReferenceId, GetMuteResponse);
            m_MessagesRegistry.Add(new GetMacAddressRequest(0).ReferenceId, GetGetMacAddressResponse);
            m_MessagesRegistry.Add(new GetGenericStatusRequest(0).ReferenceId, GetGetGenericStatusResponse);
            m_MessagesRegistry.Add(new GetMaxOutputVoltageRequest(0, 2).ReferenceId, GetGetMaxOutputVoltageResponse);
            m_MessagesRegistry.Add(new GetMaxOutputVoltageRequest(0, 4).ReferenceId, GetGetMaxOutputVoltageResponse);

            m_MessagesRegistry.Add(new GetNameRequest(0).ReferenceId, GetGetNameResponse);
            m_MessagesRegistry.Add(new GetModelRequest(0).ReferenceId, GetGetModelResponse);
            // Rails requests use 1 and 2 in the position HandleGetRailsValues fills from the
            // command's Modules, unlike the 2 and 4 used for channel requests.
            m_MessagesRegistry.Add(new GetRailsValuesRequest(0, 1).ReferenceId, GetGetRailsValuesResponse);
            m_MessagesRegistry.Add(new GetRailsValuesRequest(0, 2).ReferenceId, GetGetRailsValuesResponse);
            m_MessagesRegistry.Add(new GetOnOffRequest(0).ReferenceId, GetGetOnOffResponse);
            m_MessagesRegistry.Add(new GetCallStatusRequest(0).ReferenceId, GetGetCallStatusResponse);
            m_MessagesRegistry.Add(new GetNetworkSettingsRequest(0).ReferenceId, GetNetworkSettingsResponse);
            m_MessagesRegistry.Add(new GetActiveFaultRequest(0).ReferenceId, GetActiveFaultResponse);
        }

        static void InitializeCommandsRegistry()
        {
            // HandleGetFirmwareInfo and HandleGetPSUFirmwareInfo also exist as response handlers;
            // the OutgoingHandlerCallback delegate type selects the (ConversionContext, Command)
            // overload here.
            m_CommandsRegistry.Add(typeof(GetFirmwareInfoCommand), HandleGetFirmwareInfo);
            m_CommandsRegistry.Add(typeof(GetPSUFirmwareInfoCommand), HandleGetPSUFirmwareInfo);
            m_CommandsRegistry.Add(typeof(GetNameCommand), HandleGetName);
            m_CommandsRegistry.Add(typeof(GetModelCommand), HandleGetModel);
            m_CommandsRegistry.Add(typeof(GetMetersCommand), HandleGetMeters);
            m_CommandsRegistry.Add(typeof(GetChannelStatusCommand), HandleGetStatus);
            m_CommandsRegistry.Add(typeof(GetAttenuationCommand), HandleGetAttenuation);
            m_CommandsRegistry.Add(typeof(Commands.Read.GetMaxOutputVoltageCommand), HandleGetMaxOutputVoltage);
            m_CommandsRegistry.Add(typeof(GetMuteCommand), HandleGetMuteCommand);
            m_CommandsRegistry.Add(typeof(GetMacAddressCommand), HandleGetMacAddressCommand);
            m_CommandsRegistry.Add(typeof(Commands.Read.GetGenericStatusCommand), HandleGetGenericStatus);
            m_CommandsRegistry.Add(typeof(GetRailsValuesCommand), HandleGetRailsValues);
            m_CommandsRegistry.Add(typeof(DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read.GetOnOffCommand), HandleGetOnOffCommand);
            m_CommandsRegistry.Add(typeof(Commands.Read.GetNetworkSettingsCommand), HandleGetNetworkSettingsCommand);
            m_CommandsRegistry.Add(typeof(GetActiveFaultCommand), HandleGetActiveFaultCommand);

            m_CommandsRegistry.Add(typeof(SetNameCommand), HandleSetName);
            m_CommandsRegistry.Add(typeof(SetChannelAttenuationCommand), HandleSetChannelAttenuation);
            m_CommandsRegistry.Add(typeof(Commands.Write.SetMaxOutputVoltageCommand), HandleSetMaxOutputVoltage);
            m_CommandsRegistry.Add(typeof(SetMuteCommand), HandleSetMuteCommand);
            m_CommandsRegistry.Add(typeof(Commands.Write.SetOnOffCommand), HandleSetOnOffCommand);
            m_CommandsRegistry.Add(typeof(Commands.Write.SetNetworkSettingsCommand), HandleSetNetworkSettingsCommand);
            m_CommandsRegistry.Add(typeof(SetMacAddressCommand), HandleSetMacAddressCommand);
            m_CommandsRegistry.Add(typeof(SetSerialNumberCommand), HandleSetSerialNumberCommand);
            m_CommandsRegistry.Add(typeof(SetModelCommand), HandleSetModelCommand);
            m_CommandsRegistry.Add(typeof(SetLedsCommand), HandleSetLedsCommand);

            // Each firmware update step maps to its own request, and this class keeps no progress
            // between them, so the caller sequences initialize, block writes and the final update.
            m_CommandsRegistry.Add(typeof(InitializeFirmwareUpdateCommand), HandleInitializeFirmwareUpdate);
            m_CommandsRegistry.Add(typeof(WriteFirmwareBlockCommand), HandleWriteFirmwareBlock);
            m_CommandsRegistry.Add(typeof(FirmwareUpdateCommand), HandleFirmwareUpdate);

            m_CommandsRegistry.Add(typeof(Commands.Write.StoreRCParametersCommand), HandleStoreRcParameters);
            m_CommandsRegistry.Add(typeof(Commands.Write.StoreOperatingParametersCommand), HandleStoreOperatingParameters);
            m_CommandsRegistry.Add(typeof(Commands.Write.BlinkCommand), HandleBlink);
            m_CommandsRegistry.Add(typeof(DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read.GetCallStatusCommand), HandleGetCallStatus);
            m_CommandsRegistry.Add(typeof(Commands.Write.StoreNetworkSettingsCommand), HandleStoreNetworkSettingsCommand);
            m_CommandsRegistry.Add(typeof(Commands.Write.RebootCommand), HandleReboot);
        }

        static void InitializeOperationsRegistry()
        {
            // Only types listed here get specific operations; any other reply type ends in the
            // 'Response not supported' reject in Convert, unless all its collections carry the IDs
            // accepted there.
            m_OperationsRegistry.Add(typeof(DiscoveryInfoResponse), HandleUpdateDiscoveryInfo);
            // Same method name as the command handler registered above; here the
            // IncomingHandlerCallback signature picks the response overload.
            m_OperationsRegistry.Add(typeof(GetFirmwareInfoResponse), HandleGetFirmwareInfo);
            m_OperationsRegistry.Add(typeof(GetPSUFirmwareInfoResponse), HandleGetPSUFirmwareInfo);
            m_OperationsRegistry.Add(typeof(GetNameResponse), HandleGetNameResponse);
            m_OperationsRegistry.Add(typeof(GetModelResponse), HandleGetModelResponse);
            m_OperationsRegistry.Add(typeof(MetersResponse), HandleUpdateMeters);
            m_OperationsRegistry.Add(typeof(GetRailsValuesResponse), HandleGetRailsValuesResponse);

            m_OperationsRegistry.Add(typeof(GetChannelStatusResponse), HandleUpdateStatus);
            m_OperationsRegistry.Add(typeof(GetAttenuationResponse), HandleGetAttenuationResponse);
            m_OperationsRegistry.Add(typeof(GetMaxOutputVoltageResponse), HandleGetMaxOutputVoltageResponse);
            m_OperationsRegistry.Add(typeof(Audio.Protocols.QuattroCanaliNonDSP.Messages.Incoming.Read.MuteResponse), HandleGetMuteResponse);
            m_OperationsRegistry.Add(typeof(GetMacAddressResponse), HandleGetMacAddressResponse);
            m_OperationsRegistry.Add(typeof(GetGenericStatusResponse), HandleUpdateGenericStatus);
            m_OperationsRegistry.Add(typeof(GetOnOffResponse), HandleGetOnOffResponse);
            m_OperationsRegistry.Add(typeof(GetCallStatusResponse), HandleGetCallStatusResponse);
            m_OperationsRegistry.Add(typeof(GetNetworkSettingsResponse), HandleGetNetworkSettingsResponse);
            m_OperationsRegistry.Add(typeof(GetActiveFaultResponse), HandleGetActiveFaultResponse);
        }

        #region Private Packet Creation Methods

        /// <summary>
        /// Receives the whole buffer and the frame's offset and count as Slice produced them, start
        /// and end bytes included, and returns the typed response built over those bytes.
        /// </summary>
        delegate IncomingMessage DataHandlerCallback(byte[] buffer, int offset, int count);

        /// <summary>
        /// Each factory in this region only wraps a response constructor to fit
        /// DataHandlerCallback; the parsing itself happens inside the response classes.
        /// </summary>
        private static IncomingMessage GetDiscoveryInfoResponse(byte[] buffer, int offset, int count)
        {
            return new DiscoveryInfoResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetFirmwareInfoResponse(byte[] buffer, int offset, int count)
        {
            return new GetFirmwareInfoResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPSUFirmwareInfoResponse(byte[] buffer, int offset, int count)
        {
            return new GetPSUFirmwareInfoResponse(buffer, offset, count);
        }

        private static IncomingMessage GetMetersResponse(byte[] buffer, int offset, int count)
        {
            return new MetersResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetRailsValuesResponse(byte[] buffer, int offset, int count)
        {
            return new GetRailsValuesResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetOnOffResponse(byte[] buffer, int offset, int count)
        {
            return new GetOnOffResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetCallStatusResponse(byte[] buffer, int offset, int count)
        {
            return new GetCallStatusResponse(buffer, offset, count);
        }

        private static IncomingMessage GetMuteResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.MuteResponse(buffer, offset, count);
        }

        private static IncomingMessage GetStatusResponse(byte[] buffer, int offset, int count)
        {
            return new GetChannelStatusResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetAttenuationResponse(byte[] buffer, int offset, int count)
        {
            return new GetAttenuationResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetMaxOutputVoltageResponse(byte[] buffer, int offset, int count)
        {
            return new GetMaxOutputVoltageResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetNameResponse(byte[] buffer, int offset, int count)
        {
            return new GetNameResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetModelResponse(byte[] buffer, int offset, int count)
        {
            return new GetModelResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetMacAddressResponse(byte[] buffer, int offset, int count)
        {
            return new GetMacAddressResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetGenericStatusResponse(byte[] buffer, int offset, int count)
        {
            return new GetGenericStatusResponse(buffer, offset, count);
        }
        
        private static IncomingMessage GetNetworkSettingsResponse(byte[] buffer, int offset, int count)
        {
            return new GetNetworkSettingsResponse(buffer, offset, count);
        }

        private static IncomingMessage GetActiveFaultResponse(byte[] buffer, int offset, int count)
        {
            return new GetActiveFaultResponse(buffer, offset, count);
        }
        #endregion

        #region Private Operation Handler Methods

        /// <summary>
        /// Each handler below casts incomingMessage to the type it was registered under, which
        /// matches because Convert looks handlers up by the exact runtime type; none of them reads
        /// the entity or the sent message.
        /// </summary>
        private delegate IEnumerable<Operation> IncomingHandlerCallback(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage);

        /// <summary>
        /// Being an iterator, the cast and the operation are created only when the caller
        /// enumerates the result.
        /// </summary>
        private static IEnumerable<Operation> HandleUpdateDiscoveryInfo(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            DiscoveryInfoResponse response = (DiscoveryInfoResponse)incomingMessage;
            // One discovery reply carries address, MAC, serial number and firmware string, so a
            // single operation carries all four.
            yield return new UpdateDiscoveryInfoOperation(response.IPAddress, response.MACAddress, response.SerialNumber, response.FirmwareVersionString);
        }

        private static IEnumerable<Operation> HandleGetFirmwareInfo(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetFirmwareInfoResponse response = (GetFirmwareInfoResponse)incomingMessage;
            yield return new GetFirmwareInfoOperation(response.FirmwareInfo);
        }

        private static IEnumerable<Operation> HandleGetPSUFirmwareInfo(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetPSUFirmwareInfoResponse response = (GetPSUFirmwareInfoResponse)incomingMessage;
            yield return new GetPSUFirmwareInfoOperation(response.FirmwareInfo);
        }

        private static IEnumerable<Operation> HandleGetNameResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetNameResponse response = (GetNameResponse)incomingMessage;
            yield return new GetNameOperation(response.Name);
        }

        private static IEnumerable<Operation> HandleGetModelResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetModelResponse response = (GetModelResponse)incomingMessage;
            yield return new GetModelOperation(response.Model);
        }

        private static IEnumerable<Operation> HandleGetAttenuationResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetAttenuationResponse response = (GetAttenuationResponse)incomingMessage;
            // Unlike the name and model handlers, which pass one property, this and several
            // handlers below pass the whole response object on to the operation.
            yield return new GetAttenuationOperation(response);
        }

        private static IEnumerable<Operation> HandleGetMaxOutputVoltageResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetMaxOutputVoltageResponse response = (GetMaxOutputVoltageResponse)incomingMessage;
            yield return new GetMaxOutputVoltageOperation(response);
        }

        private static IEnumerable<Operation> HandleGetMuteResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            Messages.Incoming.Read.MuteResponse response = (Messages.Incoming.Read.MuteResponse)incomingMessage;
            yield return new UpdateMuteOperation(response);
        }

        private static IEnumerable<Operation> HandleGetMacAddressResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetMacAddressResponse response = (GetMacAddressResponse)incomingMessage;
            yield return new UpdateMacAddressOperation(response.MacAddress);
        }

        private static IEnumerable<Operation> HandleUpdateMeters(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            MetersResponse response = (MetersResponse)incomingMessage;
            yield return new UpdateMetersOperation(response);
        }

        private static IEnumerable<Operation> HandleGetRailsValuesResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetRailsValuesResponse response = (GetRailsValuesResponse)incomingMessage;
            yield return new UpdateRailsOperation(response);
        }

        private static IEnumerable<Operation> HandleUpdateStatus(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var response = (GetChannelStatusResponse)incomingMessage;
            yield return new UpdateChannelStatusOperation(response);
        }

        private static IEnumerable<Operation> HandleUpdateGenericStatus(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var response = (GetGenericStatusResponse)incomingMessage;
            yield return new UpdateGenericStatusOperation(response);
        }

        private static IEnumerable<Operation> HandleGetOnOffResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var response = (GetOnOffResponse)incomingMessage;
            yield return new GetOnOffOperation(response.OnOff);
        }

        private static IEnumerable<Operation> HandleGetCallStatusResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            var response = (GetCallStatusResponse)incomingMessage;
            yield return new GetCallStatusOperation(response.Status);
        }

        private static IEnumerable<Operation> HandleGetNetworkSettingsResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetNetworkSettingsResponse response = (GetNetworkSettingsResponse)incomingMessage;
            yield return new GetNetworkSettingsOperation(response);
        }

        private static IEnumerable<Operation> HandleGetActiveFaultResponse(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            GetActiveFaultResponse response = (GetActiveFaultResponse)incomingMessage;
            yield return new GetActiveFaultOperation(response.Fault);
        }
        #endregion

        #region Private Command Handler Methods

        /// <summary>
        /// Each command handler yields exactly one request and calls context.GetUniqueMessageId
        /// only when enumerated, so enumerating the same result twice calls it again. Casts and
        /// argument parsing also run at enumeration, so their exceptions surface there rather than
        /// when Convert returns.
        /// </summary>
        delegate IEnumerable<OutgoingMessage> OutgoingHandlerCallback(ConversionContext context, Command command);

        private static IEnumerable<OutgoingMessage> HandleGetFirmwareInfo(ConversionContext context, Command command)
        {
            yield return new GetFirmwareInfoRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetPSUFirmwareInfo(ConversionContext context, Command command)
        {
            yield return new GetPSUFirmwareInfoRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleInitializeFirmwareUpdate(ConversionContext context, Command command)
        {
            yield return new InitializeFirmwareUpdateRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleWriteFirmwareBlock(ConversionContext context, Command command)
        {
            WriteFirmwareBlockCommand writeFirmwareBlockCommand = (WriteFirmwareBlockCommand)command;
            // Memory offset and block data are forwarded unchanged; nothing here splits, sizes or
            // checks the block.
            yield return new WriteFirmwareBlockRequest(context.GetUniqueMessageId(), writeFirmwareBlockCommand.MemoryAddressOffset, writeFirmwareBlockCommand.FirmwareBlockData);
        }

        private static IEnumerable<OutgoingMessage> HandleFirmwareUpdate(ConversionContext context, Command command)
        {
            FirmwareUpdateCommand firmwareUpdateCommand = (FirmwareUpdateCommand)command;
            // CRC16 and firmware length are taken from the command as they are; nothing is
            // computed or checked here.
            yield return new FirmwareUpdateRequest(context.GetUniqueMessageId(), firmwareUpdateCommand.Crc16, firmwareUpdateCommand.FwLength);
        }

        private static IEnumerable<OutgoingMessage> HandleSetName(ConversionContext context, Command command)
        {
            SetNameCommand setNameCommand = (SetNameCommand)command;
            yield return new SetNameRequest(context.GetUniqueMessageId(), setNameCommand.Name);
        }

        private static IEnumerable<OutgoingMessage> HandleSetMacAddressCommand(ConversionContext context, Command command)
        {
            SetMacAddressCommand setMacAddressCommand = (SetMacAddressCommand)command;
            // The MAC text is parsed with PhysicalAddress.Parse and sent as its raw address bytes;
            // text that Parse rejects throws FormatException during enumeration.
            yield return new SetMacAddressRequest(context.GetUniqueMessageId(), PhysicalAddress.Parse(setMacAddressCommand.Value).GetAddressBytes());
        }

        private static IEnumerable<OutgoingMessage> HandleSetSerialNumberCommand(ConversionContext context, Command command)
        {
            SetSerialNumberCommand setSerialCommand = (SetSerialNumberCommand)command;
            yield return new SetSerialRequest(context.GetUniqueMessageId(), setSerialCommand.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleSetModelCommand(ConversionContext context, Command command)
        {
            SetModelCommand setModelCommand = (SetModelCommand)command;
            yield return new SetModelRequest(context.GetUniqueMessageId(), setModelCommand.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleSetLedsCommand(ConversionContext context, Command command)
        {
            var setLedsCommand = (SetLedsCommand)command;
            yield return new SetLedsRequest(context.GetUniqueMessageId(), setLedsCommand.Value);
        }

        private static IEnumerable<OutgoingMessage> HandleGetName(ConversionContext context, Command command)
        {
            yield return new GetNameRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetModel(ConversionContext context, Command command)
        {
            yield return new GetModelRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetMuteCommand(ConversionContext context, Command command)
        {
            GetMuteCommand getMuteCommand = (GetMuteCommand)command;
            // Only replies whose ReferenceId matches a key registered from GetMuteRequest with 2
            // or 4 are parsed as MuteResponse; any other reply stays a BaseIncomingMessage in
            // Translate.
            yield return new GetMuteRequest(context.GetUniqueMessageId(),
                getMuteCommand.Channels
                );
        }

        private static IEnumerable<OutgoingMessage> HandleGetMeters(ConversionContext context, Command command)
        {
            GetMetersCommand getMetersCommand = (GetMetersCommand)command;
            yield return new Messages.Outgoing.Read.MetersRequest(context.GetUniqueMessageId(),
                getMetersCommand.Channels
                );
        }

        private static IEnumerable<OutgoingMessage> HandleGetRailsValues(ConversionContext context, Command command)
        {
            GetRailsValuesCommand getRailsValuesCommand = (GetRailsValuesCommand)command;
            yield return new GetRailsValuesRequest(context.GetUniqueMessageId(),
                getRailsValuesCommand.Modules
                );
        }

        private static IEnumerable<OutgoingMessage> HandleGetStatus(ConversionContext context, Command command)
        {
            GetChannelStatusCommand getStatusCommand = (GetChannelStatusCommand)command;
            yield return new StatusRequest(context.GetUniqueMessageId(), getStatusCommand.Channels);
        }

        private static IEnumerable<OutgoingMessage> HandleGetGenericStatus(ConversionContext context, Command command)
        {
            bool extendedStatus = FirmwareVersion.TryParse(context.RemoteEntity.FirmwareVersionString, out var fwVersion) && fwVersion >= m_minFwVersionExtendedStatus;
            yield return new GetGenericStatusRequest(context.GetUniqueMessageId(), extendedStatus);
        }

        private static IEnumerable<OutgoingMessage> HandleGetAttenuation(ConversionContext context, Command command)
        {
            GetAttenuationCommand getAttenuationCommand = (GetAttenuationCommand)command;
            yield return new GetAttenuationRequest(context.GetUniqueMessageId(),
                getAttenuationCommand.Channels
                );
        }

        private static IEnumerable<OutgoingMessage> HandleGetMaxOutputVoltage(ConversionContext context, Command command)
        {
            Commands.Read.GetMaxOutputVoltageCommand getMaxOutputVoltageCommand = (Commands.Read.GetMaxOutputVoltageCommand)command;
            yield return new GetMaxOutputVoltageRequest(context.GetUniqueMessageId(),
                getMaxOutputVoltageCommand.Channels
                );
        }

        private static IEnumerable<OutgoingMessage> HandleSetChannelAttenuation(ConversionContext context, Command command)
        {
            SetChannelAttenuationCommand setChannelAttenuationCommand = (SetChannelAttenuationCommand)command;
            // The value comes before the channel, the same argument order as the
            // SetMaxOutputVoltage and SetMute requests below.
            yield return new Messages.Outgoing.Write.SetChannelAttenuationRequest(context.GetUniqueMessageId(),
                setChannelAttenuationCommand.Attenuation,
                setChannelAttenuationCommand.Channel
                );
        }

        private static IEnumerable<OutgoingMessage> HandleSetMaxOutputVoltage(ConversionContext context, Command command)
        {
            Commands.Write.SetMaxOutputVoltageCommand setMaxOutputVoltageCommand = (Commands.Write.SetMaxOutputVoltageCommand)command;
            yield return new Messages.Outgoing.Write.SetMaxOutputVoltageRequest(context.GetUniqueMessageId(),
                setMaxOutputVoltageCommand.MaxOutputVoltage,
                setMaxOutputVoltageCommand.Channel
                );
        }

        private static IEnumerable<OutgoingMessage> HandleSetMuteCommand(ConversionContext context, Command command)
        {
            SetMuteCommand setMuteCommand = (SetMuteCommand)command;
            yield return new SetMuteRequest(context.GetUniqueMessageId(),
                setMuteCommand.Mute,
                setMuteCommand.Channel
                );
        }

        private static IEnumerable<OutgoingMessage> HandleGetMacAddressCommand(ConversionContext context, Command command)
        {
            yield return new GetMacAddressRequest(context.GetUniqueMessageId());
        }

        /// <summary>
        /// Store, reboot, blink and call status requests carry nothing but the message id, so the
        /// command object is not read.
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleStoreOperatingParameters(ConversionContext context, Command command)
        {
            yield return new StoreOperatingParametersRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleReboot(ConversionContext context, Command command)
        {
            yield return new RebootRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleStoreRcParameters(ConversionContext context, Command command)
        {
            yield return new StoreRCParametersRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleBlink(ConversionContext context, Command command)
        {
            yield return new BlinkRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetCallStatus(ConversionContext context, Command command)
        {
            yield return new GetCallStatusRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleSetOnOffCommand(ConversionContext context, Command command)
        {
            var setOnOffCommand = (Commands.Write.SetOnOffCommand)command;
            yield return new SetOnOffRequest(context.GetUniqueMessageId(), setOnOffCommand.OnOff);
        }

        private static IEnumerable<OutgoingMessage> HandleGetOnOffCommand(ConversionContext context, Command command)
        {
            yield return new GetOnOffRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleSetNetworkSettingsCommand(ConversionContext context, Command command)
        {
            DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write.SetNetworkSettingsCommand setNetworkSettingsCommand = (DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write.SetNetworkSettingsCommand)command;
            // Unlike the other setters, the whole command object is handed to the request instead
            // of single fields.
            yield return new SetNetworkSettingsRequest(context.GetUniqueMessageId(), setNetworkSettingsCommand);
        }

        private static IEnumerable<OutgoingMessage> HandleGetNetworkSettingsCommand(ConversionContext context, Command command)
        {
            yield return new GetNetworkSettingsRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleGetActiveFaultCommand(ConversionContext context, Command command)
        {
            yield return new GetActiveFaultRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> HandleStoreNetworkSettingsCommand(ConversionContext context, Command command)
        {
            yield return new StoreNetworkSettingsRequest(context.GetUniqueMessageId());
        }

        #endregion

        #region Call Handler Methods

        /// <summary>
        /// Tries the exact type first, then recurses through BaseType until it finds a registered
        /// ancestor or the chain ends. For example, a type deriving from SetNameCommand with no
        /// entry of its own resolves to HandleSetName. Interfaces are never searched.
        /// </summary>
        private static bool tryGetCallback(Type type, out OutgoingHandlerCallback callback)
        {
            callback = null;
            // Ends the recursion after System.Object, whose BaseType is null; a null key would
            // also make TryGetValue throw ArgumentNullException.
            if (type == null) return false;

            // || short-circuits, so base types are searched only after a miss, and a hit's
            // callback is returned as found.
            return m_CommandsRegistry.TryGetValue(type, out callback) || tryGetCallback(type.BaseType, out callback);
        }
        #endregion

        #region IProtocolHandler interface implementation

        public int Version => 0;
        public string Name => "QuattroCanaliNonDSP Protocol";

        /// <summary>
        /// Byte value 2 opens a frame and 3 closes it. Each closed frame must be at least 12 bytes,
        /// pass the series check on its first bytes and match its CRC to be returned.
        /// </summary>
        public HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
        {
            // Under 12 bytes returns null rather than an empty array; 12 is also the smallest
            // accepted frame size, start and end bytes included.
            if (count < 12) return null;

            var parts = new List<HandleableEntry>();

            var last = offset + count;
            // -1 means no start byte has been seen since the last end byte.
            var start = -1;

            for (int i = offset; i < last; ++i)
            {
                // A later start byte replaces an earlier one, so only the last 2 before a 3 opens
                // the frame. A 3 with no open start is ignored, and a frame still open when the
                // buffer ends produces nothing from this call.
                if (buffer[i] == 2) start = i;
                else if (buffer[i] == 3)
                {
                    var end = i;
                    if (start != -1)
                    {
                        // Counts both delimiters; for example, a start at 10 and an end at 25
                        // gives 16, of which 14 bytes lie between them.
                        int size = end - start + 1;

                        // The five bytes after the start byte are read before unescaping. Math.Min
                        // keeps the copy inside the frame when it is short and leaves the
                        // remaining bytes zero.
                        byte[] leadingBytes = new byte[5];
                        for (var j = 0; j < Math.Min(5, size - 1); ++j)
                            leadingBytes[j] = buffer[start + 1 + j];

                        // Both tests must pass; a frame that is too short or fails the series
                        // check is skipped without error and without an entry.
                        if (size >= 12 && DalroVio.Audio.Network.Protocols.RCP.Utilities.IsQuattroCanaliNonDSPSeriesData(leadingBytes, 0, 5))
                        {
                            // Only the bytes between the delimiters are unescaped, which is size -
                            // 2, or 14 in the example above.
                            var unescaped = Utilities.GetUnescapedBuffer(buffer, start + 1, size - 2);

                            // The final two unescaped bytes hold the checksum, so the CRC runs
                            // over everything before them.
                            var refCrc = CRC16.Compute(0, unescaped, 0, unescaped.Length - 2);
                            // BitConverter reads the stored checksum in host byte order, which
                            // puts the least significant byte first on little-endian machines.
                            var actualCrc = BitConverter.ToUInt16(unescaped, unescaped.Length - 2);

                            // Entries point into the original escaped buffer, from the start byte
                            // through the end byte; a checksum mismatch drops the frame silently.
                            if (refCrc == actualCrc)
                                parts.Add(new HandleableEntry(this, buffer, start, size));
                        }
                        // Reset after every end byte, accepted or not, so the next frame needs its
                        // own start byte.
                        start = -1;
                    }
                }
            }

            // Empty when the buffer held at least 12 bytes but no frame passed every check.
            return parts.ToArray();
        }
        /// <summary>
        /// Builds a new context for the entity on each call; command handlers read the entity and
        /// draw message ids from it.
        /// </summary>
        public DalroVio.Network.ConversionContext CreateConversionContext(RemoteEntity entity)
        {
            return new ConversionContext(entity);
        }

        public IEnumerable<DalroVio.Network.Messages.OutgoingMessage> Convert(DalroVio.Network.ConversionContext context, Command command)
        {
            // A command type with no handler on itself or on any base type gives null rather than
            // an empty sequence, so callers have to check for null.
            if (!tryGetCallback(command.GetType(), out var callback))
                return null;
            // The handler's iterator is not run here; the request and its message id are created
            // only when the caller enumerates.
            return callback((ConversionContext)context, command);
        }

        /// <summary>
        /// Lazy like the handlers, so nothing runs until enumeration, including the trace log. A
        /// reply that is not a BaseIncomingMessage yields an empty sequence.
        /// </summary>
        public IEnumerable<Operation> Convert(DalroVio.Network.ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            // When the sent message is null or of another type, the collection checks are skipped
            // and only the reply itself is examined.
            BaseOutgoingMessage sentMessage = outgoingMessage as BaseOutgoingMessage;
            if(incomingMessage is BaseIncomingMessage receivedMessage)
            {
                if(sentMessage != null)
                {
                    // Collections are paired by index, so the counts must match first; a count
                    // mismatch rejects without writing a trace entry.
                    if (sentMessage.Collections.Count != receivedMessage.Collections.Count)
                    {
                        yield return new ReportReject("Mismatching collections count");
                        yield break;
                    }
                    else
                    {
                        for (int i = 0; i < sentMessage.Collections.Count; i++)
                        {
                            BaseRCPAdvParametersCollection vSent = sentMessage.Collections[i];
                            BaseRCPAdvParametersCollection vReceived = receivedMessage.Collections[i];
                            // The first differing pair decides the result, with ID checked before
                            // Address and Address before Size. For example, equal IDs with
                            // different addresses give 'Invalid Address' even when the sizes also
                            // differ.
                            if (vSent.ID != vReceived.ID || vSent.Address != vReceived.Address || vSent.Size != vReceived.Size)
                            {
                                string msg = vSent.ID != vReceived.ID ? "Invalid ID" :
                                    vSent.Address != vReceived.Address ? "Invalid Address" : "Invalid size";
                                LogManager.WriteTrace($"QuattroCanaliNonDSP ProtocolHandler: invalid reply -> {msg}");
                                
                                yield return new ReportReject(msg);
                                yield break;
                            }
                        }
                    }
                }

                // Checked before the registry, so a reply whose collections all have ID 69 or 87
                // is accepted even if its type has a handler. All returns true on an empty list,
                // so a reply with no collections is accepted too.
                if (receivedMessage.Collections.All(x => x.ID == 69 || x.ID == 87))
                    yield return new ReportAccept();
                else if (m_OperationsRegistry.ContainsKey(incomingMessage.GetType()))
                {
                    List<Operation> response = new List<Operation>();
                    // The handler's output is collected into a list first, so it runs to
                    // completion before the first operation is yielded.
                    response.AddRange(m_OperationsRegistry[incomingMessage.GetType()].Invoke(context.RemoteEntity, outgoingMessage, incomingMessage));

                    foreach (Operation operation in response)
                        yield return operation;
                }
                else yield return new ReportReject("Response not supported");
            }
        }

        /// <summary>
        /// A null array yields nothing; otherwise each pair is converted in order with the same
        /// context, and the results are flattened lazily into one sequence.
        /// </summary>
        public IEnumerable<Operation> Convert(DalroVio.Network.ConversionContext context, params ConversionEntry[] entries)
        {
            if (entries != null)
                foreach (Operation operation in entries.SelectMany(entry => Convert(context, entry.OutgoingMessage, entry.IncomingMessage)))
                    yield return operation;
        }

        /// <summary>
        /// Reads the frame first as a BaseIncomingMessage to get its ReferenceId, then builds the
        /// registered type over the same bytes. An unknown id returns the base message, which
        /// Convert can still accept by collection ID or reject as unsupported.
        /// </summary>
        public IncomingMessage Translate(Link link, HandleableEntry entry)
        {
            byte[] dataBuffer = entry.Data;
            int offset = entry.Offset;
            int count = entry.Count;
            BaseIncomingMessage baseMessage = new BaseIncomingMessage(dataBuffer, offset, count);
            if (m_MessagesRegistry.TryGetValue(baseMessage.ReferenceId, out var responseCreator))
                return responseCreator(dataBuffer, offset, count);
            return baseMessage;
        }

        /// <summary>
        /// Only UDP link managers are accepted, and the HTTP and any-interface UDP managers are
        /// refused even when they pass the first test.
        /// </summary>
        public bool Supports(LinkManager manager)
        {
            return manager is UdpLinkManager &&
                   !(manager is HttpLinkManager) &&
                   !(manager is AnyInterfaceUdpLinkManager);
        }

        /// <summary>
        /// One DiscoveryInfoRequest whose id comes from a Random seeded with the current
        /// millisecond component, a value from 0 to 999.
        /// </summary>
        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager linkManager)
        {
            Random r = new Random(DateTime.Now.Millisecond);
            return new OutgoingMessage[] { new DiscoveryInfoRequest(r.Next()) };
        }
        /// <summary>
        /// Returns null for a manager that Supports refuses; otherwise returns a discovery request
        /// with a fixed message id rather than a random one.
        /// </summary>
        public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
        {
            if (!Supports(manager))
                return null;
            return new DiscoveryInfoRequest(2);
        }
        /// <summary>
        /// Unlike GetDiscoveryMessage, this does not consult Supports, and it uses a random id the
        /// same way GetDiscoveryMessages does.
        /// </summary>
        public OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager)
        {
            Random r = new Random(DateTime.Now.Millisecond);
            return new DiscoveryInfoRequest(r.Next());
        }

        public Delegate AddCustomHandler(Enum registryIdentifier, object o, Delegate commandHandlerCallback)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
