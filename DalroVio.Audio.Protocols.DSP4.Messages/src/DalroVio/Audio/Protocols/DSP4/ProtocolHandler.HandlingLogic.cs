/*
 * Lets the DSP4 protocol handler claim plain UDP links, turn commands into outgoing requests and
 * judge the replies. Each outgoing handler casts the command to its expected type and yields one
 * request carrying a fresh message id from the conversion context. Response factories with the
 * DataHandlerCallback shape wrap a received buffer slice in a typed reply. IncomingHandler checks
 * a reply against its request collection by collection, accepts replies whose collections all
 * carry ID 69 or 87, and otherwise passes it to the callback registered for its runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Entities;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Debug;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Debug;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Debug;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Input;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Group;
using DalroVio.Audio.Common.DSP4.Commands.CustomerSpare;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.CustomerSpare;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.LitemodSoa;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Diagnostics.Logging;

namespace DalroVio.Audio.Protocols.DSP4
{
    public partial class ProtocolHandler : IProtocolHandler
    {
        #region Public TCP Interface
        public bool Supports(LinkManager manager)
        {
            // A link qualifies only if it is a UdpLinkManager and is neither an HttpLinkManager
            // nor an AnyInterfaceUdpLinkManager; every other manager returns false.
            return manager is UdpLinkManager && !(manager is HttpLinkManager) && !(manager is AnyInterfaceUdpLinkManager);
        }

        public Delegate AddCustomHandler(Enum registryIdentifier, object o, Delegate commandHandlerCallback)
        {
            // Custom handlers are not accepted by this protocol; every call throws
            // NotSupportedException whatever the arguments.
            throw new NotSupportedException();
        }
        #endregion

        #region Handling Logic
        /// <summary>
        /// Shape of the response factories below: each wraps the count bytes of buffer starting at
        /// offset in a typed incoming message.
        /// </summary>
        private delegate IncomingMessage DataHandlerCallback(byte[] buffer, int offset, int count);
        // incoming handling
        private static IncomingMessage GetDebugAddressResponse(byte[] buffer, int offset, int count)
        {
            return new DebugCommandResponse(buffer, offset, count);
        }

        private IncomingMessage GetHiFreqLimitLitemodSoaResponse(byte[] buffer, int offset, int count)
        {
            return new HiFreqLimitLitemodSoaResponse(buffer, offset, count);
        }

        private IncomingMessage GetCurrentLimitThLitemodSoaResponse(byte[] buffer, int offset, int count)
        {
            return new CurrentLimitThLitemodSoaResponse(buffer, offset, count);
        }

        private IncomingMessage GetClipThLitemodSoaResponse(byte[] buffer, int offset, int count)
        {
            return new ClipThLitemodSoaResponse(buffer, offset, count);
        }

        private IncomingMessage GetTmaxLitemodSoaResponse(byte[] buffer, int offset, int count)
        {
            return new TmaxLitemodSoaResponse(buffer, offset, count);
        }

        private IncomingMessage GetTlimitLitemodSoaResponse(byte[] buffer, int offset, int count)
        {
            return new TlimitLitemodSoaResponse(buffer, offset, count);
        }

        private IncomingMessage GetEnableLitemodSoaResponse(byte[] buffer, int offset, int count)
        {
            return new EnableLitemodSoaResponse(buffer, offset, count);
        }

        /// <summary>
        /// Shape of the m_OperationsRegistry entries, which IncomingHandler calls with the remote
        /// entity, the request and the reply to get follow-up operations.
        /// </summary>
        private delegate IEnumerable<Operation> IncomingHandlerCallback(RemoteEntity entity, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage);

        /// <summary>
        /// Runs lazily as an iterator, so no check happens until the caller enumerates it; a reply
        /// that is not a BaseIncomingMessage yields nothing.
        /// </summary>
        private IEnumerable<Operation> IncomingHandler(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            if (incomingMessage is BaseIncomingMessage responseMessage)
            {
                // Request and reply are matched only when the request is a BaseOutgoingMessage;
                // otherwise the reply goes straight to the ID check and registry lookup.
                if (outgoingMessage is BaseOutgoingMessage requestMessage)
                {
                    if (requestMessage.Collections.Count != responseMessage.Collections.Count)
                    {
                        yield return new ReportReject("Mismatching collections count");
                        yield break;
                    }

                    for (var i = 0; i < requestMessage.Collections.Count; i++)
                    {
                        // Collections are paired by index and must be
                        // GenericRCPParametersCollection<ushort>; any other type makes the cast
                        // throw InvalidCastException.
                        var requestCollection = (GenericRCPParametersCollection<ushort>)requestMessage.Collections[i];
                        var responseCollection = (GenericRCPParametersCollection<ushort>)responseMessage.Collections[i];

                        if (requestCollection.ID != responseCollection.ID || requestCollection.Address != responseCollection.Address || requestCollection.Size != responseCollection.Size)
                        {
                            var reason = string.Empty;
                            // ID is checked first, then address, then size: IDs 3 and 4 give
                            // Invalid ID whatever else differs, equal IDs with addresses 10 and 12
                            // give Invalid Address, and equal ID and address leave only the size.
                            if (requestCollection.ID == responseCollection.ID) reason = requestCollection.Address == responseCollection.Address ? "Invalid size" : "Invalid Address";
                            else reason = "Invalid ID";
                            
                            LogManager.WriteTrace($"Dsp4ProtocolHandler: invalid reply -> {reason}");
                            yield return new ReportReject(reason);
                            yield break;
                        }
                    }
                }

                var setCollections = responseMessage.Collections;
                // All returns true for an empty list, so a reply with no collections is accepted
                // here too.
                if (setCollections.All(x => x.ID == 69 || x.ID == 87))
                {
                    yield return new ReportAccept();
                    yield break;
                }

                if (m_OperationsRegistry.ContainsKey(incomingMessage.GetType()))
                {
                    List<Operation> operations = new List<Operation>();
                    // The callback's sequence is run to completion into a list before any
                    // operation is yielded; reply types with no registry entry yield nothing.
                    operations.AddRange(m_OperationsRegistry[incomingMessage.GetType()](context.RemoteEntity, outgoingMessage, incomingMessage));
                    foreach (var operation in operations)
                    {
                        yield return operation;
                    }
                }
            }
        }
        #endregion

        #region Transmission Logic
        private delegate IEnumerable<OutgoingMessage> OutgoingHandlerCallback(ConversionContext context, Command command);

        private static IEnumerable<OutgoingMessage> DebugCommandHandler(ConversionContext context, Command command)
        {
            // The discarded cast only enforces the command type: a command of another type throws
            // InvalidCastException before any request is built.
            _ = (DebugCommand)command;
            yield return new DebugCommandRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> GetCustomerSpareAreaHandler(ConversionContext context, Command command)
        {
            _ = (GetCustomerSpareArea)command;
            yield return new GetCustomerSpareAreaRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> GetNameHandler(ConversionContext context, Command command)
        {
            _ = (GetName)command;
            yield return new GetNameRequest(context.GetUniqueMessageId());
        }

        private static IEnumerable<OutgoingMessage> GetInputEnableProcessingHandler(ConversionContext context, Command command)
        {
            _ = (GetInputEnableProcessing)command;
            // The request is built for the preset enum's default value, not for a preset taken
            // from the command.
            yield return new InputEnableProcessingRequest(context.GetUniqueMessageId(), default(PresetNumberEnum));
        }

        private static IEnumerable<OutgoingMessage> DisableAllGroupsHandler(ConversionContext context, Command command)
        {
            _ = (DisableAllGroups)command;
            yield return new DisableAllGroupRequest(context.GetUniqueMessageId());
        }
        #endregion
    }
}
