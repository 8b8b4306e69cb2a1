/*
 * Writes a header string as ASCII bytes to offset 0xD000 of a module, the same offset that
 * SetPresetRawDataRequest writes raw preset data to.
 */
using System.Collections.Generic;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class SetPresetHeaderRequest : BaseOutgoingMessage
    {
        private string _header;
        public SetPresetHeaderRequest(string destinationID, int tag32, uint moduleAddress, string header)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            _header = header;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // This check runs when the iterator is enumerated and overwrites _header, so the
            // shortened text stays in place for any later enumeration.
            if (_header.Length > 20)
            {
                _header = _header.Substring(0, 19);
            }

            var buffer = Encoding.ASCII.GetBytes(_header);
            yield return new RCPWriteParametersCollection(Address.Compute(ModuleId, 0xD000u), buffer);
        }
    }
}
