/*
 * Maps each way's equalizer block. WayEqArea splits 0x7200–0x7460 into four 0x98-byte ranges, one
 * Way_EqArea per way. Each Way_EqArea divides its range into a 0x20-byte crossover section and
 * five 0x18-byte biquad sections, and the crossover section holds a high-pass and a low-pass
 * filter area of 0x10 bytes each. Every leaf is a 4-byte field added through AddField with a
 * "flexa.ways.N.eq.layers.0.filters.M..." key. N is read from the enclosing Way_EqArea's
 * BlockIndex, and M is fixed for the crossover filters or taken from each biquad's own BlockIndex.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            public class WayEqArea : MemoryAreaDetailed
            {
                public Way_EqArea Way1Eq { get; private set; }
                public Way_EqArea Way2Eq { get; private set; }
                public Way_EqArea Way3Eq { get; private set; }
                public Way_EqArea Way4Eq { get; private set; }

                public WayEqArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // There are four ranges of 0x98 (152) bytes each, starting at 0x7200, 0x7298,
                    // 0x7330 and 0x73C8 and ending at 0x7460. The last argument is index 0 to 3,
                    // and blockIndex is left null.
                    Way1Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x7200), CalculateChildAddress(0x7298), 0));
                    Way2Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x7298), CalculateChildAddress(0x7330), 1));
                    Way3Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x7330), CalculateChildAddress(0x73C8), 2));
                    Way4Eq = AddField(new Way_EqArea(this, CalculateChildAddress(0x73C8), CalculateChildAddress(0x7460), 3));
                }
                public class Way_EqArea : MemoryAreaDetailed
                {
                    public Way__EqXOverSettingsArea WayEqXOverSettings { get; private set; }
                    public Way__EqBiQuad_SettingsArea WayEqBiQuad1Settings { get; private set; }
                    public Way__EqBiQuad_SettingsArea WayEqBiQuad2Settings { get; private set; }
                    public Way__EqBiQuad_SettingsArea WayEqBiQuad3Settings { get; private set; }
                    public Way__EqBiQuad_SettingsArea WayEqBiQuad4Settings { get; private set; }
                    public Way__EqBiQuad_SettingsArea WayEqBiQuad5Settings { get; private set; }

                    public Way_EqArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Every Way_EqArea uses these same constants, which are the first way's
                        // addresses, so the only thing that tells the four ways apart here is each
                        // instance's own start address as seen by CalculateChildAddress. The
                        // pieces add up to the way's span: 0x20 for the crossover plus 5 × 0x18 =
                        // 0x78 gives 0x98.
                        WayEqXOverSettings = AddField(new Way__EqXOverSettingsArea(this, CalculateChildAddress(0x7200), CalculateChildAddress(0x7220), 0));
                        // The fifth argument is blockIndex, set to 2 through 6, and the biquad
                        // keys put BlockIndex in the filter position; index runs separately from 0
                        // to 4. For example, the biquad with BlockIndex 4 in the way whose
                        // BlockIndex is 1 has the Q key "flexa.ways.1.eq.layers.0.filters.4.q".
                        WayEqBiQuad1Settings = AddField(new Way__EqBiQuad_SettingsArea(this, CalculateChildAddress(0x7220), CalculateChildAddress(0x7238), 0, 2));
                        WayEqBiQuad2Settings = AddField(new Way__EqBiQuad_SettingsArea(this, CalculateChildAddress(0x7238), CalculateChildAddress(0x7250), 1, 3));
                        WayEqBiQuad3Settings = AddField(new Way__EqBiQuad_SettingsArea(this, CalculateChildAddress(0x7250), CalculateChildAddress(0x7268), 2, 4));
                        WayEqBiQuad4Settings = AddField(new Way__EqBiQuad_SettingsArea(this, CalculateChildAddress(0x7268), CalculateChildAddress(0x7280), 3, 5));
                        WayEqBiQuad5Settings = AddField(new Way__EqBiQuad_SettingsArea(this, CalculateChildAddress(0x7280), CalculateChildAddress(0x7298), 4, 6));
                    }
                    /// <summary>
                    /// Groups the two crossover filters, which use fixed filter numbers in their
                    /// keys instead of a blockIndex.
                    /// </summary>
                    public class Way__EqXOverSettingsArea : MemoryAreaDetailed
                    {
                        public Way___HpFilterArea WayHpFilter { get; private set; }
                        public Way___LpFilterArea WayLpFilter { get; private set; }

                        public Way__EqXOverSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // The high-pass area sits at 0x7200–0x7210 and the low-pass area at
                            // 0x7210–0x7220, both 0x10 bytes, together filling the 0x20 crossover
                            // range.
                            WayHpFilter = AddField(new Way___HpFilterArea(this, CalculateChildAddress(0x7200), CalculateChildAddress(0x7210), 0));
                            WayLpFilter = AddField(new Way___LpFilterArea(this, CalculateChildAddress(0x7210), CalculateChildAddress(0x7220), 0));
                        }
                        public class Way___HpFilterArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed Enabled { get; private set; }
                            public MemoryAreaDetailed Type { get; private set; }
                            public MemoryAreaDetailed Slope { get; private set; }
                            public MemoryAreaDetailed Frequency { get; private set; }

                            public Way___HpFilterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Parent.Parent climbs from this filter past the crossover area to
                                // the Way_EqArea, so the way number matches the one the biquads
                                // get from Parent.BlockIndex. The high-pass filter is always
                                // filter 1 of layer 0 and its kind is stored under ".alignment".
                                // Slope and frequency are integers here, unlike the biquads' float
                                // slope.
                                Enabled = AddField(4, MemoryAreaDetailed.Types.Bool, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "1" + ".enable");
                                Type = AddField(4, MemoryAreaDetailed.Types.Int, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "1" + ".alignment");
                                Slope = AddField(4, MemoryAreaDetailed.Types.Int, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "1" + ".slope");
                                Frequency = AddField(4, MemoryAreaDetailed.Types.Int, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "1" + ".frequency");
                            }
                        }
                        public class Way___LpFilterArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed Enabled { get; private set; }
                            public MemoryAreaDetailed Type { get; private set; }
                            public MemoryAreaDetailed Slope { get; private set; }
                            public MemoryAreaDetailed Frequency { get; private set; }

                            public Way___LpFilterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Uses the same 16-byte layout of four 4-byte fields as the
                                // high-pass filter, but at filter number 18. Crossover filters 1
                                // and 18 therefore sit on either side of the biquads' filters 2 to
                                // 6 in the same layer.
                                Enabled = AddField(4, MemoryAreaDetailed.Types.Bool, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "18" + ".enable");
                                Type = AddField(4, MemoryAreaDetailed.Types.Int, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "18" + ".alignment");
                                Slope = AddField(4, MemoryAreaDetailed.Types.Int, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "18" + ".slope");
                                Frequency = AddField(4, MemoryAreaDetailed.Types.Int, "flexa" + ".ways." + Parent.Parent.BlockIndex + ".eq" + ".layers." + "0" + ".filters." + "18" + ".frequency");
                            }
                        }
                    }
                    public class Way__EqBiQuad_SettingsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Enabled { get; private set; }
                        public MemoryAreaDetailed Type { get; private set; }
                        public MemoryAreaDetailed Q { get; private set; }
                        public MemoryAreaDetailed Slope { get; private set; }
                        public MemoryAreaDetailed Frequency { get; private set; }
                        public MemoryAreaDetailed Gain { get; private set; }

                        public Way__EqBiQuad_SettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Six 4-byte fields give 24 bytes, the 0x18 each biquad receives. Only
                            // one Parent step is needed because a biquad sits directly under
                            // Way_EqArea. Type uses the ".type" key; Q, Slope and Gain are floats,
                            // while Frequency is an integer.
                            Enabled = AddField(4, MemoryAreaDetailed.Types.Bool, "flexa.ways." + Parent.BlockIndex + ".eq.layers." + "0" + ".filters." + BlockIndex + ".enable");
                            Type = AddField(4, MemoryAreaDetailed.Types.Int, "flexa.ways." + Parent.BlockIndex + ".eq.layers." + "0" + ".filters." + BlockIndex + ".type");
                            Q = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".eq.layers." + "0" + ".filters." + BlockIndex + ".q");
                            Slope = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".eq.layers." + "0" + ".filters." + BlockIndex + ".slope");
                            Frequency = AddField(4, MemoryAreaDetailed.Types.Int, "flexa.ways." + Parent.BlockIndex + ".eq.layers." + "0" + ".filters." + BlockIndex + ".frequency");
                            Gain = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".eq.layers." + "0" + ".filters." + BlockIndex + ".gain");
                        }
                    }
                }
            }
        }
    }
}
