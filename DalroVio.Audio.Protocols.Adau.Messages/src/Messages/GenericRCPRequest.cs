/*
 * A request whose collections are supplied by the caller. Priority is 3 when any collection is a
 * write and 6 otherwise, including when no collections are passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Adau.Messages
{
    public class GenericRCPRequest : BaseOutgoingMessage
    {
        private readonly List<BaseRCPParametersCollection> m_Collections;

        /// <summary>
        /// Returns 6 for a null list or one without a `RCPWriteParametersCollection`, and 3 as soon
        /// as one write is found.
        /// </summary>
        private static int ComputePriority(IEnumerable<BaseRCPParametersCollection> parameters)
        {
            if (parameters == null || parameters.FirstOrDefault(delegate (BaseRCPParametersCollection collection)
                            {
                                return collection is RCPWriteParametersCollection;
                            }) == null)
            {
                return 6;
            }

            return 3;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            return m_Collections;
        }

        public override TimeSpan Timeout => TimeSpan.FromSeconds(3.0);

        public GenericRCPRequest(string destinationId, int tag, uint moduleId, params BaseRCPParametersCollection[] collection)
            : base(destinationId, tag, moduleId, ComputePriority(collection))
        {
            // Copies the passed collections into its own list, so later changes to the caller's
            // array do not reach the request.
            m_Collections = new List<BaseRCPParametersCollection>();
            m_Collections.AddRange(collection);
        }
    }
}
