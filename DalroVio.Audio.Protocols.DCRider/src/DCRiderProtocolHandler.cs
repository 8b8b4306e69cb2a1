/*
 * Sets up how DC Rider traffic is routed on top of the PBusX easy-protocol base. The constructor
 * first maps each command type to a handler. It then registers incoming-data parsers keyed by the
 * untagged reference id of template requests, then the meter and Dante info multi-message
 * registrations, and last the message handlers for locking-area and network-settings replies.
 * Templates built with a null context exist only to supply those ids or serve as registered
 * defaults. The handler reports support only for HTTP link managers.
 */
using DalroVio.Audio.Protocols.EasyProtocol;
using DalroVio.Audio.Protocols.PBusX;
using System;
using DalroVio.Network.Abstraction;
using DalroVio.Audio.Protocols.DCRider.Helpers;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Audio.Protocols.DCRider.Requests;
using DalroVio.Audio.Protocols.DCRider.Handlers;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Protocols.DCRider.Responses;
using DalroVio.Plugins;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Commands.PBusCommands;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.AES67Area.AES67ReadingsArea;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.AES67Area.AES67ReadingsArea.RoutingRXChannelsSettingsArea;

namespace DalroVio.Audio.Protocols.DCRider
{
    public class DCRiderProtocolHandler : PBusXEasyProtocolHandler
    {
        public override string Name => "DC Rider protocol handler";

        public override int Version => 98;

        /// <summary>
        /// Everything is registered at construction, so an instance is fully routed as soon as it
        /// exists; the plug-in builds its single instance this way in its static constructor.
        /// </summary>
        public DCRiderProtocolHandler() : base(DCRiderProtocolHelper.Instance)
        {
            initializeCommandsRegistry();

            //Register data handlers
            RegisterDataHandler(new ReadNetworkSettingsRequest(null).UntaggedReferenceId, Handlers.IncomingDataHandlers.GetReadNetworkSettingsResponse);
            // As with the network-settings request above, a template is built only to read its
            // reference id. There is one per locking area in the memory map, and all of them parse
            // with GetReadLockingAreaResponse, so a reply for any locking area reaches the same
            // parser and then HandleReadLockingAreaResponse.
            foreach (var lockingArea in DCRiderMemoryMap.GetLockingAreas())
            {
                RegisterDataHandler(new ReadLockingAreaRequest(null, lockingArea: lockingArea).UntaggedReferenceId, Handlers.IncomingDataHandlers.GetReadLockingAreaResponse);
            }

            //Register metering messages
            RegisterMetersMessage<ReadFastMeterResponse>(ReadFastMeterRequest.Default,
                Handlers.IncomingDataHandlers.GetReadFastMeterResponse,
                Handlers.IncomingMessageHandlers.HandleReadFastMeters,
                Handlers.MultiIncomingMessageHandlers.HandleReadFastMeters);
            // Fast meters (the call above) and slow meters each register their Default template
            // with three handlers: a data parser producing the response type, a handler for a
            // single response, and one for a multi-message reply.
            RegisterMetersMessage<ReadSlowMeterResponse>(ReadSlowMeterRequest.Default,
                Handlers.IncomingDataHandlers.GetReadSlowMeterResponse,
                Handlers.IncomingMessageHandlers.HandleReadSlowMeters,
                Handlers.MultiIncomingMessageHandlers.HandleReadSlowMeters);

            // Dante info goes through RegisterDynamicMultiMessage instead of
            // RegisterMetersMessage, with the same three-handler shape. Its Default template holds
            // 5 + 9 per RX channel + 4 parameter collections, so its size follows the memory map.
            RegisterDynamicMultiMessage<ReadDanteInfoResponse>(ReadDanteInfoRequest.Default,
                Handlers.IncomingDataHandlers.GetReadDanteInfoResponse,
                Handlers.IncomingMessageHandlers.HandleReadDanteInfo,
                Handlers.MultiIncomingMessageHandlers.HandleReadDanteInfo);

            // These two replies get only a single-message handler; their parsers were registered
            // by reference id at the top of the constructor.
            RegisterMessageHandler<ReadLockingAreaResponse>(Handlers.IncomingMessageHandlers.HandleReadLockingAreaResponse);
            RegisterMessageHandler<ReadNetworkSettingsResponse>(Handlers.IncomingMessageHandlers.HandleReadNetworkSettingsResponse);
        }

