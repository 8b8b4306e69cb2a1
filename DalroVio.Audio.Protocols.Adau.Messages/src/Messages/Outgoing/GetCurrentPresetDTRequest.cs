/*
 * Reads 512 bytes lying 9822 bytes past the start of a preset's area.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetCurrentPresetDTRequest : BaseOutgoingMessage
    {
        private readonly uint _address;

        public GetCurrentPresetDTRequest(string destinationID, int tag32, uint moduleAddress, byte presetNo)
            : base(destinationID, tag32, moduleAddress, 6)
        {
            // The preset's base address is looked up once, here in the constructor.
            _address = Addresses.GetPresetAddressByNumber(presetNo);
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // The 9822 is added after the module address is computed, so it offsets the full
            // address.
            yield return new RCPReadParametersCollection(
                Address.Compute(ModuleId, _address) + 9822, 512);
        }
    }
}
