using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.PBusX;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Entities;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.Nota.Handlers
{
    /// <summary>
    /// Handles the replies of a request split into several messages: each reply is checked against
    /// its request, then the collections of all replies are joined in request order and parsed as
    /// if they had come in one message.
    /// </summary>
    internal static class MultiIncomingMessageHandlers
    {
        internal static IEnumerable<Operation> HandleReadDanteInfo(RemoteEntity entity, params ConversionEntry[] entries)
        {
            return handle(entity, entries, IncomingMessageHandlers.HandleReadDanteInfo);
        }

        internal static IEnumerable<Operation> HandleReadFastMeters(RemoteEntity entity, params ConversionEntry[] entries)
        {
            return handle(entity, entries, IncomingMessageHandlers.HandleReadFastMeters);
        }

        internal static IEnumerable<Operation> HandleReadSlowMeters(RemoteEntity entity, params ConversionEntry[] entries)
        {
            return handle(entity, entries, IncomingMessageHandlers.HandleReadSlowMeters);
        }

        private static IEnumerable<Operation> handle(RemoteEntity entity, ConversionEntry[] entries,
            System.Func<RemoteEntity, IReadOnlyList<BaseRCPAdvParametersCollection>, IEnumerable<Operation>> parse)
        {
            var allCollections = new List<BaseRCPAdvParametersCollection>();
            foreach (var entry in entries)
            {
                // One bad or missing reply rejects the whole read: the parsers index the joined
                // collections by position.
                if (!PBusXEasyProtocolHandler.IsValidResponse(entry.OutgoingMessage as PBusXOutgoingMessage,
                        entry.IncomingMessage as PBusXIncomingMessage, out var error))
                {
                    return new Operation[] { new ReportReject(error) };
                }

                allCollections.AddRange(((PBusXIncomingMessage)entry.IncomingMessage).Collections);
            }

            return parse(entity, allCollections);
        }
    }
}