        /// <summary>
        /// Maps each supported command type to its handler. The first group uses DC Rider methods
        /// from CommandHandlers; from SetLockerCode on, every type shares
        /// ProtocolHelper.HandleFakeCommand instead of DC Rider code.
        /// </summary>
        private void initializeCommandsRegistry()
        {
            //Register command handlers
            RegisterCommandHandler<ResetLiveCommand>(CommandHandlers.HandleResetLiveCommand);
            RegisterCommandHandler<RebootCommand>(CommandHandlers.HandleRebootCommand);
            RegisterCommandHandler<ReadFastMetersCommand>(CommandHandlers.HandleReadFastMeterCommand);
            RegisterCommandHandler<ReadSlowMetersCommand>(CommandHandlers.HandleReadSlowMeterCommand);
            RegisterCommandHandler<SetLockConfigCommand>(CommandHandlers.HandleSetLockConfigCommand);
            RegisterCommandHandler<SetEthernetConfigCommand>(CommandHandlers.HandleSetEthernetConfigCommand);
            RegisterCommandHandler<GetDanteInfoCommand>(CommandHandlers.HandleGetDanteInfoCommand);
            RegisterCommandHandler<SetDanteInfoCommand>(CommandHandlers.HandleSetDanteInfoCommand);
            // The one command in the first group routed to the helper's shared handler instead of
            // a CommandHandlers method.
            RegisterCommandHandler<SetDanteTxLabelCommand>(ProtocolHelper.HandleFakeCommand);
            RegisterCommandHandler<PatchDanteChannelCommand>(CommandHandlers.HandlePatchDanteChannelCommand);
            RegisterCommandHandler<GetNetworkStatusCommand>(CommandHandlers.HandleGetNetworkStatusCommand);
            RegisterCommandHandler<SetDanteNetworkConfigCommand>(CommandHandlers.HandleSetDanteNetworkConfigCommand);

            RegisterCommandHandler<SetLockerCode<string>>(ProtocolHelper.HandleFakeCommand); // setlockercode
            RegisterCommandHandler<SetLockerLocked>(ProtocolHelper.HandleFakeCommand); // setlockerlocked
            RegisterCommandHandler<SetLockerUnlocked>(ProtocolHelper.HandleFakeCommand); // setlockerunlocked
            RegisterCommandHandler<GetPresetListCommand>(ProtocolHelper.HandleFakeCommand); // getpresetlist
            RegisterCommandHandler<GetLiveImpedanceCommand>(ProtocolHelper.HandleFakeCommand); // getliveimpedance
            RegisterCommandHandler<ResetLiveImpedanceCommand>(ProtocolHelper.HandleFakeCommand); // resetliveimpedance
            RegisterCommandHandler<PresetPlayCommand>(ProtocolHelper.HandleFakeCommand); // presetplay
            RegisterCommandHandler<PresetLockCommand>(ProtocolHelper.HandleFakeCommand); // presetlock
            RegisterCommandHandler<PresetUnlockCommand>(ProtocolHelper.HandleFakeCommand); // presetUnlock
            RegisterCommandHandler<PresetStoreCommand>(ProtocolHelper.HandleFakeCommand); // presetstore
            RegisterCommandHandler<PresetDeleteCommand>(ProtocolHelper.HandleFakeCommand); // presetdelete
            RegisterCommandHandler<SetWifiConfigCommand>(ProtocolHelper.HandleFakeCommand); // setwificonfig
            RegisterCommandHandler<SetWifiPowerCommand>(ProtocolHelper.HandleFakeCommand); // setwifipower
            RegisterCommandHandler<HeartbeatCommand>(ProtocolHelper.HandleFakeCommand); // heartbeat
            RegisterCommandHandler<SetDeviceConfigCommand>(ProtocolHelper.HandleFakeCommand); // setdeviceconfig
            RegisterCommandHandler<GetSpeakerPresetListCommand>(ProtocolHelper.HandleFakeCommand); // getspeakerpresetlist
            RegisterCommandHandler<DeleteSpeakerPresetCommand>(ProtocolHelper.HandleFakeCommand); // deletespeakerpreset
            RegisterCommandHandler<SetLockSpeakerPresetCommand>(ProtocolHelper.HandleFakeCommand); // setlockspeakerpreset
            RegisterCommandHandler<GetListPlayCommand>(ProtocolHelper.HandleFakeCommand); // getlistplay
            RegisterCommandHandler<RemovePlayCommand>(ProtocolHelper.HandleFakeCommand); // removeplay
            RegisterCommandHandler<ArmPlayCommand>(ProtocolHelper.HandleFakeCommand); // armplay
            RegisterCommandHandler<GetAvailableDanteFirmwareCommand>(ProtocolHelper.HandleFakeCommand); // getavailabledantefirmware
            RegisterCommandHandler<LoadDanteFirmwareCommand>(ProtocolHelper.HandleFakeCommand); // loaddantefirmware
        }

        /// <summary>
        /// `is` also matches subclasses of HttpLinkManager; any other link manager gets false.
        /// </summary>
        public override bool Supports(LinkManager manager)
        {
            return manager is HttpLinkManager;
        }
    }
}
