using System;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class SpeakerMateArea : MemoryAreaDetailed
        {
            public partial class SpeakerMateFWUpdateArea : MemoryAreaDetailed
            {
                /// <summary>
                /// The firmware area of the update block, 65541 bytes: the 5-byte direct-command
                /// header (channel and module ID) followed by a 64 KiB firmware data field.
                /// </summary>
                public class SpeakerMateFWAreaArea : BaseSpkMateDirectCommandArea
                {
                    public MemoryAreaDetailed SpeakerMateFW { get; private set; }
                    public SpeakerMateFWAreaArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        this.AddSpace(0x0005 - UsedSize);   // USED BaseSpkMateDirectCommandArea SIZE
                        SpeakerMateFW = AddField( 0x10000, Types.ByteArray);
                    }
                }
            }
        }
    }
}
