/*
 * Lays out a way's state block as four consecutive 4-byte integers, one per way, each tied to a
 * "flexa.ways.N.state" key.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            public partial class WayCommonSettingsArea : MemoryAreaDetailed
            {
                public partial class WayStateArea : MemoryAreaDetailed
                {
                    public WayStateArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base  (parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The way number in each key is a fixed literal from 0 to 3 and is not
                        // taken from BlockIndex, so the keys stay the same whatever index this
                        // area is built with; the four fields take 16 bytes in total.
                        WayStateWay1 = AddField(4, MemoryAreaDetailed.Types.Int, "flexa.ways." + "0" + ".state");
                        WayStateWay2 = AddField(4, MemoryAreaDetailed.Types.Int, "flexa.ways." + "1" + ".state");
                        WayStateWay3 = AddField(4, MemoryAreaDetailed.Types.Int, "flexa.ways." + "2" + ".state");
                        WayStateWay4 = AddField(4, MemoryAreaDetailed.Types.Int, "flexa.ways." + "3" + ".state");
                    }
                }
            }
        }
    }
}
