/*
 * Writes a whole CustomParameters set to a module's CUSTOM_PARAMS address. The bytes come from the
 * GetBytes method of the stored object, which is called only when the iterator is enumerated.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetCustomParametersRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// The reference is kept as given, so any changes to the object before enumeration end up
        /// in the bytes that are sent.
        /// </summary>
        private readonly CustomParameters m_Parameters;

        public SetCustomParametersRequest(string destinationID, int tag32, uint moduleAddress, CustomParameters parameters)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            this.m_Parameters = parameters;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.CUSTOM_PARAMS), m_Parameters.GetBytes());
        }
    }
}
