/*
 * Implements a protocol handler for a framed, CRC-checked UDP protocol whose packets carry an
 * "MZO" header and version byte 1. Outbound, Convert(context, command) picks a callback from a
 * static registry keyed by command type, walking up base types, and that callback turns the
 * command into outgoing messages. Inbound, Slice finds framed packets in a raw buffer. Translate
 * then parses each packet into a typed response, chosen by its untagged reference id or its
 * collection IDs. The Convert overloads check that response against its request and map it to
 * operations through a registry keyed by response type. All four registries are static, filled
 * once by the static constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Commands;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Commands.Raw;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Commands.PBusCommands;
using DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Network.Protocols;
using DalroVio.Audio.Protocols.Mezzo.Handlers;
using static DalroVio.Audio.Protocols.Mezzo.Handlers.CommandHandlers;
using DalroVio.Audio.Protocols.Mezzo.Helpers;
using DalroVio.Audio.Protocols.Mezzo.Requests;
using DalroVio.Audio.Protocols.Mezzo.Responses;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using BaseOutgoingMessage = DalroVio.Audio.Protocols.Mezzo.Requests.BaseOutgoingMessage;
using BaseIncomingMessage = DalroVio.Audio.Protocols.Mezzo.Responses.BaseIncomingMessage;

namespace DalroVio.Audio.Protocols.Mezzo
{
    /// <summary>
    /// Instances hold no state of their own, so every instance shares the static registries and
    /// behaves the same whichever one the caller holds.
    /// </summary>
    public class MezzoProtocolHanlder : IProtocolHandler 
    {
        #region Fields
        /// <summary>
        /// Maps a command's runtime type to the callback that builds its outgoing messages;
        /// tryGetCallback also consults it with each base type of the command.
        /// </summary>
        private static readonly Dictionary<Type, CommandHandlerCallback> m_commandsRegistry;
        /// <summary>
        /// Maps a response's untagged reference id to a parser that builds a typed incoming message
        /// from raw bytes; Translate consults it before falling back on collection IDs.
        /// </summary>
        private static readonly Dictionary<string, MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.IncomingDataHandlerCallback> m_messagesRegistry;
        /// <summary>
        /// Maps the "_"-joined untagged reference ids of a batch of requests to a handler that
        /// turns the whole batch into operations at once.
        /// </summary>
        private static readonly Dictionary<string, MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.MultiIncomingMessageHandlerCallback> m_multiMessagesRegistry;
        /// <summary>
        /// Maps the runtime type of a translated incoming message to the callback that turns it
        /// into operations; a type missing here leads to a "Response not supported" reject.
        /// </summary>
        private static readonly Dictionary<Type, MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.IncomingMessageHandlerCallback> m_operationsRegistry;
        #endregion

        #region IProtocolHandler implementation 
        
        public string Name 
        { 
            get 
            {
                return "Mezzo protocol handler";
            }
        }


        public int Version 
        { 
            get 
            {
                return 1;
            }
        }

        

        /// <summary>
        /// Custom handlers can't be added, because every registry is fixed by the static
        /// constructor.
        /// </summary>
        public Delegate AddCustomHandler(Enum registryIdentifier, object o, Delegate commandHandlerCallback)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null, not an empty sequence, when neither the command's type nor any of its base
        /// types has a registered callback, so callers must check for null.
        /// </summary>
        public IEnumerable<OutgoingMessage> Convert (ConversionContext context, Command command)
        {
            CommandHandlerCallback ch;			
            bool retrieved = tryGetCallback(command.GetType(), out ch);
            return retrieved ? ch(context, command) : null;
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated. A message that
        /// isn't a BaseIncomingMessage yields no operations at all, not a reject.
        /// </summary>
        public IEnumerable<Operation> Convert (ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            BaseIncomingMessage incoming = incomingMessage as BaseIncomingMessage;
            if (incoming != null)
            {
                if (!incoming.IsValid)
                {
                    yield return new ReportReject("Invalid response");
                    yield break;
                }
                // A request that isn't a BaseOutgoingMessage, or is null, skips the
                // collection-by-collection check below.
                BaseOutgoingMessage outgoing = outgoingMessage as BaseOutgoingMessage;
                string error;
                if(outgoing != null && !IsValidResponse(outgoing, incoming, out error))
                {
                    yield return new ReportReject(error);
                    yield break;
                }
                // Replies whose collections all have ID 69 or 87 carry nothing to map and are
                // simply accepted. Enumerable.All is also true for an empty list, so a valid reply
                // with no collections is accepted here too.
                if (incoming.Collections.All(x => x.ID == 69 || x.ID == 87))
                {
                    yield return new ReportAccept();
                    yield break;
                }
                MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.IncomingMessageHandlerCallback ch;
                // The lookup uses the runtime type that Translate produced, so a plain
                // BaseIncomingMessage has no entry and ends in the reject below.
                if (m_operationsRegistry.TryGetValue(incomingMessage.GetType(), out ch))
                {
                    // Callbacks receive the remote entity taken from the context, not the context
                    // itself.
                    IEnumerable<Operation> result = ch(context.RemoteEntity, outgoing, incoming);
                    foreach (Operation operation in result)
                        yield return operation;
                }
                else
                    yield return new ReportReject("Response not supported");

            }
        }

        /// <summary>
        /// Handles a batch of request/response pairs. For example, two entries whose requests have
        /// untagged ids X and Y give the key "X_Y". If a multi-message handler is registered under
        /// that key, it sees all entries together; otherwise each pair is converted on its own by
        /// the overload above.
        /// </summary>
        public IEnumerable<Operation> Convert (ConversionContext context, params ConversionEntry[] entries)
        {
            if (entries == null)
                yield break;

            // Entries whose outgoing message isn't a BaseOutgoingMessage are left out of the key,
            // so the key reflects only the typed requests.
            string untaggedReferenceIds = string.Join(
                "_",
                entries.Select(x => x.OutgoingMessage).OfType<BaseOutgoingMessage>().Select(x => x.UntaggedReferenceId)
            );
            IEnumerable<Operation> result;
            if(!m_multiMessagesRegistry.TryGetValue(untaggedReferenceIds, out MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.MultiIncomingMessageHandlerCallback ch))
            {
                // The fallback keeps entry order, and each pair is validated and mapped
                // independently of the others.
                result = entries.SelectMany((entry) => Convert(context, entry.OutgoingMessage, entry.IncomingMessage));
            }
            else
            {
                result = ch(context.RemoteEntity, entries);
            }
            foreach (Operation operation in result)
                yield return operation;
        }

        /// <summary>
        /// This class reads only RemoteEntity from the context it creates.
        /// </summary>
        public ConversionContext CreateConversionContext (RemoteEntity entity)
        {
            return new ConversionContext(entity);
        }
        
        /// <summary>
        /// Returns null for link managers that Supports rejects, so discovery only goes out over
        /// plain UDP managers.
        /// </summary>
        public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
        {
            if(!Supports(manager))
                return null;
            
            return new DiscoveryInfoRequest(2);
        }

        /// <summary>
        /// Each call builds a new request with a fresh non-negative random argument from the shared
        /// Random instance; neither parameter is read.
        /// </summary>
        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager manager)
        {
            return new[] {new DiscoveryInfoRequest(Random.Shared.Next())};
        }

        /// <summary>
        /// A probe message is a discovery message which is sent only to a specific entity, i.e. a GetDiscoveryInfoMessageis sent to a specific IP rather than broadcasted
        /// </summary>
        public OutgoingMessage GetProbeMessage (RemoteEntity entity, LinkManager manager)
        {
            // Built the same way as in GetDiscoveryMessages; the request itself doesn't carry the
            // entity or the manager.
            return new DiscoveryInfoRequest(Random.Shared.Next());
        }

        /// <summary>
        /// Scans the buffer for frames that open with byte 2 and close with byte 3, and returns one
        /// entry for each frame that has the header and a matching CRC. A count below 12 gives
        /// null, not an empty array. Example: a 2 at index 10 and a 3 at index 25 give a 16-byte
        /// packet. Bytes 11 to 15 go to isMine, the 14 bytes between the markers are unescaped, and
        /// the entry spans indices 10 to 25 with both markers.
        /// </summary>
        public HandleableEntry[] Slice (Link link, byte[] buffer, int offset, int count)
        {
            if (count < 12)
                return null;
            
            List<HandleableEntry> entries = new List<HandleableEntry>();
            int stop = offset + count;
            int start = -1;
            for (int i = offset; i < stop; i++)
            {
                // A later start byte replaces an earlier one, so only the last 2 before a 3 opens
                // the frame.
                if (buffer[i] == 2)
                {
                    start = i;
                    continue;
                }
                if (buffer[i] != 3) 
                    continue;
                
                int packetLength = i - start + 1;
                // An end byte with no start byte before it is ignored, and the length computed
                // above goes unused.
                if (start != -1)
                {
                    // The packetLength test below short-circuits before isMine, so frames under 12
                    // bytes never reach the header check and the five copied bytes are always real
                    // frame bytes when checked.
                    byte[] responseBytes = new byte[5];
                    for (int j = 0; j < Math.Min(5, packetLength - 1); j++)
                        responseBytes[j] = buffer[start + 1 + j];

                    if (packetLength >= 12  &&  isMine(responseBytes, 0, 5))
                    {
                        // Unescape
                        byte[] bufferPacket = DalroVio.Audio.Network.Protocols.RCP.Utilities.GetUnescapedBuffer(buffer, start + 1, packetLength - 2);

                        // Check CRC
                        ushort computedCrc = CRC16.Compute(0, bufferPacket, 0, bufferPacket.Length - 2);
                        // The CRC is computed with seed 0 over the unescaped bytes except the last
                        // two. Those last two hold the expected value, which BitConverter reads in
                        // the machine's byte order.
                        ushort crc = BitConverter.ToUInt16(bufferPacket, bufferPacket.Length - 2);
                        // A CRC mismatch drops the frame without any report. The entry keeps the
                        // original escaped buffer, offset and length, not the unescaped copy.
                        if (computedCrc == crc)
                            entries.Add(new HandleableEntry(this, buffer, start, packetLength));
                    }
                    // Reset after every end byte, whether or not the frame matched, so the next
                    // frame needs its own start byte.
                    start = -1;
                }
            }

            return entries.ToArray();
        }

        /// <summary>
        /// Accepts UDP link managers except the HttpLinkManager and AnyInterfaceUdpLinkManager
        /// subtypes, which are excluded explicitly.
        /// </summary>
        public bool Supports (LinkManager manager)
        {
            UdpLinkManager udpManager = manager as UdpLinkManager;
            return udpManager != null && !(udpManager is HttpLinkManager) && !(udpManager is AnyInterfaceUdpLinkManager);
        }

        /// <summary>
        /// First parses the entry generically to read its untagged reference id and collections,
        /// then picks a typed parser. The registered parsers re-read the raw bytes themselves
        /// rather than reuse the generic parse.
        /// </summary>
        public IncomingMessage Translate (Link link, HandleableEntry entry)
        {
            byte[] bytes = entry.Data;
            int offset = entry.Offset;
            int count = entry.Count;
            BaseIncomingMessage incomingMessage = new BaseIncomingMessage(bytes, offset, count);
            
            if(m_messagesRegistry.TryGetValue(incomingMessage.UntaggedReferenceId, out MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.IncomingDataHandlerCallback ch))
            {
                return ch(bytes, offset, count);
            }
            // The collection checks only run when there is at least one collection. All is true on
            // an empty list, so without this guard every reply with no collections would go to the
            // multi-read parser.
            if (incomingMessage.Collections.Count > 0)
            {
                // Every collection must have ID 82 for the multi-read parser, and every one must
                // have ID 67 for the CRC variant; a mix of IDs falls through.
                if (incomingMessage.Collections.All(x => x.ID == 82))
                {
                    return IncomingDataHandlers.GetMultiReadResponse(bytes, offset, count);
                }
                if (incomingMessage.Collections.All(x => x.ID == 67))
                {
                    return IncomingDataHandlers.GetMultiReadCrcResponse(bytes, offset, count);
                }
            }

            // Unmatched messages stay generic, and Convert then rejects them unless all their
            // collections have ID 69 or 87.
            return incomingMessage;
        }

        #endregion

        #region Pool
        /// <summary>
        /// Creates the dictionaries before initializeRegistries fills them. Each registration uses
        /// Dictionary.Add, so a duplicate key throws here and the type fails to initialize,
        /// surfacing as a TypeInitializationException on first use.
        /// </summary>
        static MezzoProtocolHanlder()
        {
            m_operationsRegistry = new Dictionary<Type, MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.IncomingMessageHandlerCallback>();
            m_commandsRegistry = new Dictionary<Type, CommandHandlerCallback>();
            m_messagesRegistry = new Dictionary<string, MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.IncomingDataHandlerCallback>();
            m_multiMessagesRegistry = new Dictionary<string, MemoryMappedProtocolHelper<BaseOutgoingMessage, BaseIncomingMessage>.MultiIncomingMessageHandlerCallback>();
            initializeRegistries();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Several command types share one callback: GetRawValueCommand uses HandleGetValueCommand,
        /// and every Set and WriteRaw type below uses HandleSetValueCommand. Because tryGetCallback
        /// walks base types, a subclass of a registered type needs its own entry only when it needs
        /// a different callback.
        /// </summary>
        private static void initializeCommandsRegistry () 
        {
            m_commandsRegistry.Add(typeof(GetValuesCommand), MezzoProtocolHelper.Instance.HandleGetValuesCommand);
            m_commandsRegistry.Add(typeof(GetValueCommand), MezzoProtocolHelper.Instance.HandleGetValueCommand);
            m_commandsRegistry.Add(typeof(GetRawValueCommand), MezzoProtocolHelper.Instance.HandleGetValueCommand);
            m_commandsRegistry.Add(typeof(DalroVio.Audio.Common.Commands.Raw.ReadRawAreaCommand), MezzoProtocolHelper.Instance.HandleReadRawAreaCommandCommand);
            m_commandsRegistry.Add(typeof(ReadAutosetupGainSensCommand), CommandHandlers.HandleReadAutosetupGainSensCommand);
            m_commandsRegistry.Add(typeof(ReadCrcCommand), MezzoProtocolHelper.Instance.HandleReadCrcCommand);
            m_commandsRegistry.Add(typeof(ReadSubAreasValuesCommand), MezzoProtocolHelper.Instance.HandleReadSubAreasValuesCommand);
            m_commandsRegistry.Add(typeof(ReadFastMetersCommand), CommandHandlers.HandleReadFastMeterCommand);
            m_commandsRegistry.Add(typeof(ReadSlowMetersCommand), CommandHandlers.HandleReadSlowMeterCommand);

            m_commandsRegistry.Add(typeof(Blink), CommandHandlers.HandleBlinkCommand);
            m_commandsRegistry.Add(typeof(ResetLiveCommand), CommandHandlers.HandleResetLiveCommand);
            m_commandsRegistry.Add(typeof(RebootCommand), CommandHandlers.HandleRebootCommand);
            m_commandsRegistry.Add(typeof(SetLockConfigCommand), CommandHandlers.HandleSetLockConfigCommand);
            m_commandsRegistry.Add(typeof(MultiCommand), MezzoProtocolHelper.Instance.HandleSetValuesCommand);
            m_commandsRegistry.Add(typeof(SetThreshold), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetTaps), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSampleRate), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetGain), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetMute), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDelay), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetPolarity), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetEnable), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetFrequency), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSlope), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSlopeInt), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetSlopeUInt), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetAlignment), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetQ), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetType), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetTypeUint), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetTypeShort), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetEnumValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetIntValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetUIntValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetStringValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleArrayValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetIntRawValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetStringRawValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleRawValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetRawEnable), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetDoubleArrayRawValue), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawInt16Area), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawUInt16Area), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawInt32Area), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawUInt32Area), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawStringArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawDoubleArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawFloatArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawByteArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawSByteArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawByteArrayArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawBoolArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawCharArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawFloatArrayArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawIPAddressArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(WriteRawPhysicalAddressArea), MezzoProtocolHelper.Instance.HandleSetValueCommand);
            m_commandsRegistry.Add(typeof(SetEthernetConfigCommand), CommandHandlers.HandleSetEthernetConfigCommand);
            m_commandsRegistry.Add(typeof(InitializeFirmwareUpdateCommand), CommandHandlers.HandleInitializeFirmwareUpdateCommand);
            m_commandsRegistry.Add(typeof(WriteFirmwareBlockCommand), CommandHandlers.HandleWriteFirmwareBlockCommand);
            m_commandsRegistry.Add(typeof(FinalizeFirmwareUpdateCommand), CommandHandlers.HandleFinalizeFirmwareUpdateCommand);
            m_commandsRegistry.Add(typeof(StartAutoSetupCommand), CommandHandlers.HandleStartAutoSetupCommand);
            m_commandsRegistry.Add(typeof(GetAutoSetupResultCommand), CommandHandlers.HandleGetAutoSetupResultCommand);
            m_commandsRegistry.Add(typeof(GetAutoSetupImpedanceResultCommand), CommandHandlers.HandleGetAutoSetupImpedanceResultCommand);
            m_commandsRegistry.Add(typeof(GetDanteInfoCommand), CommandHandlers.HandleGetDanteInfoCommand);
            m_commandsRegistry.Add(typeof(SetDanteInfoCommand), CommandHandlers.HandleSetDanteInfoCommand);
            m_commandsRegistry.Add(typeof(SetDanteTxLabelCommand), CommandHandlers.HandleSetDanteTxLabelCommand);
            m_commandsRegistry.Add(typeof(PatchDanteChannelCommand), CommandHandlers.HandlePatchDanteChannelCommand);

            m_commandsRegistry.Add(typeof(GetNetworkStatusCommand), CommandHandlers.HandleGetNetworkStatusCommand);
            m_commandsRegistry.Add(typeof(SetDanteNetworkConfigCommand), CommandHandlers.HandleSetDanteNetworkConfigCommand);

            // The generic SetLockerCode is registered only for string. Other type arguments find
            // no entry unless one of their base types is registered.
            m_commandsRegistry.Add(typeof(SetLockerCode<string>), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(SetLockerLocked), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(SetLockerUnlocked), MezzoProtocolHelper.Instance.HandleFakeCommand);

            m_commandsRegistry.Add(typeof(GetPresetListCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(GetLiveImpedanceCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(ResetLiveImpedanceCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(PresetPlayCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(PresetLockCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(PresetUnlockCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(PresetStoreCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(PresetDeleteCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(SetWifiConfigCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(SetWifiPowerCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(HeartbeatCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(SetDeviceConfigCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);

            m_commandsRegistry.Add(typeof(GetSpeakerPresetListCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(DeleteSpeakerPresetCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(SetLockSpeakerPresetCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);

            m_commandsRegistry.Add(typeof(GetListPlayCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(RemovePlayCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(ArmPlayCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);

            m_commandsRegistry.Add(typeof(GetAvailableDanteFirmwareCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
            m_commandsRegistry.Add(typeof(LoadDanteFirmwareCommand), MezzoProtocolHelper.Instance.HandleFakeCommand);
        }

        /// <summary>
        /// Keys come from sample requests built only to read their UntaggedReferenceId; the first
        /// constructor argument is 0 throughout.
        /// </summary>
        private static void initializeMessagesRegistry () 
        {
            m_messagesRegistry.Add(new DiscoveryInfoRequest(0).UntaggedReferenceId, IncomingDataHandlers.GetDiscoveryInfoResponse);
            m_messagesRegistry.Add(new ReadFastMeterRequest(0).UntaggedReferenceId, IncomingDataHandlers.GetReadFastMeterResponse);
            m_messagesRegistry.Add(new ReadSlowMeterRequest(0).UntaggedReferenceId, IncomingDataHandlers.GetReadSlowMeterResponse);
            // The second argument, 0 to 3, pairs each key with the Ch1 to Ch4 parser, so each
            // channel's reply is told apart by its id.
            m_messagesRegistry.Add(new GetAutoSetupResultRequest(0, 0).UntaggedReferenceId, IncomingDataHandlers.GetAutoSetupResultResponseCh1);
            m_messagesRegistry.Add(new GetAutoSetupResultRequest(0, 1).UntaggedReferenceId, IncomingDataHandlers.GetAutoSetupResultResponseCh2);
            m_messagesRegistry.Add(new GetAutoSetupResultRequest(0, 2).UntaggedReferenceId, IncomingDataHandlers.GetAutoSetupResultResponseCh3);
            m_messagesRegistry.Add(new GetAutoSetupResultRequest(0, 3).UntaggedReferenceId, IncomingDataHandlers.GetAutoSetupResultResponseCh4);
            m_messagesRegistry.Add(new ReadAutosetupGainSensRequest(0, 0).UntaggedReferenceId, IncomingDataHandlers.ReadAutosetupGainSensResponseCh1);
            m_messagesRegistry.Add(new ReadAutosetupGainSensRequest(0, 1).UntaggedReferenceId, IncomingDataHandlers.ReadAutosetupGainSensResponseCh2);
            m_messagesRegistry.Add(new ReadAutosetupGainSensRequest(0, 2).UntaggedReferenceId, IncomingDataHandlers.ReadAutosetupGainSensResponseCh3);
            m_messagesRegistry.Add(new ReadAutosetupGainSensRequest(0, 3).UntaggedReferenceId, IncomingDataHandlers.ReadAutosetupGainSensResponseCh4);
            m_messagesRegistry.Add(new ReadNetworkSettingsRequest(0).UntaggedReferenceId, IncomingDataHandlers.GetReadNetworkSettingsResponse);
            {
                // Adds one key per locking area in the memory map, all sharing one parser; two
                // areas yielding the same id would make Add throw.
                foreach (BaseLockingArea lockingData in MezzoMemoryMap.GetLockingAreas())
                {
                    m_messagesRegistry.Add(new ReadLockingAreaRequest(0, lockingData).UntaggedReferenceId, IncomingDataHandlers.GetReadLockingAreaResponse);
                }
            }
        }

        /// <summary>
        /// These keys are matched against the "_"-joined ids built by the batch Convert. A batch is
        /// routed here only when its joined string equals a key exactly.
        /// </summary>
        private static void initializeMultiMessagesRegistry () 
        {
            m_multiMessagesRegistry.Add(new GetAutoSetupImpedanceResultRequest(null, 0).UntaggedReferenceId, MultiIncomingMessageHandlers.HandleGetAutoSetupImpedanceResultResponsesCh1);
            m_multiMessagesRegistry.Add(new GetAutoSetupImpedanceResultRequest(null, 1).UntaggedReferenceId, MultiIncomingMessageHandlers.HandleGetAutoSetupImpedanceResultResponsesCh2);
            m_multiMessagesRegistry.Add(new GetAutoSetupImpedanceResultRequest(null, 2).UntaggedReferenceId, MultiIncomingMessageHandlers.HandleGetAutoSetupImpedanceResultResponsesCh3);
            m_multiMessagesRegistry.Add(new GetAutoSetupImpedanceResultRequest(null, 3).UntaggedReferenceId, MultiIncomingMessageHandlers.HandleGetAutoSetupImpedanceResultResponsesCh4);
            m_multiMessagesRegistry.Add(new ReadDanteInfoRequest(null).UntaggedReferenceId, MultiIncomingMessageHandlers.HandleGetReadDanteInfoResponse);
        }

        /// <summary>
        /// Keys are the response types produced by Translate and its parsers. A produced type that
        /// isn't listed here makes Convert reject the reply with "Response not supported".
        /// </summary>
        private static void initializeOperationsRegistry () 
        {
            m_operationsRegistry.Add(typeof(DiscoveryInfoResponse), IncomingMessageHandlers.HandleDiscoveryInfoResponse);
            m_operationsRegistry.Add(typeof(ReadFastMeterResponse), IncomingMessageHandlers.HandleReadFastMeters);
            m_operationsRegistry.Add(typeof(ReadSlowMeterResponse), IncomingMessageHandlers.HandleReadSlowMeters);
            m_operationsRegistry.Add(typeof(GetAutoSetupResultResponse), IncomingMessageHandlers.HandleGetAutoSetupResultResponse);
            m_operationsRegistry.Add(typeof(ReadLockingAreaResponse), IncomingMessageHandlers.HandleReadLockingAreaResponse);
            m_operationsRegistry.Add(typeof(ReadAutosetupGainSensResponse), IncomingMessageHandlers.HandleReadAutosetupGainSensResponse);
            m_operationsRegistry.Add(typeof(ReadNetworkSettingsResponse), IncomingMessageHandlers.HandleReadNetworkSettingsResponse);
            m_operationsRegistry.Add(typeof(MultiReadResponse), MezzoProtocolHelper.Instance.HandleMultiReadResponse);
            m_operationsRegistry.Add(typeof(MultiReadCrcResponse), MezzoProtocolHelper.Instance.HandleMultiReadCrcResponse);

        }

        /// <summary>
        /// Each call fills a separate dictionary, so their order doesn't change the result. All of
        /// them must finish before any lookup, which the static constructor ensures.
        /// </summary>
        private static void initializeRegistries()
        {
            initializeOperationsRegistry();
            initializeCommandsRegistry();
            initializeMessagesRegistry ();
            initializeMultiMessagesRegistry ();
        }

        /// <summary>
        /// Checks the five header bytes copied by Slice. Bytes 0 to 2 must be the letters M, Z and
        /// O, and byte 3 must be 1; byte 4 is not examined.
        /// </summary>
        private static bool isMine(byte[] buffer, int start, int count)
        {
            // Slice always passes 5, so this guard only matters for other callers.
            if (count < 5)
            {
                return false;
            }

            // MZO
            if (buffer[start] != 'M' || buffer[start + 1] != 'Z' || buffer[start + 2] != 'O') {
                return false;
            }

            // V1.0
            if (buffer[start + 3] != 1) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Searches recursively from the exact type up through BaseType. For example, a type
        /// derived from SetGain with no entry of its own resolves to HandleSetValueCommand.
        /// Reaching the null base type of object ends the search with false and a null callback.
        /// </summary>
        private static bool tryGetCallback(Type type, out CommandHandlerCallback callback)
        {
            callback = null;
            if (type == null)
                return false;

            return m_commandsRegistry.TryGetValue(type, out callback) || tryGetCallback(type.BaseType, out callback);
        }
        #endregion

        #region Response validator
        /// <summary>
        /// Overload for the base message types. Anything that isn't a Mezzo request or response
        /// becomes null through the cast and fails with "Null request" or "Null response".
        /// </summary>
        public static bool IsValidResponse(OutgoingMessage outgoingMessage, IncomingMessage incomingMessage, out string error)
        {
            return IsValidResponse(outgoingMessage as BaseOutgoingMessage, incomingMessage as BaseIncomingMessage, out error);
        }

        /// <summary>
        /// Collections are compared by position, not matched by ID. The reply must have the same
        /// count and, at each index, the same ID, Address and Size. Example: request collections
        /// [A, B] against reply [B, A] fail at index 0 with "Invalid ID", even though both are
        /// present.
        /// </summary>
        public static bool IsValidResponse(BaseOutgoingMessage request, BaseIncomingMessage response, out string error)
        {
            // A null response is reported first, even when the request is null too.
            if (response != null)
            {
                if (request != null)
                {
                    if (request.Collections.Count != response.Collections.Count)
                    {
                        error = "Mismatching collections count";
                        return false;
                    }

                    for (int i = 0; i < request.Collections.Count; i++)
                    {
                        BaseRCPAdvParametersCollection requestCollection = request.Collections[i];
                        BaseRCPAdvParametersCollection responseCollection = response.Collections[i];

                        if (
                            requestCollection.ID != responseCollection.ID || 
                            requestCollection.Address != responseCollection.Address ||
                            requestCollection.Size != responseCollection.Size
                        ) 
                        {
                            // When several fields differ, the error names the first of ID, Address
                            // and size, in that order.
                            error = requestCollection.ID != responseCollection.ID ? 
                                        "Invalid ID" : 
                                        requestCollection.Address != responseCollection.Address ?
                                            "Invalid Address" :
                                            "Invalid size";
                            // Only field mismatches are traced; count and null failures return
                            // without logging.
                            LogManager.WriteTrace($"Mezzo ProtocolHandler: invalid reply -> {error}");
                            return false;
                        }
                    }
                }
                else
                {
                    error = "Null request";
                    return false;
                }
            }
            else
            {
                error = "Null response";
                return false;
            }

            // error is null exactly when the method returns true.
            error = null;
            return true;
        }
        #endregion
    }
}
