/*
 * Writes a discovery string as ASCII bytes to a module's DISCOVERY_STRING address, the address
 * GetDiscoveryStringRequest reads. The string is kept by the constructor and encoded only when the
 * iterator runs.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using System.Text;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetDiscoveryStringRequest : BaseOutgoingMessage
    {
        #region Properties
        private readonly string _discoveryString;
        #endregion

        #region Constructors
        public SetDiscoveryStringRequest(string destinationID, int tag32, uint moduleAddress, string discoveryString)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            this._discoveryString = discoveryString;
        }
        #endregion

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The byte count equals the string length, and non-ASCII characters become '?'.
            // Because encoding happens at enumeration, a null string throws then rather than at
            // construction.
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, Addresses.DISCOVERY_STRING),
                                                          Encoding.ASCII.GetBytes(_discoveryString));
        }
        #endregion
    }
}
