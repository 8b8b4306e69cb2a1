/*
 * Maps the damping-control block for the four ways. WayDampingControlArea cuts 0x7850–0x7890 into
 * four 0x10-byte ranges and builds one Way_DampingControlArea per way. Each per-way area declares
 * an enable flag, a float damping factor and 8 spare bytes. Each named field is tied to a
 * "flexa.ways.N.dampingcontrol..." key, where N comes from the per-way area's BlockIndex.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            public class WayDampingControlArea : MemoryAreaDetailed
            {
                public Way_DampingControlArea Way1DampingControl { get; private set; }
                public Way_DampingControlArea Way2DampingControl { get; private set; }
                public Way_DampingControlArea Way3DampingControl { get; private set; }
                public Way_DampingControlArea Way4DampingControl { get; private set; }

                public WayDampingControlArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // The last argument is the index parameter, 0 to 3 in way order, and
                    // blockIndex stays at its null default. The BlockIndex used in the child keys
                    // is therefore whatever MemoryAreaDetailed derives from these arguments.
                    Way1DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(0x7850), CalculateChildAddress(0x7860), 0));
                    Way2DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(0x7860), CalculateChildAddress(0x7870), 1));
                    Way3DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(0x7870), CalculateChildAddress(0x7880), 2));
                    Way4DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(0x7880), CalculateChildAddress(0x7890), 3));
                }
                public class Way_DampingControlArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed WayDampingControlEnable { get; private set; }
                    public MemoryAreaDetailed WayDampingControlValue { get; private set; }
                    public MemoryAreaDetailed WayDampingControlSpare { get; private set; }

                    public Way_DampingControlArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The sizes 4, 4 and 8 add up to 16 bytes, the 0x10 span each way
                        // receives. The spare field is added without a key, so only enable and
                        // dampingfactor get names.
                        WayDampingControlEnable = AddField(4, MemoryAreaDetailed.Types.Bool, "flexa.ways." + BlockIndex + ".dampingcontrol.enable");
                        WayDampingControlValue = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + BlockIndex + ".dampingcontrol.dampingfactor");
                        WayDampingControlSpare = AddField(8, MemoryAreaDetailed.Types.Spare);
                    }
                }
            }
        }
    }
}
