/*
 * Reads a window of one of four stored presets. The preset number selects a slot base address, the
 * caller's offset is added to it, and the length sets the size of the read. The slot lookup runs
 * inside the iterator, so an invalid preset number fails only when the collections are enumerated,
 * not at construction.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;

namespace DalroVio.Audio.Protocols.Adau.Messages.Outgoing
{
    public class GetPresetDataRequest : BaseOutgoingMessage
    {
        private readonly int _length;
        private readonly int _offset;
        private readonly byte _presetNum;
        public GetPresetDataRequest(string destinationID, int tag32, uint moduleAddress, byte presetNum, int offset, int length)
            : base(destinationID, tag32, moduleAddress, ProtocolVersions.IR)
        {
            _presetNum = presetNum;
            _offset = offset;
            _length = length;
        }

        protected override IEnumerable<BaseRCPParametersCollection> GetParameterCollections()
        {
            // Example: preset 2, offset 0x40 and length 64 read 64 starting at PRESET_2 + 0x40
            // inside the module. Before use, the offset is cast to uint and the length to ushort.
            yield return new RCPReadParametersCollection(Address.Compute(ModuleId, GetPresetAddress() + (uint)_offset), (ushort)_length);
        }

        private uint GetPresetAddress()
        {
            // Only the numbers 0 to 3 map to an address. Any other number throws
            // InvalidOperationException, and the message names the bad index.
            switch (_presetNum)
            {
                case 0: return Addresses.PRESET_0;
                case 1: return Addresses.PRESET_1;
                case 2: return Addresses.PRESET_2;
                case 3: return Addresses.PRESET_3;
                default: throw new InvalidOperationException($"No Preset Found: {_presetNum} is an invalid index");
            }
        }

        /// <summary>
        /// 3.5 s, the same as the other preset and status reads here.
        /// </summary>
        public override TimeSpan Timeout => TimeSpan.FromMilliseconds(3500);
    }
}
