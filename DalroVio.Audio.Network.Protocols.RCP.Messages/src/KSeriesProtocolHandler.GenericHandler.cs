/*
 * Implements the shared part of the K-series remote control protocol handler: it picks the links
 * it serves, supplies discovery and probe requests, cuts raw byte streams into STX…ETX frames and
 * dispatches everything through static lookup tables. Slice yields accepted frames, Translate
 * chooses an incoming-message parser from a byte inside each frame, and the Convert overloads turn
 * commands into outgoing messages and request/response pairs into operations through type-keyed
 * tables. The Initialize* methods must fill those tables before any lookup, and the
 * inner-component tables must exist before the KAESOP, KDSP and KFRONT tables are filled. The
 * connector methods swap a table entry at run time and hand back the one they replaced.
 */
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KDSP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KAESOP;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KFRONT;
using DalroVio.Audio.Network.Protocols.RCP;
using static System.String;
using DalroVio.Network.Messages;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network;
using DalroVio.Entities;
using DalroVio.Audio.Network.Protocols.RCP.Messages;
using DalroVio.Network.Abstraction.Http;


namespace DalroVio.Audio.Network.Protocols.RCP
{
    public sealed partial class KSeriesProtocolHandler : IProtocolHandler
    {
        #region Generic handler
        /// <summary>
        /// The protocol version
        /// </summary>
        public int Version
        {
            // Constant for every instance; the handler reports no version beyond 0.
            get { return 0; }
        }

        /// <summary>
        /// The protocol name
        /// </summary>
        public string Name
        {
            get { return "Remote Control Protocol"; }
        }

        /// <summary>
        /// Asks if a given link is supported by this handler
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public bool Supports(LinkManager manager)
        {
            // Serial links are always accepted; a UDP link manager is accepted only when it is
            // neither an HttpLinkManager nor an AnyInterfaceUdpLinkManager, so those two kinds are
            // turned away even though they pass the UdpLinkManager test.
            return manager is SerialLinkManager || (manager is UdpLinkManager && manager is not HttpLinkManager && manager is not AnyInterfaceUdpLinkManager);
        }

        /// <summary>
        /// Provide a set of discovery messages for a given link
        /// </summary>
        /// <param name="protocolManager"></param>
        /// <param name="linkManager"></param>
        /// <returns></returns>
        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager linkManager)
        {
            // Serial is tested first, so a manager that matched both checks would get the serial
            // set; anything else gets the empty set rather than null.
            if (linkManager is SerialLinkManager)
            {
                return m_SerialDiscoveryMessages;
            }

            if (linkManager is UdpLinkManager)
            {
                return m_UdpDiscoveryMessages;
            }

            return m_NoDiscoveryMessages;
        }

        /// <summary>
        /// Provide a discovery message given a device entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="manager"></param>
        /// <returns></returns>
        public OutgoingMessage? GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
        {
            // Same type tests as the probe, but other link kinds get null instead of a request.
            if (manager is SerialLinkManager || manager is UdpLinkManager)
            {
                // MaxRetries = 0 means the information request is sent once and not repeated if no
                // answer comes.
                return new Messages.Outgoing.GetInformationRequest(entity.ProtocolId) { MaxRetries = 0 };
            }

            return null;
        }

