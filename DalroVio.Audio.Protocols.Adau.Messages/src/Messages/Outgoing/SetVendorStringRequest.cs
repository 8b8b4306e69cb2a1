using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using System.Text;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    /// <summary>
    /// Writes the vendor string as ASCII at the area GetVendorStringRequest reads, with no padding,
    /// as the discovery string is written.
    /// </summary>
    public class SetVendorStringRequest : BaseOutgoingMessage
    {
        private readonly string m_VendorString;

        public SetVendorStringRequest(string destinationID, int tag32, uint moduleAddress, string vendorString)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            this.m_VendorString = vendorString;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.VENDOR_STRING),
                                                          Encoding.ASCII.GetBytes(m_VendorString));
        }
    }
}
