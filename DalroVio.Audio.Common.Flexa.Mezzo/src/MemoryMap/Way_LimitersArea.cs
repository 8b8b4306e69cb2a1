/*
 * Maps the limiter block for the four ways. WayLimitersArea splits 0x7700–0x77C0 into four
 * 0x30-byte ranges, one Way_LimitersArea per way. Each Way_LimitersArea divides its range into
 * peak, RMS and clip limiter areas of 0x10 bytes each. Every limiter area holds the same four
 * 4-byte fields, a bool enable plus float threshold, attack time and release time, added through
 * AddField with keys of the form "flexa.ways.N.<limiter>.<field>". N is read from the enclosing
 * Way_LimitersArea's BlockIndex, so the way number in the keys follows that area and not the
 * limiter area itself.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            public class WayLimitersArea : MemoryAreaDetailed
            {
                public Way_LimitersArea Way1Limiters { get; private set; }
                public Way_LimitersArea Way2Limiters { get; private set; }
                public Way_LimitersArea Way3Limiters { get; private set; }
                public Way_LimitersArea Way4Limiters { get; private set; }

                public WayLimitersArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // There are four ranges of 0x30 (48) bytes each, starting at 0x7700, 0x7730,
                    // 0x7760 and 0x7790 and ending at 0x77C0, which is 0x7700 + 4 × 0x30. The last
                    // argument is index 0 to 3, and blockIndex stays null.
                    Way1Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(0x7700), CalculateChildAddress(0x7730), 0));
                    Way2Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(0x7730), CalculateChildAddress(0x7760), 1));
                    Way3Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(0x7760), CalculateChildAddress(0x7790), 2));
                    Way4Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(0x7790), CalculateChildAddress(0x77C0), 3));
                }
                /// <summary>
                /// Holds one way's limiters as three sibling areas in the fixed order peak, RMS,
                /// clip, each 0x10 bytes long.
                /// </summary>
                public class Way_LimitersArea : MemoryAreaDetailed
                {
                    public Way__VoltagePeakLimiterArea WayVoltagePeakLimiter { get; private set; }
                    public Way__VoltageRMSLimiterArea WayVoltageRMSLimiter { get; private set; }
                    public Way__VoltageClipLimiterArea WayVoltageClipLimiter { get; private set; }

                    public Way_LimitersArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Every Way_LimitersArea builds its three children from the same
                        // constants, the first way's addresses, so the ways differ only through
                        // each instance's own start address as used by CalculateChildAddress. Each
                        // child gets index 0, and the three 0x10 ranges add up to the 0x30 span.
                        WayVoltagePeakLimiter = AddField(new Way__VoltagePeakLimiterArea(this, CalculateChildAddress(0x7700), CalculateChildAddress(0x7710), 0));
                        WayVoltageRMSLimiter = AddField(new Way__VoltageRMSLimiterArea(this, CalculateChildAddress(0x7710), CalculateChildAddress(0x7720), 0));
                        WayVoltageClipLimiter = AddField(new Way__VoltageClipLimiterArea(this, CalculateChildAddress(0x7720), CalculateChildAddress(0x7730), 0));
                    }
                    public class Way__VoltagePeakLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Enable { get; private set; }
                        public MemoryAreaDetailed Threshold { get; private set; }
                        public MemoryAreaDetailed AttackTime { get; private set; }
                        public MemoryAreaDetailed ReleaseTime { get; private set; }

                        public Way__VoltagePeakLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Parent here is the Way_LimitersArea, so its BlockIndex supplies the
                            // way number. The four 4-byte fields fill the 0x10 range, with enable
                            // first.
                            Enable = AddField(4, MemoryAreaDetailed.Types.Bool, "flexa.ways." + Parent.BlockIndex + ".peaklimiter.enable");
                            Threshold = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".peaklimiter.threshold");
                            AttackTime = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".peaklimiter.attacktime");
                            ReleaseTime = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".peaklimiter.releasetime");
                        }
                    }
                    public class Way__VoltageRMSLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Enable { get; private set; }
                        public MemoryAreaDetailed Threshold { get; private set; }
                        public MemoryAreaDetailed AttackTime { get; private set; }
                        public MemoryAreaDetailed ReleaseTime { get; private set; }

                        public Way__VoltageRMSLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // This RMS area writes its keys under "voltagelimiter", not
                            // "rmslimiter", so code that looks up RMS limiter settings by key has
                            // to use that prefix.
                            Enable = AddField(4, MemoryAreaDetailed.Types.Bool, "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.enable");
                            Threshold = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.threshold");
                            AttackTime = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.attacktime");
                            ReleaseTime = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.releasetime");
                        }
                    }
                    public class Way__VoltageClipLimiterArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed Enable { get; private set; }
                        public MemoryAreaDetailed Threshold { get; private set; }
                        public MemoryAreaDetailed AttackTime { get; private set; }
                        public MemoryAreaDetailed ReleaseTime { get; private set; }

                        public Way__VoltageClipLimiterArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Has the same four fields and 16-byte size as the peak and RMS areas;
                            // the key prefix "cliplimiter" is the only difference between the
                            // three constructors.
                            Enable = AddField(4, MemoryAreaDetailed.Types.Bool, "flexa.ways." + Parent.BlockIndex + ".cliplimiter.enable");
                            Threshold = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".cliplimiter.threshold");
                            AttackTime = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".cliplimiter.attacktime");
                            ReleaseTime = AddField(4, MemoryAreaDetailed.Types.Float, "flexa.ways." + Parent.BlockIndex + ".cliplimiter.releasetime");
                        }
                    }
                }
            }
        }
    }
}