        /// <summary>
        /// Slices a generic data stream into discrete units handleable independently by registered protocol handlers
        /// </summary>
        /// <param name="link"></param>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public HandleableEntry[]? Slice(Link link, byte[] buffer, int offset, int count)
        {
            // Fewer than 9 bytes returns null, not an empty array, so callers must handle both
            // "nothing yet" (null) and "no valid frame" (empty array).
            if (count < 9)
            {
                return null;
            }

            var result = new List<HandleableEntry>();

            // Exclusive end of the scanned window; with offset 4 and count 20 the loop visits
            // indices 4 through 23.
            var o = offset + count;
            // Index of the most recent STX, or -1 while no frame is open.
            var SOTxt = -1;
            for (var i = offset; i < o; i++)
            {
                switch (buffer[i])
                {
                    case Constants.STX:
                        // A later STX simply replaces an earlier one, so an unterminated start is
                        // dropped and the frame restarts at the newest STX.
                        SOTxt = i;
                        break;
                    case Constants.ETX:
                        var @eot = i;
                        // An ETX with no open STX is ignored.
                        if (SOTxt != -1) //STX found previously
                        {
                            // Length includes both delimiters: STX at 10 and ETX at 20 gives
                            // framelen 11.
                            var framelen = @eot - SOTxt + 1;
                            var commandErr = new byte[5];
                            // Copies at most the five bytes after STX; for a shorter frame the
                            // rest of commandErr stays zero. With STX at 10 and framelen 11, bytes
                            // 11 to 15 are copied.
                            for (var t1 = 0; (t1 < Math.Min(5, framelen - 1)); t1++) commandErr[t1] = buffer[SOTxt + 1 + t1];
                            // The framelen < 5 test comes first so that buffer[SOTxt + 4] is read
                            // only when it lies inside the frame. The frame is kept only if it is
                            // not DSP4 or four-channel non-DSP data, its byte at STX+4 passes the
                            // K-series check and the checksum over the whole frame verifies; the
                            // entry references the caller's buffer by offset and length.
                            if (!(framelen < 5 || Utilities.IsDSP4SeriesData(commandErr, 0, 5) || Utilities.IsQuattroCanaliNonDSPSeriesData(commandErr, 0, 5) || !Utilities.IsKSeriesData(buffer[SOTxt + 4]) || !Utilities.VerifyChecksum(buffer, SOTxt, framelen)))//check device type
                                result.Add(new HandleableEntry(this, buffer, SOTxt, framelen));
                            // The open frame is closed whether it was accepted or rejected, so the
                            // next frame needs a new STX.
                            SOTxt = -1;
                        }
                        break;
                }
            }

            // Bytes after the last ETX are not returned or kept here, so a frame split across two
            // calls is not joined by this method.
            return result.ToArray();
        }
        /// <summary>
        /// This method converts commands to packets
        /// </summary>
        /// <param name="context">Conversion context wrapping anything that could/should be shared by batches of chained messages</param>
        /// <param name="command">A command</param>
        /// <returns></returns>
        public IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command)
        {
            // Lookup uses the command's runtime type; an unregistered type yields null rather than
            // an empty sequence.
            if (!m_CommandsRegistry.TryGetValue(command.GetType(), out var callback))
            {
                return null;
            }
            // The registered callback receives only the context's remote entity, not the context
            // itself.
            return callback(context.RemoteEntity, command);
        }

        /// <summary>
        /// This method responds with an operation after an outgoing change command and / or an incoming report message:
        /// - e.g. after a SetChannelParametersCommand computes an OperationCompleted diagnostic
        /// - e.g. after a HardwareConfigurationChangedResponse computes a ProtectionActivation diagnostic
        /// </summary>
        /// <param name="context">Conversion context wrapping anything that could/should be shared by batches of chained messages</param>
        /// <param name="outgoingMessage"></param>
        /// <param name="incomingMessage"></param>
        /// <returns></returns>
        public IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            // Keyed by the incoming message's runtime type; the outgoing message plays no part in
            // choosing the callback, and an unknown type gives null.
            if (!m_OperationsRegistry.TryGetValue(incomingMessage.GetType(), out var callback))
            {
                return null;
            }
            return callback(context.RemoteEntity, outgoingMessage, incomingMessage);
        }

        /// <summary>
        /// This method responds with an operation after multiple command - response messages have been exchanged
        /// For example a get topology request (message) and its (last) response can alone (32port utilisation response)
        /// produce thousands operations (by different means: by querying all the racks for their topology with all their 32 ports respectively)
        /// </summary>
        /// <param name="context">Conversion context wrapping anything that could/should be shared by batches of chained messages</param>
        /// <param name="entries">The entries for the transaction status</param>
        /// <returns></returns>
        public IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
        {
            // A null entries array produces an empty sequence; the method is an iterator, so
            // nothing is converted until the result is enumerated.
            if (entries != null)
            {

                // Each entry is routed through the pair overload, and its null result for an
                // unregistered type is replaced by an empty sequence so the flattening never
                // fails.
                foreach (var operation in entries.SelectMany(entry => Convert(context, entry.OutgoingMessage, entry.IncomingMessage) ?? Enumerable.Empty<Operation>()))
                {
                    yield return operation;
                }
            }

            yield break;
        }

        /// <summary>
        /// This method converts a packet to a message, given a context-link manager
        /// context could be overwritten case by case, but could be very useful to pass specific objects to the translation procedures
        /// </summary>
        /// <param name="link"></param>
        /// <param name="entry"></param>
        /// <returns></returns>
        public IncomingMessage? Translate(Link link, HandleableEntry entry)
        {
            var data = entry.Data;
            var offset = entry.Offset;
            var count = entry.Count;
            // The byte three positions after the frame start selects the parser; frames whose byte
            // there is not registered translate to null.
            if (m_MessagesRegistry.TryGetValue(data[offset + 3], out var callback))
            {
                return callback(data, offset, count);
            }
            return null;
        }

        public OutgoingMessage? GetProbeMessage(RemoteEntity entity, LinkManager manager)
        {
            // Unlike GetDiscoveryMessage, this builds the single-attempt information request
            // whatever kind of link manager is passed.
            return new Messages.Outgoing.GetInformationRequest(entity.ProtocolId) {MaxRetries = 0};
        }

        public ConversionContext CreateConversionContext(RemoteEntity entity)
        {
            return new ConversionContext(entity);
        }
        #endregion
        #region Registries initialization
        private static void InitializeOperationsRegistry()
        {
            // Dictionary.Add throws on a repeated key, so each response type may be registered
            // only once; several generic response types share GenericReportOperationHandler.
            m_OperationsRegistry.Add(typeof(GenericResponse), GenericReportOperationHandler);

            m_OperationsRegistry.Add(typeof(GetInformationResponse), UpdateInformationKOperationHandler);
            m_OperationsRegistry.Add(typeof(GetStatusResponse), UpdateStatusOperationHandler);
            m_OperationsRegistry.Add(typeof(GetMetersResponse), UpdateMetersOperationHandler);
            m_OperationsRegistry.Add(typeof(GetEventResponse), UpdateEventOperationHandler);
            m_OperationsRegistry.Add(typeof(GetVoltagesStatusResponse), UpdateVoltagesOperationHandler);

            // Fully qualified names are needed because KDSP, KFRONT and KAESOP each define
            // response classes with the same short names.
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP.GetParametersCommandResponse), UpdateKDSPStatusOperationHandler);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP.GenericCommandResponse), GenericReportOperationHandler);


            m_OperationsRegistry.Add(typeof(GetNickameSubcommandResponse), UpdateNameOperationHandler);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KFRONT.GenericCommandResponse),GenericReportOperationHandler);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KFRONT.GenericSubcommandResponse), GenericReportOperationHandler);

            m_OperationsRegistry.Add(typeof(GetStatusSubcommandResponse), UpdateKAESOPStatusOperationHandler);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP.GetParametersCommandResponse), UpdateKAESOPParametersOperationHandler);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP.GenericCommandResponse), GenericReportOperationHandler);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP.GenericSubcommandResponse), GenericReportOperationHandler);

            m_OperationsRegistry.Add(typeof(GetPresetsListSubcommandResponse), UpdatePresetListOperationHandler);
            m_OperationsRegistry.Add(typeof(GetPresetNameSubcommandResponse), UpdatePresetNameOperationHandler);

            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.GenericRPCResponse), GenericRPCOperationHandler);

            m_OperationsRegistry.Add(typeof(GetLockStatusSubcommandResponse), GetLockStatusKFRONTOperationHandler);
        }
        private static void InitializeInnerComponentsRegistry() {
            // Creates the empty byte-keyed tables under keys 2, 3 and 0; the KAESOP, KDSP and
            // KFRONT initializers index these keys directly and would throw KeyNotFoundException
            // if this ran after them.
            m_InnerComponentsRegistry.Add(2, new Dictionary<byte, DataHandlerCallback>());
            m_InnerComponentsRegistry.Add(3, new Dictionary<byte, DataHandlerCallback>());
            m_InnerComponentsRegistry.Add(0, new Dictionary<byte, DataHandlerCallback>());
        }

        private static void InitializeKAESOPMessagesRegistry()
        {
            // Key 2 of the inner-component table holds the KAESOP command handlers; 121 and 70
            // share the generic handler.
            var registry = m_InnerComponentsRegistry[2];
            registry.Add(89, GetParametersKAESOPCommandHandler);
            registry.Add(121, GenericKAESOPCommandHandler);
            registry.Add(113, ServiceKAESOPCommandHandler);
            registry.Add(70, GenericKAESOPCommandHandler);
        }
        private static void InitializeKDSPMessagesRegistry() {
            // Key 3 holds the KDSP handlers; 106 and 72 share the generic handler, while 67 and 71
            // go to separate parameter handlers.
            var registry = m_InnerComponentsRegistry[3];
            registry.Add(67, GetParametersKDSPCommandHandler);
            registry.Add(106, GenericKDSPCommandHandler);
            registry.Add(72, GenericKDSPCommandHandler);
            registry.Add(71, GetParameterKDSPCommandHandler);
        }
        private static void InitializeKFRONTCommandsRegistry()
        {
            // Key 0 holds the KFRONT command handlers.
            var registry = m_InnerComponentsRegistry[0];
            registry.Add(97, GeneralPurposeKFRONTCommandHandler);
            registry.Add(98, GenericKFRONTCommandHandler);
        }

        private static void InitializeKFRONTSubcommandsRegistry()
        {
            // KFRONT subcommands live in their own table rather than in the inner-component one;
            // most codes share the generic subcommand handler and only those with specific replies
            // get their own parser.
            m_KFRONTSubcommandsRegistry.Add(113, GetPresetsListKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(103, GetPresetNameKFRONTSubcommandHandler);

            m_KFRONTSubcommandsRegistry.Add(115, GenericKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(119, GenericKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(114, GenericKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(100, GenericKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(97, GenericKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(98, GetNicknameKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(108, GetPresetLockingKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(109, GenericKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(99, GenericKFRONTSubcommandHandler);
            m_KFRONTSubcommandsRegistry.Add(111, GenericKFRONTSubcommandHandler);

            m_KFRONTSubcommandsRegistry.Add(101, GetLockStatusKFRONTSubcommandHandler);

        }
        private static void InitializeKAESOPSubcommandsRegistry()
        {
            // The KAESOP subcommand table holds a single entry.
            m_KAESOPSubcommandsRegistry.Add(83, GetKAESOPStatusSubcommandHandler);
        }

        private static void InitializeMessagesRegistry()
        {
            // Keys are the byte that Translate reads at offset + 3 of a frame; 85 and 69 both go
            // to the event parser.
            m_MessagesRegistry.Add(83, GetStatusMessageHandler);
            m_MessagesRegistry.Add(73, GetInformationMessageHandler);
            m_MessagesRegistry.Add(76, GetMetersMessageHandler);
            m_MessagesRegistry.Add(84, VoltagesStatusMessageHandler);

            m_MessagesRegistry.Add(122, GenericMessageHandler);
            m_MessagesRegistry.Add(90, GenericMessageHandler);
            m_MessagesRegistry.Add(75, GenericMessageHandler);
            m_MessagesRegistry.Add(112, GenericMessageHandler);
            m_MessagesRegistry.Add(99, GenericMessageHandler);
            m_MessagesRegistry.Add(114, GenericMessageHandler);
            m_MessagesRegistry.Add(109, GenericMessageHandler);
            m_MessagesRegistry.Add(118, GenericMessageHandler);
            m_MessagesRegistry.Add(119, GenericMessageHandler);
            m_MessagesRegistry.Add(116, GenericMessageHandler);

            m_MessagesRegistry.Add(68, GetWaveSamplesMessageHandler);

            m_MessagesRegistry.Add(98, GenericMessageHandler);
            m_MessagesRegistry.Add(111, GenericMessageHandler);
            m_MessagesRegistry.Add(104, GenericMessageHandler);

            m_MessagesRegistry.Add(65, GetTurnOnCountMessageHandler);
            m_MessagesRegistry.Add(80, GetProtectionsCountMessageHandler);
            m_MessagesRegistry.Add(78, GetWorkingTimeMessageHandler);

            m_MessagesRegistry.Add(85, GetEventMessageHandler);
            m_MessagesRegistry.Add(69, GetEventMessageHandler);
            m_MessagesRegistry.Add(66, GetAverageTemperatureMessageHandler);

            m_MessagesRegistry.Add(120, ForwardInnerComponentCommandMessageHandler);

            m_MessagesRegistry.Add(74, RPCMessageHandler);
        }
        #endregion
        #region Connector Methods

        public Delegate? AddCustomCommandHandler(Type t, Delegate commandHandlerCallback)
        {
            Delegate? result = null;
            lock (m_CommandsRegistry)
            {
                // The lock makes the check, removal and insertion one step for other callers that
                // also lock this registry.
                if (m_CommandsRegistry.ContainsKey(t))
                {
                    result = m_CommandsRegistry[t];
                    m_CommandsRegistry.Remove(t);
                }
                // The delegate must be an OutgoingHandlerCallback or the cast throws; the replaced
                // callback, or null when there was none, is returned so a caller can restore it.
                m_CommandsRegistry.Add(t, (OutgoingHandlerCallback) commandHandlerCallback);
            }
            return result;
        }
        public Delegate? AddCustomOperationHandler(Type t, Delegate operationHandlerCallback)
        {
            Delegate? result = null;
            lock (m_OperationsRegistry)
            {
                if (m_OperationsRegistry.ContainsKey(t))
                {
                    result = m_OperationsRegistry[t];
                    m_OperationsRegistry.Remove(t);
                }
                // Same replace-and-return pattern as for commands, but the delegate must be an
                // IncomingHandlerCallback.
                m_OperationsRegistry.Add(t, (IncomingHandlerCallback) operationHandlerCallback);
            }
            return result; 
        }
        public Delegate? AddCustomHandler(Enum registryIdentifier, object t, Delegate customHandlerCallback)
        {
            // The enum value picks one of the registries held in m_registries, and the key t is
            // passed as an object so it can be a byte code or a type depending on that registry.
            var registry = m_registries[(RegistriesEnum)registryIdentifier];
            Delegate? result = null;
            lock (registry)
            {
                // The current entry is read as a nullable delegate; when the lookup yields null
                // nothing is removed and the new callback is simply added, otherwise the old one
                // is removed, replaced and returned.
                result = ((Delegate?)registry[t]);
                if (result != null) registry.Remove(t);
                registry.Add(t, customHandlerCallback);
            }
            return result;
        }
        #endregion
    }
}
