using System;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class SpeakerMateArea : MemoryAreaDetailed
        {
            #region SPARE
            /// <summary>
            /// The spare firmware slot: the same 65541-byte layout as the firmware area of the
            /// update block, the 5-byte direct-command header followed by a 64 KiB data field
            /// (its size and CRC are the spare values of SpeakerMateFWStartArea).
            /// </summary>
            public class SpareAreaArea : BaseSpkMateDirectCommandArea
            {
                public MemoryAreaDetailed SpareFW { get; private set; }
                public SpareAreaArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                    SpareFW = AddField( 0x10000, Types.ByteArray);
                }
            }
            #endregion
        }
    }
}
