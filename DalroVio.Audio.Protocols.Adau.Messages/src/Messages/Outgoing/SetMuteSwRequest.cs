/*
 * Sets one module's MuteSw register from the Value flag, converted to a single byte.
 * GetMuteSwRequest reads that register back.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Extensions;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetMuteSwRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// Assigned after construction and read only at enumeration; if it is left unset, the
        /// default false is converted and sent.
        /// </summary>
        public bool Value { get; set; }
        public SetMuteSwRequest(string destinationID, int tag32, uint moduleAddress)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR) { }


        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            var buffer = new byte[] { Value.ToByte() };
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.MuteSw), buffer);
        }
    }
}
