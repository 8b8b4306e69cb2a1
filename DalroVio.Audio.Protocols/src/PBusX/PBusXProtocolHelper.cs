/*
 * Ties the generic memory-mapped helper to PBus-X. Its overrides create the concrete request types
 * and pick collections out of the concrete response types. Every created request receives the base
 * class's messageId as its explicit tag, so the shared tag counter in PBusXOutgoingMessage is
 * bypassed on this path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;

namespace DalroVio.Audio.Protocols.PBusX
{
    public class PBusXProtocolHelper
        : MemoryMappedProtocolHelper<PBusXOutgoingMessage, PBusXIncomingMessage>
    {
        public PBusXProtocolHelper(
            MemoryAreaMain mainArea,
            MemoryAreaAdv hiddenSpareArea,
            int maxRequestSize,
            int maxCollectionsPerRequest,
            Func<string, string> rawToArmoniaKey)
            : base(
                mainArea,
                hiddenSpareArea,
                maxRequestSize,
                maxCollectionsPerRequest,
                rawToArmoniaKey) { }

        protected override PBusXOutgoingMessage CreateCrcRequest(
            int messageId,
            IEnumerable<RCPAdvReadCRCParametersCollection> collections)
        {
            // Because messageId is passed as a non-null tag, the request's ReferenceId starts with
            // that id.
            return new ReadCrcRequest(messageId, collections);
        }

        protected override PBusXOutgoingMessage CreateOutgoingMessage(
            int messageId,
            BaseRCPAdvParametersCollection[] collections)
        {
            return new PBusXOutgoingMessage(messageId, collections);
        }

        protected override PBusXOutgoingMessage CreateReadRawAreaMessage(
            int messageId,
            IEnumerable<RCPAdvReadParametersCollection> collections)
        {
            return new ReadRawAreaMessage(messageId, collections);
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the reply is not a MultiReadCrcResponse.
        /// Otherwise it keeps only CRC collections and drops read or write entries.
        /// </summary>
        protected override IEnumerable<RCPAdvReadCRCParametersCollection> GetMultiCRCResponseCollections(
            PBusXIncomingMessage incomingMessage)
        {
            if (incomingMessage is MultiReadCrcResponse multi)
            {
                return multi.Collections.OfType<RCPAdvReadCRCParametersCollection>();
            }
            return null;
        }

        /// <summary>
        /// Same rule for MultiReadResponse: null for any other type, otherwise only the read
        /// collections.
        /// </summary>
        protected override IEnumerable<RCPAdvReadParametersCollection> GetMultiReadResponseCollections(
            PBusXIncomingMessage incomingMessage)
        {
            if (incomingMessage is MultiReadResponse multi)
            {
                return multi.Collections.OfType<RCPAdvReadParametersCollection>();
            }
            return null;
        }

        /// <summary>
        /// Decided purely by the runtime type, so only requests created through
        /// CreateReadRawAreaMessage, or other ReadRawAreaMessage instances, qualify.
        /// </summary>
        protected override bool IsReadRawArea(
            PBusXOutgoingMessage outgoingMessage)
        {
            return outgoingMessage is ReadRawAreaMessage;
        }
    }
}
