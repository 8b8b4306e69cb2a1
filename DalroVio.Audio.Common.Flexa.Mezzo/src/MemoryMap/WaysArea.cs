/*
 * Maps the way-related settings from 28672 to 31184 into nested memory areas. The WaysArea
 * constructor lays out seven child areas in ascending order and puts AddSpace gaps between some of
 * them, so each next child starts where the previous one ended plus the gap. Six of the children
 * also receive a crc.flexa.* string. WayCommonSettingsArea splits its 160-wide span into seven
 * per-property areas, and each of those registers four fields, one per way, in way order. The keys
 * use a zero-based way index, so Way1 corresponds to flexa.ways.0.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            /// <summary>
            /// Children are added in strictly ascending address order, and each AddSpace length
            /// equals the gap up to the next child's start. For example, WayCommonSettings ends at
            /// 28832, and 28832 + 352 = 29184, the start of WayEq. Changing a child's range
            /// therefore means keeping the neighbouring AddSpace length in step.
            /// </summary>
            public WaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // This child is 160 wide (28832 − 28672), and crc.flexa.waycommon is passed with
                // it as the second argument.
                WayCommonSettings = AddField(new WayCommonSettingsArea(this, CalculateChildAddress(28672), CalculateChildAddress(28832)), "crc.flexa.waycommon");
                // Gap of 352, from 28832 up to 29184.
                AddSpace(352);
                // WayEq spans 608 (29792 − 29184).
                WayEq = AddField(new WayEqArea(this, CalculateChildAddress(29184), CalculateChildAddress(29792)), "crc.flexa.wayeq");
                // 29792 + 672 = 30464, the start of WayLimiters.
                AddSpace(672);
                // WayLimiters spans 192, ending at 30656.
                WayLimiters = AddField(new WayLimitersArea(this, CalculateChildAddress(30464), CalculateChildAddress(30656)), "crc.flexa.waylimiters");
                // 30656 + 144 = 30800, where WayDampingControl begins.
                AddSpace(144);
                // The next three children are contiguous, so no AddSpace calls sit between them;
                // 30864 and 31040 are shared boundaries.
                WayDampingControl = AddField(new WayDampingControlArea(this, CalculateChildAddress(30800), CalculateChildAddress(30864)), "crc.flexa.waydamping");
                // Diagnostic spans 176, from 30864 to 31040.
                Diagnostic = AddField(new DiagnosticArea(this, CalculateChildAddress(30864), CalculateChildAddress(31040)), "crc.flexa.waydiagnostic");
                AutoSetupApply = AddField(new AutoSetupApplyArea(this, CalculateChildAddress(31040), CalculateChildAddress(31056)), "crc.flexa.wayautosetupapply");
                // 31056 + 112 = 31168, the start of the last child.
                AddSpace(112);
                // Unlike the six children before it, this 16-wide area is added without a crc
                // string. Its end, 31184, is the highest address set up in this constructor.
                WayLoadMonitorSensibilitySettings = AddField(new WayLoadMonitorSensibilitySettingsArea(this, CalculateChildAddress(31168), CalculateChildAddress(31184)));
            }
            /// <summary>
            /// These properties have private setters and are assigned only in the constructor
            /// above.
            /// </summary>
            public WayCommonSettingsArea WayCommonSettings       { get; private set; }
            public WayEqArea WayEq                     { get; private set; }
            public WayLimitersArea WayLimiters             { get; private set; }
            public WayDampingControlArea WayDampingControl        { get; private set; }
            public DiagnosticArea Diagnostic                { get; private set; }
            public AutoSetupApplyArea AutoSetupApply            { get; private set; }
            public WayLoadMonitorSensibilitySettingsArea WayLoadMonitorSensibilitySettings { get; private set; }

            public partial class WayCommonSettingsArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Child addresses use the same numbering as the parent's range, starting at 28672.
                /// The seven children sit back to back, and 5 × 16 + 64 + 16 = 160 matches the
                /// width of this area.
                /// </summary>
                public WayCommonSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    IsAutosetupable = AddField(new IsAutosetupableArea(this, CalculateChildAddress(28672), CalculateChildAddress(28688)));
                    WayGain         = AddField(new WayGainArea(this, CalculateChildAddress(28688), CalculateChildAddress(28704)));
                    WayDelay        = AddField(new WayDelayArea(this, CalculateChildAddress(28704), CalculateChildAddress(28720)));
                    WayPolarity     = AddField(new WayPolarityArea(this, CalculateChildAddress(28720), CalculateChildAddress(28736)));
                    WayMute         = AddField(new WayMuteArea(this, CalculateChildAddress(28736), CalculateChildAddress(28752)));
                    // WayName is the one wider span: 64, for four 16-wide name strings.
                    WayName         = AddField(new WayNameArea(this, CalculateChildAddress(28752), CalculateChildAddress(28816)));
                    // WayState takes the last 16, ending at 28832, where WayCommonSettings ends in
                    // the parent.
                    WayState        = AddField(new WayStateArea(this, CalculateChildAddress(28816), CalculateChildAddress(28832)));
                }

                public IsAutosetupableArea IsAutosetupable { get; private set; }
                public WayGainArea WayGain         { get; private set; }
                public WayDelayArea WayDelay        { get; private set; }
                public WayPolarityArea WayPolarity     { get; private set; }
                public WayMuteArea WayMute         { get; private set; }
                public WayNameArea WayName         { get; private set; }
                public WayStateArea WayState        { get; private set; }

                /// <summary>
                /// Holds four per-way Boolean fields, each 4 wide. Unlike every other area in this
                /// file, its AddField calls receive no key string.
                /// </summary>
                public class IsAutosetupableArea: MemoryAreaDetailed
                {
                    public IsAutosetupableArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Fields are registered in way order, with Way1 first.
                        Way1IsAutosetupable = AddField(4, Types.Boolean);
                        Way2IsAutosetupable = AddField(4, Types.Boolean);
                        Way3IsAutosetupable = AddField(4, Types.Boolean);
                        Way4IsAutosetupable = AddField(4, Types.Boolean);
                    }

                    public MemoryAreaDetailed Way1IsAutosetupable { get; private set; }
                    public MemoryAreaDetailed Way2IsAutosetupable { get; private set; }
                    public MemoryAreaDetailed Way3IsAutosetupable { get; private set; }
                    public MemoryAreaDetailed Way4IsAutosetupable { get; private set; }
                }

                /// <summary>
                /// Per-way gain values, registered as Types.Double with width 4.
                /// </summary>
                public class WayGainArea : MemoryAreaDetailed
                {
                    public WayGainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Keys follow flexa.ways.N.gain.gain, with N from 0 to 3.
                        Way1Gain =  AddField(4, Types.Double, "flexa.ways.0.gain.gain");
                        Way2Gain =  AddField(4, Types.Double, "flexa.ways.1.gain.gain");
                        Way3Gain =  AddField(4, Types.Double, "flexa.ways.2.gain.gain");
                        Way4Gain =  AddField(4, Types.Double, "flexa.ways.3.gain.gain");
                    }

                    public MemoryAreaDetailed Way1Gain { get; private set; }
                    public MemoryAreaDetailed Way2Gain { get; private set; }
                    public MemoryAreaDetailed Way3Gain { get; private set; }
                    public MemoryAreaDetailed Way4Gain { get; private set; }
                }

                /// <summary>
                /// Per-way delay values, in the same 4-wide Types.Double layout as WayGainArea.
                /// </summary>
                public class WayDelayArea : MemoryAreaDetailed
                {
                    public WayDelayArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Keys follow flexa.ways.N.delay.delay.
                        Way1Delay = AddField(4, Types.Double, "flexa.ways.0.delay.delay");
                        Way2Delay = AddField(4, Types.Double, "flexa.ways.1.delay.delay");
                        Way3Delay = AddField(4, Types.Double, "flexa.ways.2.delay.delay");
                        Way4Delay = AddField(4, Types.Double, "flexa.ways.3.delay.delay");
                    }

                    public MemoryAreaDetailed Way1Delay { get; private set; }
                    public MemoryAreaDetailed Way2Delay { get; private set; }
                    public MemoryAreaDetailed Way3Delay { get; private set; }
                    public MemoryAreaDetailed Way4Delay { get; private set; }
                }

                /// <summary>
                /// Per-way polarity flags, stored as 4-wide Booleans, 16 in total.
                /// </summary>
                public class WayPolarityArea : MemoryAreaDetailed
                {
                    public WayPolarityArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Keys follow flexa.ways.N.polarity.polarity.
                        Way1Polarity = AddField(4, Types.Boolean, "flexa.ways.0.polarity.polarity");
                        Way2Polarity = AddField(4, Types.Boolean, "flexa.ways.1.polarity.polarity");
                        Way3Polarity = AddField(4, Types.Boolean, "flexa.ways.2.polarity.polarity");
                        Way4Polarity = AddField(4, Types.Boolean, "flexa.ways.3.polarity.polarity");
                    }

                    public MemoryAreaDetailed Way1Polarity { get; private set; }
                    public MemoryAreaDetailed Way2Polarity { get; private set; }
                    public MemoryAreaDetailed Way3Polarity { get; private set; }
                    public MemoryAreaDetailed Way4Polarity { get; private set; }
                }

                /// <summary>
                /// Per-way mute flags, laid out like WayPolarityArea.
                /// </summary>
                public class WayMuteArea : MemoryAreaDetailed
                {
                    public WayMuteArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Keys follow flexa.ways.N.mute.mute.
                        Way1Mute = AddField(4, Types.Boolean, "flexa.ways.0.mute.mute");
                        Way2Mute = AddField(4, Types.Boolean, "flexa.ways.1.mute.mute");
                        Way3Mute = AddField(4, Types.Boolean, "flexa.ways.2.mute.mute");
                        Way4Mute = AddField(4, Types.Boolean, "flexa.ways.3.mute.mute");
                    }

                    public MemoryAreaDetailed Way1Mute { get; private set; }
                    public MemoryAreaDetailed Way2Mute { get; private set; }
                    public MemoryAreaDetailed Way3Mute { get; private set; }
                    public MemoryAreaDetailed Way4Mute { get; private set; }
                }

                /// <summary>
                /// Names of the four ways, each a 16-wide string, giving 4 × 16 = 64 over 28752 to
                /// 28816.
                /// </summary>
                public class WayNameArea : MemoryAreaDetailed
                {
                    public WayNameArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // This key is flexa.ways.N.name, without the repeated final segment that
                        // the gain, delay, polarity and mute keys use.
                        WayNameWay1 = AddField(16, Types.String, "flexa.ways.0.name");
                        WayNameWay2 = AddField(16, Types.String, "flexa.ways.1.name");
                        WayNameWay3 = AddField(16, Types.String, "flexa.ways.2.name");
                        WayNameWay4 = AddField(16, Types.String, "flexa.ways.3.name");
                    }

                    public MemoryAreaDetailed WayNameWay1 { get; private set; }
                    public MemoryAreaDetailed WayNameWay2 { get; private set; }
                    public MemoryAreaDetailed WayNameWay3 { get; private set; }
                    public MemoryAreaDetailed WayNameWay4 { get; private set; }
                }

                public partial class WayStateArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Four per-way state entries belonging to the 16-wide span from 28816 to 28832
                    /// that WayCommonSettingsArea assigns to this area.
                    /// </summary>
                    public MemoryAreaDetailed WayStateWay1 { get; private set; }
                    public MemoryAreaDetailed WayStateWay2 { get; private set; }
                    public MemoryAreaDetailed WayStateWay3 { get; private set; }
                    public MemoryAreaDetailed WayStateWay4 { get; private set; }
                }
            }
        }
    }
}
