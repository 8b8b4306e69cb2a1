/*
 * Describes the per-way part of the Mezzo memory map as a tree of MainBaseArea nodes. Each
 * constructor registers its children through AddField in one of two ways. Leaf values get a byte
 * width, a value type and usually an XmlId key of the form "flexa.ways.N...". Nested areas get
 * start and end addresses from CalculateChildAddress, plus an index and sometimes a blockIndex.
 * Leaf keys read the way number N from their own BlockIndex or an ancestor's. That works because
 * base(...) runs before each constructor body, so a parent's BlockIndex is already set when its
 * children are built.
 */
using System;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea : MainBaseArea
    {
        public partial class WaysArea : MainBaseArea
        {
            public partial class WayCommonSettingsArea : MainBaseArea
            {
                public partial class WayPolarityArea : MainBaseArea
                {
                    /// <summary>
                    /// Four polarity flags, one per way. The property names count from 1 while the
                    /// keys count from 0, so Way1Polarity maps to "flexa.ways.0.polarity.polarity".
                    /// Each Bool takes 4 bytes, 16 bytes in all.
                    /// </summary>
                    public WayPolarityArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        Way1Polarity = AddField(4, Types.Bool, XmlId: "flexa.ways.0.polarity.polarity");
                        Way2Polarity = AddField(4, Types.Bool, XmlId: "flexa.ways.1.polarity.polarity");
                        Way3Polarity = AddField(4, Types.Bool, XmlId: "flexa.ways.2.polarity.polarity");
                        Way4Polarity = AddField(4, Types.Bool, XmlId: "flexa.ways.3.polarity.polarity");
                    }
                }
                /// <summary>
                /// Per-way mute flags with the same shape as polarity: four 4-byte Bool fields (16
                /// bytes), keyed "flexa.ways.0.mute.mute" through "flexa.ways.3.mute.mute".
                /// </summary>
                public class WayMuteArea : MainBaseArea
                {
                    public MainBaseArea Way1Mute { get; private set; }
                    public MainBaseArea Way2Mute { get; private set; }
                    public MainBaseArea Way3Mute { get; private set; }
                    public MainBaseArea Way4Mute { get; private set; }
                    public WayMuteArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Only a width is passed per leaf field, not an offset.
                        Way1Mute = AddField(4, Types.Bool, XmlId: "flexa.ways.0.mute.mute");
                        Way2Mute = AddField(4, Types.Bool, XmlId: "flexa.ways.1.mute.mute");
                        Way3Mute = AddField(4, Types.Bool, XmlId: "flexa.ways.2.mute.mute");
                        Way4Mute = AddField(4, Types.Bool, XmlId: "flexa.ways.3.mute.mute");
                    }
                }
                /// <summary>
                /// Per-way display names. Each is a fixed 16-byte String slot, so the four slots
                /// take 64 bytes.
                /// </summary>
                public class WayNameArea : MainBaseArea
                {
                    public MainBaseArea WayNameWay1 { get; private set; }
                    public MainBaseArea WayNameWay2 { get; private set; }
                    public MainBaseArea WayNameWay3 { get; private set; }
                    public MainBaseArea WayNameWay4 { get; private set; }
                    public WayNameArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Unlike polarity and mute, the name key has no repeated trailing segment:
                        // it ends at ".name".
                        WayNameWay1 = AddField(16, Types.String, XmlId: "flexa.ways.0.name");
                        WayNameWay2 = AddField(16, Types.String, XmlId: "flexa.ways.1.name");
                        WayNameWay3 = AddField(16, Types.String, XmlId: "flexa.ways.2.name");
                        WayNameWay4 = AddField(16, Types.String, XmlId: "flexa.ways.3.name");
                    }
                }
                /// <summary>
                /// Per-way state values, each a 4-byte UInt32, 16 bytes in all, keyed
                /// "flexa.ways.N.state".
                /// </summary>
                public class WayStateArea : MainBaseArea
                {
                    public MainBaseArea WayStateWay1 { get; private set; }
                    public MainBaseArea WayStateWay2 { get; private set; }
                    public MainBaseArea WayStateWay3 { get; private set; }
                    public MainBaseArea WayStateWay4 { get; private set; }
                    public WayStateArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        WayStateWay1 = AddField(4, Types.UInt32, XmlId: "flexa.ways.0.state");
                        WayStateWay2 = AddField(4, Types.UInt32, XmlId: "flexa.ways.1.state");
                        WayStateWay3 = AddField(4, Types.UInt32, XmlId: "flexa.ways.2.state");
                        WayStateWay4 = AddField(4, Types.UInt32, XmlId: "flexa.ways.3.state");
                    }
                }
            }
            /// <summary>
            /// Holds the EQ of all four ways as four 152-byte blocks placed back to back:
            /// 29184–29336, 29336–29488, 29488–29640 and 29640–29792, 608 bytes in total. Each end
            /// address equals the next block's start.
            /// </summary>
            public class WayEqArea : MainBaseArea
            {
                public Way_EqArea Way1Eq { get; private set; }
                public Way_EqArea Way2Eq { get; private set; }
                public Way_EqArea Way3Eq { get; private set; }
                public Way_EqArea Way4Eq { get; private set; }
                public WayEqArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The last argument is the index 0..3 and no blockIndex is passed. The filter
                    // areas below build the way number in their keys from this Way_EqArea's
                    // BlockIndex.
                    Way1Eq = AddField(new Way_EqArea(this, CalculateChildAddress(29184), CalculateChildAddress(29336), 0));
                    Way2Eq = AddField(new Way_EqArea(this, CalculateChildAddress(29336), CalculateChildAddress(29488), 1));
                    Way3Eq = AddField(new Way_EqArea(this, CalculateChildAddress(29488), CalculateChildAddress(29640), 2));
                    Way4Eq = AddField(new Way_EqArea(this, CalculateChildAddress(29640), CalculateChildAddress(29792), 3));
                }
                /// <summary>
                /// One way's EQ: a 32-byte crossover followed by five 24-byte biquad sections. 32 +
                /// 5 × 24 = 152, which matches the span each instance is given above.
                /// </summary>
                public class Way_EqArea : MainBaseArea
                {
                    public WayEqXOverSettingsArea WayEqXOverSettings { get; private set; }
                    public WayEqBiQuad_SettingsArea WayEqBiQuad1Settings { get; private set; }
                    public WayEqBiQuad_SettingsArea WayEqBiQuad2Settings { get; private set; }
                    public WayEqBiQuad_SettingsArea WayEqBiQuad3Settings { get; private set; }
                    public WayEqBiQuad_SettingsArea WayEqBiQuad4Settings { get; private set; }
                    public WayEqBiQuad_SettingsArea WayEqBiQuad5Settings { get; private set; }
                    public Way_EqArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The crossover fills 29184–29216 and the biquads follow every 24 bytes:
                        // 29216, 29240, 29264, 29288 and 29312, ending at 29336.
                        WayEqXOverSettings = AddField(new WayEqXOverSettingsArea(this, CalculateChildAddress(29184), CalculateChildAddress(29216), 0));
                        // Biquads take index 0..4 and blockIndex 2..6. BlockIndex is the filter
                        // slot in their keys, so they map to filters 2–6, between the high-pass at
                        // slot 1 and the low-pass at slot 18. For example, WayEqBiQuad1Settings
                        // produces "flexa.ways.N.eq.layers.0.filters.2.enable".
                        WayEqBiQuad1Settings = AddField(new WayEqBiQuad_SettingsArea(this, CalculateChildAddress(29216), CalculateChildAddress(29240), 0, 2));
                        WayEqBiQuad2Settings = AddField(new WayEqBiQuad_SettingsArea(this, CalculateChildAddress(29240), CalculateChildAddress(29264), 1, 3));
                        WayEqBiQuad3Settings = AddField(new WayEqBiQuad_SettingsArea(this, CalculateChildAddress(29264), CalculateChildAddress(29288), 2, 4));
                        WayEqBiQuad4Settings = AddField(new WayEqBiQuad_SettingsArea(this, CalculateChildAddress(29288), CalculateChildAddress(29312), 3, 5));
                        WayEqBiQuad5Settings = AddField(new WayEqBiQuad_SettingsArea(this, CalculateChildAddress(29312), CalculateChildAddress(29336), 4, 6));
                    }
                    /// <summary>
                    /// Crossover pair: the high-pass at 29184–29200 and the low-pass at
                    /// 29200–29216, 16 bytes each.
                    /// </summary>
                    public class WayEqXOverSettingsArea : MainBaseArea
                    {
                        public Way_HpFilterArea WayHpFilter { get; private set; }
                        public Way_LpFilterArea WayLpFilter { get; private set; }
                        public WayEqXOverSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Both filters get index 0. Their filter slot in the key tells them
                            // apart, not their index.
                            WayHpFilter = AddField(new Way_HpFilterArea(this, CalculateChildAddress(29184), CalculateChildAddress(29200), 0));
                            WayLpFilter = AddField(new Way_LpFilterArea(this, CalculateChildAddress(29200), CalculateChildAddress(29216), 0));
                        }
                        /// <summary>
                        /// High-pass section: four 4-byte fields (Bool enable, then UInt32
                        /// alignment, slope and frequency) in EQ layer 0, filter slot 1.
                        /// </summary>
                        public class Way_HpFilterArea : MainBaseArea
                        {
                            public MainBaseArea Enabled { get; private set; }
                            public MainBaseArea Type { get; private set; }
                            public MainBaseArea Slope { get; private set; }
                            public MainBaseArea Frequency { get; private set; }
                            public Way_HpFilterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Parent here is the crossover area, so Parent.Parent is the
                                // Way_EqArea, and its BlockIndex gives the way number. If this
                                // class is moved directly under Way_EqArea, this must become
                                // Parent.BlockIndex, or the keys will carry the wrong block's
                                // number.
                                Enabled = AddField(4, Types.Bool, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.1.enable");
                                // The property named Type is stored under the key segment
                                // "alignment". Slope is a UInt32 here, while the biquad Slope is a
                                // Float.
                                Type = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.1.alignment");
                                Slope = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.1.slope");
                                Frequency = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.1.frequency");
                            }
                        }
                        /// <summary>
                        /// Low-pass section with the same four fields and types as the high-pass.
                        /// It differs only in using filter slot 18 in its keys.
                        /// </summary>
                        public class Way_LpFilterArea : MainBaseArea
                        {
                            public MainBaseArea Enabled { get; private set; }
                            public MainBaseArea Type { get; private set; }
                            public MainBaseArea Slope { get; private set; }
                            public MainBaseArea Frequency { get; private set; }
                            public Way_LpFilterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Uses the same Parent.Parent lookup for the way number as the
                                // high-pass, for the same nesting reason.
                                Enabled = AddField(4, Types.Bool, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.18.enable");
                                Type = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.18.alignment");
                                Slope = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.18.slope");
                                Frequency = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.Parent.BlockIndex + ".eq.layers.0.filters.18.frequency");
                            }
                        }
                    }
                    /// <summary>
                    /// One parametric biquad: six 4-byte fields, 24 bytes. Enable is a Bool, Type
                    /// and Frequency are UInt32, and Q, Slope and Gain are Float.
                    /// </summary>
                    public class WayEqBiQuad_SettingsArea : MainBaseArea
                    {
                        public MainBaseArea Enabled { get; private set; }
                        public MainBaseArea Type { get; private set; }
                        public MainBaseArea Q { get; private set; }
                        public MainBaseArea Slope { get; private set; }
                        public MainBaseArea Frequency { get; private set; }
                        public MainBaseArea Gain { get; private set; }
                        public WayEqBiQuad_SettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Parent is the Way_EqArea itself here, one level up, unlike the
                            // crossover filters. BlockIndex is this biquad's own value, 2..6, set
                            // by Way_EqArea. Both numbers go into the key, e.g. way 0, slot 3
                            // gives "flexa.ways.0.eq.layers.0.filters.3.enable".
                            Enabled = AddField(4, Types.Bool, XmlId: "flexa.ways." + Parent.BlockIndex + ".eq.layers.0.filters." + BlockIndex + ".enable");
                            Type = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.BlockIndex + ".eq.layers.0.filters." + BlockIndex + ".type");
                            Q = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".eq.layers.0.filters." + BlockIndex + ".q");
                            Slope = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".eq.layers.0.filters." + BlockIndex + ".slope");
                            Frequency = AddField(4, Types.UInt32, XmlId: "flexa.ways." + Parent.BlockIndex + ".eq.layers.0.filters." + BlockIndex + ".frequency");
                            Gain = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".eq.layers.0.filters." + BlockIndex + ".gain");
                        }
                    }
                }
            }
            /// <summary>
            /// Holds the limiters of all four ways as 48-byte blocks from 30464 to 30656, 192 bytes
            /// in total.
            /// </summary>
            public class WayLimitersArea : MainBaseArea
            {
                public Way_LimitersArea Way1Limiters { get; private set; }
                public Way_LimitersArea Way2Limiters { get; private set; }
                public Way_LimitersArea Way3Limiters { get; private set; }
                public Way_LimitersArea Way4Limiters { get; private set; }
                public WayLimitersArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The index 0..3 passed here is the only per-way argument. The limiter leaves
                    // below build their keys from this block's BlockIndex.
                    Way1Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(30464), CalculateChildAddress(30512), 0));
                    Way2Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(30512), CalculateChildAddress(30560), 1));
                    Way3Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(30560), CalculateChildAddress(30608), 2));
                    Way4Limiters = AddField(new Way_LimitersArea(this, CalculateChildAddress(30608), CalculateChildAddress(30656), 3));
                }
                /// <summary>
                /// One way's limiters: peak at 30464–30480, RMS at 30480–30496 and clip at
                /// 30496–30512. That is three 16-byte sections, 48 bytes.
                /// </summary>
                public class Way_LimitersArea : MainBaseArea
                {
                    public WayVoltagePeakLimiterArea WayVoltagePeakLimiter { get; private set; }
                    public WayVoltageRMSLimiterArea WayVoltageRMSLimiter { get; private set; }
                    public WayVoltageClipLimiterArea WayVoltageClipLimiter { get; private set; }
                    public Way_LimitersArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // All three limiters get index 0. Each is told apart by its key segment,
                        // not its index.
                        WayVoltagePeakLimiter = AddField(new WayVoltagePeakLimiterArea(this, CalculateChildAddress(30464), CalculateChildAddress(30480), 0));
                        WayVoltageRMSLimiter = AddField(new WayVoltageRMSLimiterArea(this, CalculateChildAddress(30480), CalculateChildAddress(30496), 0));
                        WayVoltageClipLimiter = AddField(new WayVoltageClipLimiterArea(this, CalculateChildAddress(30496), CalculateChildAddress(30512), 0));
                    }
                    /// <summary>
                    /// Peak limiter: a Bool enable and three Floats (threshold, attack time,
                    /// release time), 16 bytes, under "flexa.ways.N.peaklimiter".
                    /// </summary>
                    public class WayVoltagePeakLimiterArea : MainBaseArea
                    {
                        public MainBaseArea Enable { get; private set; }
                        public MainBaseArea Threshold { get; private set; }
                        public MainBaseArea AttackTime { get; private set; }
                        public MainBaseArea ReleaseTime { get; private set; }
                        public WayVoltagePeakLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Parent is the Way_LimitersArea, whose BlockIndex gives N. Moving
                            // this class one level deeper would need Parent.Parent, as in the
                            // crossover filters.
                            Enable = AddField(4, Types.Bool, XmlId: "flexa.ways." + Parent.BlockIndex + ".peaklimiter.enable");
                            Threshold = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".peaklimiter.threshold");
                            AttackTime = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".peaklimiter.attacktime");
                            ReleaseTime = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".peaklimiter.releasetime");
                        }
                    }
                    /// <summary>
                    /// RMS limiter with the same four fields as the peak limiter. Its keys use the
                    /// segment "voltagelimiter", not a name derived from the class, so a search by
                    /// class name will not find them.
                    /// </summary>
                    public class WayVoltageRMSLimiterArea : MainBaseArea
                    {
                        public MainBaseArea Enable { get; private set; }
                        public MainBaseArea Threshold { get; private set; }
                        public MainBaseArea AttackTime { get; private set; }
                        public MainBaseArea ReleaseTime { get; private set; }
                        public WayVoltageRMSLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Way number comes from Parent.BlockIndex, as in the peak limiter.
                            Enable = AddField(4, Types.Bool, XmlId: "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.enable");
                            Threshold = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.threshold");
                            AttackTime = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.attacktime");
                            ReleaseTime = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".voltagelimiter.releasetime");
                        }
                    }
                    /// <summary>
                    /// Clip limiter with the same four fields, keyed under
                    /// "flexa.ways.N.cliplimiter".
                    /// </summary>
                    public class WayVoltageClipLimiterArea : MainBaseArea
                    {
                        public MainBaseArea Enable { get; private set; }
                        public MainBaseArea Threshold { get; private set; }
                        public MainBaseArea AttackTime { get; private set; }
                        public MainBaseArea ReleaseTime { get; private set; }
                        public WayVoltageClipLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Way number comes from Parent.BlockIndex, as in the other two
                            // limiters.
                            Enable = AddField(4, Types.Bool, XmlId: "flexa.ways." + Parent.BlockIndex + ".cliplimiter.enable");
                            Threshold = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".cliplimiter.threshold");
                            AttackTime = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".cliplimiter.attacktime");
                            ReleaseTime = AddField(4, Types.Float, XmlId: "flexa.ways." + Parent.BlockIndex + ".cliplimiter.releasetime");
                        }
                    }
                }
            }
            /// <summary>
            /// Holds damping control for all four ways as 16-byte blocks from 30800 to 30864.
            /// DiagnosticArea's first child starts at 30864, right where this range ends.
            /// </summary>
            public class WayDampingControlArea : MainBaseArea
            {
                public Way_DampingControlArea Way1DampingControl { get; private set; }
                public Way_DampingControlArea Way2DampingControl { get; private set; }
                public Way_DampingControlArea Way3DampingControl { get; private set; }
                public Way_DampingControlArea Way4DampingControl { get; private set; }
                public WayDampingControlArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Each block gets index 0..3. Its leaf fields build their keys from the
                    // block's own BlockIndex, not a parent's.
                    Way1DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(30800), CalculateChildAddress(30816), 0));
                    Way2DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(30816), CalculateChildAddress(30832), 1));
                    Way3DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(30832), CalculateChildAddress(30848), 2));
                    Way4DampingControl = AddField(new Way_DampingControlArea(this, CalculateChildAddress(30848), CalculateChildAddress(30864), 3));
                }
                /// <summary>
                /// One way's damping control: 4 bytes enable + 4 bytes value + 8 spare bytes = 16
                /// bytes, matching the span given above.
                /// </summary>
                public class Way_DampingControlArea : MainBaseArea
                {
                    public MainBaseArea WayDampingControlEnable { get; private set; }
                    public MainBaseArea WayDampingControlValue { get; private set; }
                    public MainBaseArea WayDampingControlSpare { get; private set; }
                    public Way_DampingControlArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Reads its own BlockIndex, not Parent.BlockIndex, because these leaves
                        // sit directly in the per-way block with no grouping area in between.
                        WayDampingControlEnable = AddField(4, Types.Bool, XmlId: "flexa.ways." + BlockIndex + ".dampingcontrol.enable");
                        // The property named Value is stored under the key segment
                        // "dampingfactor", as a Float.
                        WayDampingControlValue = AddField(4, Types.Float, XmlId: "flexa.ways." + BlockIndex + ".dampingcontrol.dampingfactor");
                        // Has no XmlId, so it is tied to no key. It fills the last 8 bytes so the
                        // three fields add up to the 16-byte span.
                        WayDampingControlSpare = AddField(8, Types.ByteArray);
                    }
                }
            }
            public partial class DiagnosticArea : MainBaseArea
            {
                public DiagnosticPilotToneGeneratorArea DiagnosticPilotToneGenerator { get; private set; }
                public DiagnosticPilotToneArea DiagnosticPilotTone { get; private set; }
                public DiagnosticLoadMonitorArea DiagnosticLoadMonitor { get; private set; }
                public DiagnosticLoadDetectArea DiagnosticLoadDetect { get; private set; }
                /// <summary>
                /// Diagnostics area whose four children sit back to back from 30864 to 31040, 176
                /// bytes. The sizes are 36 (pilot tone generator), 52 (pilot tone), 52 (load
                /// monitor) and 36 (load detect).
                /// </summary>
                public DiagnosticArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Each child gets index 0 because there is one instance of each, not one per
                    // way.
                    DiagnosticPilotToneGenerator = AddField(new DiagnosticPilotToneGeneratorArea(this, CalculateChildAddress(30864), CalculateChildAddress(30900), 0));
                    DiagnosticPilotTone = AddField(new DiagnosticPilotToneArea(this, CalculateChildAddress(30900), CalculateChildAddress(30952), 0));
                    DiagnosticLoadMonitor = AddField(new DiagnosticLoadMonitorArea(this, CalculateChildAddress(30952), CalculateChildAddress(31004), 0));
                    DiagnosticLoadDetect = AddField(new DiagnosticLoadDetectArea(this, CalculateChildAddress(31004), CalculateChildAddress(31040), 0));
                }
                public partial class DiagnosticPilotToneGeneratorArea : MainBaseArea
                {
                    /// <summary>
                    /// Pilot tone generator settings, split into separate area types for enable,
                    /// frequency and amplitude. Together they fill the 36-byte span 30864–30900
                    /// that DiagnosticArea assigns.
                    /// </summary>
                    public WayPilotToneGeneratorEnableArea WayPilotToneGeneratorEnable { get; private set; }
                    public WayPilotToneGeneratorFrequencyArea WayPilotToneGeneratorFrequency { get; private set; }
                    public WayPilotToneGeneratorAmplitudeArea WayPilotToneGeneratorAmplitude { get; private set; }
                }
            }
        }
    }
}
