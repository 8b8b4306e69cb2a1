/*
 * Reads the name stored at NameInfo.OFFSET, addressed through ModuleBroadcastAddress rather than a
 * specific module id.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetNameRequest : BaseOutgoingMessage
    {
        /// <summary>
        /// Passes 0 as the module address; the read address below is built from
        /// ModuleBroadcastAddress, not ModuleId.
        /// </summary>
        public GetNameRequest(string destinationID, int tag32): base(destinationID, tag32, 0, ProtocolVersions.IR) {}

        #region Protocol overrides
        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            yield return new RCPReadParametersCollection(Address.Compute(ModuleBroadcastAddress, NameInfo.OFFSET), NameInfo.LENGTH_NAME);
        }
        #endregion
    }
}
