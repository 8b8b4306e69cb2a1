/*
 * Lays out per-way diagnostic and auto-setup settings, plus a Dante routing block, as a tree of
 * MainBaseArea nodes bound to fixed numeric ranges. Each group constructor builds its child areas
 * from a start and end number passed through CalculateChildAddress and registers each with
 * AddField. Each leaf area then registers four fields, one per way or output, giving a byte count,
 * a value type and, in most cases, a dotted key string. The ranges are contiguous: each child's
 * end number is the next child's start, so the diagnostic groups and the auto-setup gains form one
 * unbroken run from 30864 to 31056. The code only declares layout in constructors; nothing here
 * reads or writes values.
 */
namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea : MainBaseArea
    {
        public partial class WaysArea : MainBaseArea
        {
            public partial class DiagnosticArea : MainBaseArea
            {
                public partial class DiagnosticPilotToneGeneratorArea : MainBaseArea
                {
                        /// <summary>
                        /// Splits 30864 to 30900 into three adjacent children: one 4-byte block of
                        /// enable flags, then two 16-byte blocks of floats. The end bound passed
                        /// for each child is the start bound of the next, so moving one boundary
                        /// means moving its neighbour too.
                        /// </summary>
                        public DiagnosticPilotToneGeneratorArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                // The span is 30868 − 30864 = 4, which is exactly the four 1-byte Bool fields the
                // enable area registers, one per way.
                WayPilotToneGeneratorEnable = AddField(new WayPilotToneGeneratorEnableArea(this, CalculateChildAddress(30864), CalculateChildAddress(30868)));
                // The span is 30884 − 30868 = 16, which matches the four 4-byte Float fields the
                // frequency area adds.
                WayPilotToneGeneratorFrequency = AddField(new WayPilotToneGeneratorFrequencyArea(this, CalculateChildAddress(30868), CalculateChildAddress(30884)));
                // Ends at 30900, the same number at which DiagnosticPilotToneArea places its first
                // child, so the two groups sit back to back with no gap.
                WayPilotToneGeneratorAmplitude = AddField(new WayPilotToneGeneratorAmplitudeArea(this, CalculateChildAddress(30884), CalculateChildAddress(30900)));
                }

                    /// <summary>
                    /// Holds one on/off flag per way for the pilot tone generator. Each AddField
                    /// call passes a 1-byte size, the Bool type and the key of a single way.
                    /// </summary>
                    public class WayPilotToneGeneratorEnableArea : MainBaseArea
                    {
/// <summary>
/// Property names count ways from 1 while the keys count from 0, so Way1 pairs with index 0 and
/// Way4 with index 3.
/// </summary>
public MainBaseArea Way1PilotToneGeneratorEnable { get; private set; }
public MainBaseArea Way2PilotToneGeneratorEnable { get; private set; }
public MainBaseArea Way3PilotToneGeneratorEnable { get; private set; }
public MainBaseArea Way4PilotToneGeneratorEnable { get; private set; }
                        /// <summary>
                        /// The four calls run in way order and use 4 × 1 = 4 bytes in total, the
                        /// same width the parent gives this area (30864 to 30868).
                        /// </summary>
                        public WayPilotToneGeneratorEnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
// Each result goes into a property with a private setter, so within this class the constructor is
// the only place a value is assigned.
Way1PilotToneGeneratorEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.0.pilottonegenerator.enable");
Way2PilotToneGeneratorEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.1.pilottonegenerator.enable");
Way3PilotToneGeneratorEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.2.pilottonegenerator.enable");
Way4PilotToneGeneratorEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.3.pilottonegenerator.enable");
                        }
                    }
                    /// <summary>
                    /// Stores the per-way frequency of the pilot tone generator as four 4-byte
                    /// floats.
                    /// </summary>
                    public class WayPilotToneGeneratorFrequencyArea : MainBaseArea
                    {
public MainBaseArea Way1PilotToneGeneratorFrequency { get; private set; }
public MainBaseArea Way2PilotToneGeneratorFrequency { get; private set; }
public MainBaseArea Way3PilotToneGeneratorFrequency { get; private set; }
public MainBaseArea Way4PilotToneGeneratorFrequency { get; private set; }
                        /// <summary>
                        /// The fields take 4 × 4 = 16 bytes in total, which matches the 30868 to
                        /// 30884 span. A fifth way or a different size would no longer agree with
                        /// the bounds the parent passes in.
                        /// </summary>
                        public WayPilotToneGeneratorFrequencyArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
// Key index 0 pairs with the Way1 property here, as it does in every keyed leaf area of this file.
Way1PilotToneGeneratorFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.pilottonegenerator.frequency");
Way2PilotToneGeneratorFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.pilottonegenerator.frequency");
Way3PilotToneGeneratorFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.pilottonegenerator.frequency");
Way4PilotToneGeneratorFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.pilottonegenerator.frequency");
                        }
                    }
                    /// <summary>
                    /// Stores the per-way amplitude for the generator as four floats filling 30884
                    /// to 30900. This is the last block of the generator group.
                    /// </summary>
                    public class WayPilotToneGeneratorAmplitudeArea : MainBaseArea
                    {
public MainBaseArea Way1PilotToneGeneratorAmplitude { get; private set; }
public MainBaseArea Way2PilotToneGeneratorAmplitude { get; private set; }
public MainBaseArea Way3PilotToneGeneratorAmplitude { get; private set; }
public MainBaseArea Way4PilotToneGeneratorAmplitude { get; private set; }
                        /// <summary>
                        /// The sizes add up to 4 × 4 = 16, the width of 30884 to 30900.
                        /// </summary>
                        public WayPilotToneGeneratorAmplitudeArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
// The keys differ from the frequency block only in their last segment, amplitude instead of
// frequency.
Way1PilotToneGeneratorAmplitude = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.pilottonegenerator.amplitude");
Way2PilotToneGeneratorAmplitude = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.pilottonegenerator.amplitude");
Way3PilotToneGeneratorAmplitude = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.pilottonegenerator.amplitude");
Way4PilotToneGeneratorAmplitude = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.pilottonegenerator.amplitude");
                        }
                    }
                }
                /// <summary>
                /// Groups the per-way pilot-tone settings: an enable block followed by frequency,
                /// lowth and highth float blocks, occupying 30900 to 30952.
                /// </summary>
                public class DiagnosticPilotToneArea : MainBaseArea
                {
                        /// <summary>
                        /// The first child starts at 30900, exactly where the generator group's
                        /// amplitude block ends. The four children cover 4 + 16 + 16 + 16 = 52
                        /// bytes, ending at 30952.
                        /// </summary>
                        public DiagnosticPilotToneArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                {WayPilotToneEnable = AddField(new WayPilotToneEnableArea(this, CalculateChildAddress(30900), CalculateChildAddress(30904)));
// Begins at 30904, right after the 4-byte enable block, and holds four floats, 16 bytes.
WayPilotToneFrequency = AddField(new WayPilotToneFrequencyArea(this, CalculateChildAddress(30904), CalculateChildAddress(30920)));
// Spans 30920 to 30936 and sits between the frequency and highth blocks.
WayPilotToneLowth = AddField(new WayPilotToneLowthArea(this, CalculateChildAddress(30920), CalculateChildAddress(30936)));
// Spans 30936 to 30952. Its end is the start of the load-monitor group.
WayPilotToneHighth = AddField(new WayPilotToneHighthArea(this, CalculateChildAddress(30936), CalculateChildAddress(30952)));
                }
/// <summary>
/// Each property is set once in the constructor above and exposes that child's four per-way fields.
/// </summary>
public WayPilotToneEnableArea WayPilotToneEnable { get; private set; }
public WayPilotToneFrequencyArea WayPilotToneFrequency { get; private set; }
public WayPilotToneLowthArea WayPilotToneLowth { get; private set; }
public WayPilotToneHighthArea WayPilotToneHighth { get; private set; }

                    /// <summary>
                    /// Holds one flag per way, keyed under pilottone rather than
                    /// pilottonegenerator, at 30900 to 30904. These are distinct keys and addresses
                    /// from the generator flags.
                    /// </summary>
                    public class WayPilotToneEnableArea : MainBaseArea
                    {
public MainBaseArea Way1PilotToneEnable { get; private set; }
public MainBaseArea Way2PilotToneEnable { get; private set; }
public MainBaseArea Way3PilotToneEnable { get; private set; }
public MainBaseArea Way4PilotToneEnable { get; private set; }
                        /// <summary>
                        /// Four 1-byte Bool fields fill the 4-byte span between 30900 and 30904.
                        /// </summary>
                        public WayPilotToneEnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
// Index 0 in the key belongs to Way1, so the key and property numbers differ by one.
Way1PilotToneEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.0.pilottone.enable");
Way2PilotToneEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.1.pilottone.enable");
Way3PilotToneEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.2.pilottone.enable");
Way4PilotToneEnable = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.3.pilottone.enable");
                        }
                    }
                    /// <summary>
                    /// Stores the pilot-tone frequency per way as four 4-byte floats, 30904 to
                    /// 30920.
                    /// </summary>
                    public class WayPilotToneFrequencyArea : MainBaseArea
                    {
public MainBaseArea Way1PilotToneFrequency { get; private set; }
public MainBaseArea Way2PilotToneFrequency { get; private set; }
public MainBaseArea Way3PilotToneFrequency { get; private set; }
public MainBaseArea Way4PilotToneFrequency { get; private set; }
                        /// <summary>
                        /// The fields use 4 × 4 = 16 bytes, matching the parent's span.
                        /// </summary>
                        public WayPilotToneFrequencyArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
Way1PilotToneFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.pilottone.frequency");
Way2PilotToneFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.pilottone.frequency");
Way3PilotToneFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.pilottone.frequency");
Way4PilotToneFrequency = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.pilottone.frequency");
                        }
                    }
                    /// <summary>
                    /// Stores four per-way floats keyed ...pilottone.lowth at 30920 to 30936.
                    /// </summary>
                    public class WayPilotToneLowthArea : MainBaseArea
                    {
public MainBaseArea Way1PilotToneLowth { get; private set; }
public MainBaseArea Way2PilotToneLowth { get; private set; }
public MainBaseArea Way3PilotToneLowth { get; private set; }
public MainBaseArea Way4PilotToneLowth { get; private set; }
                        /// <summary>
                        /// The byte counts total 16 and agree with the 30920 to 30936 range.
                        /// </summary>
                        public WayPilotToneLowthArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
Way1PilotToneLowth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.pilottone.lowth");
Way2PilotToneLowth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.pilottone.lowth");
Way3PilotToneLowth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.pilottone.lowth");
Way4PilotToneLowth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.pilottone.lowth");
                        }
                    }
                    /// <summary>
                    /// Stores four per-way floats keyed ...pilottone.highth at 30936 to 30952, the
                    /// last block of the pilot-tone group.
                    /// </summary>
                    public class WayPilotToneHighthArea : MainBaseArea
                    {
public MainBaseArea Way1PilotToneHighth { get; private set; }
public MainBaseArea Way2PilotToneHighth { get; private set; }
public MainBaseArea Way3PilotToneHighth { get; private set; }
public MainBaseArea Way4PilotToneHighth { get; private set; }
                        /// <summary>
                        /// The byte counts total 16, so the group ends exactly at 30952.
                        /// </summary>
                        public WayPilotToneHighthArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
Way1PilotToneHighth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.pilottone.highth");
Way2PilotToneHighth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.pilottone.highth");
Way3PilotToneHighth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.pilottone.highth");
Way4PilotToneHighth = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.pilottone.highth");
                        }
                    }
                }
                /// <summary>
                /// Has the same four-part shape as the pilot-tone group (enable, frequency, lowth,
                /// highth), placed at 30952 to 31004 and keyed under loadmonitor.
                /// </summary>
                public class DiagnosticLoadMonitorArea : MainBaseArea
                {
                        /// <summary>
                        /// Starts at 30952, the pilot-tone group's end, and again covers 4 + 16 +
                        /// 16 + 16 = 52 bytes.
                        /// </summary>
                        public DiagnosticLoadMonitorArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                {WayLoadMonitorEnable = AddField(new WayLoadMonitorEnableArea(this, CalculateChildAddress(30952), CalculateChildAddress(30956)));
// Spans 30956 to 30972, starting right after the 4-byte enable block.
WayLoadMonitorFrequency = AddField(new WayLoadMonitorFrequencyArea(this, CalculateChildAddress(30956), CalculateChildAddress(30972)));
// Spans 30972 to 30988.
WayLoadMonitorLowth = AddField(new WayLoadMonitorLowthArea(this, CalculateChildAddress(30972), CalculateChildAddress(30988)));
// Spans 30988 to 31004, where the load-detect group begins.
WayLoadMonitorHighth = AddField(new WayLoadMonitorHighthArea(this, CalculateChildAddress(30988), CalculateChildAddress(31004)));
                }
public WayLoadMonitorEnableArea WayLoadMonitorEnable { get; private set; }
public WayLoadMonitorFrequencyArea WayLoadMonitorFrequency { get; private set; }
public WayLoadMonitorLowthArea WayLoadMonitorLowth { get; private set; }
public WayLoadMonitorHighthArea WayLoadMonitorHighth { get; private set; }

                    /// <summary>
                    /// Holds one 1-byte flag per way, 30952 to 30956.
                    /// </summary>
                    public class WayLoadMonitorEnableArea : MainBaseArea
                    {
/// <summary>
/// Here the way number follows the setting name (WayLoadMonitorEnableWay1), where the pilot-tone
/// classes put it first. The key still uses index 0 for Way1.
/// </summary>
public MainBaseArea WayLoadMonitorEnableWay1 { get; private set; }
public MainBaseArea WayLoadMonitorEnableWay2 { get; private set; }
public MainBaseArea WayLoadMonitorEnableWay3 { get; private set; }
public MainBaseArea WayLoadMonitorEnableWay4 { get; private set; }
                        /// <summary>
                        /// The four calls add up to 4 bytes, the whole enable span.
                        /// </summary>
                        public WayLoadMonitorEnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
WayLoadMonitorEnableWay1 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.0.loadmonitor.enable");
WayLoadMonitorEnableWay2 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.1.loadmonitor.enable");
WayLoadMonitorEnableWay3 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.2.loadmonitor.enable");
WayLoadMonitorEnableWay4 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.3.loadmonitor.enable");
                        }
                    }
                    /// <summary>
                    /// Stores the load-monitor frequency per way as four floats, 16 bytes.
                    /// </summary>
                    public class WayLoadMonitorFrequencyArea : MainBaseArea
                    {
public MainBaseArea WayLoadMonitorFrequencyWay1 { get; private set; }
public MainBaseArea WayLoadMonitorFrequencyWay2 { get; private set; }
public MainBaseArea WayLoadMonitorFrequencyWay3 { get; private set; }
public MainBaseArea WayLoadMonitorFrequencyWay4 { get; private set; }
                        public WayLoadMonitorFrequencyArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
// Key index 0 pairs with the Way1 suffix.
WayLoadMonitorFrequencyWay1 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.loadmonitor.frequency");
WayLoadMonitorFrequencyWay2 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.loadmonitor.frequency");
WayLoadMonitorFrequencyWay3 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.loadmonitor.frequency");
WayLoadMonitorFrequencyWay4 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.loadmonitor.frequency");
                        }
                    }
                    /// <summary>
                    /// Stores four floats keyed ...loadmonitor.lowth at 30972 to 30988.
                    /// </summary>
                    public class WayLoadMonitorLowthArea : MainBaseArea
                    {
public MainBaseArea WayLoadMonitorLowthWay1 { get; private set; }
public MainBaseArea WayLoadMonitorLowthWay2 { get; private set; }
public MainBaseArea WayLoadMonitorLowthWay3 { get; private set; }
public MainBaseArea WayLoadMonitorLowthWay4 { get; private set; }
                        public WayLoadMonitorLowthArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
WayLoadMonitorLowthWay1 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.loadmonitor.lowth");
WayLoadMonitorLowthWay2 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.loadmonitor.lowth");
WayLoadMonitorLowthWay3 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.loadmonitor.lowth");
WayLoadMonitorLowthWay4 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.loadmonitor.lowth");
                        }
                    }
                    /// <summary>
                    /// Stores four floats keyed ...loadmonitor.highth at 30988 to 31004, the last
                    /// block of this group.
                    /// </summary>
                    public class WayLoadMonitorHighthArea : MainBaseArea
                    {
public MainBaseArea WayLoadMonitorHighthWay1 { get; private set; }
public MainBaseArea WayLoadMonitorHighthWay2 { get; private set; }
public MainBaseArea WayLoadMonitorHighthWay3 { get; private set; }
public MainBaseArea WayLoadMonitorHighthWay4 { get; private set; }
                        public WayLoadMonitorHighthArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
WayLoadMonitorHighthWay1 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.loadmonitor.highth");
WayLoadMonitorHighthWay2 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.loadmonitor.highth");
WayLoadMonitorHighthWay3 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.loadmonitor.highth");
WayLoadMonitorHighthWay4 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.loadmonitor.highth");
                        }
                    }
                }
                /// <summary>
                /// This group has no frequency block, unlike the monitor and pilot-tone groups. It
                /// holds only enable, lowth and highth, covering 31004 to 31040.
                /// </summary>
                public class DiagnosticLoadDetectArea : MainBaseArea
                {
                        /// <summary>
                        /// The children cover 4 + 16 + 16 = 36 bytes. The enable block starts at
                        /// 31004, where the load-monitor group ends.
                        /// </summary>
                        public DiagnosticLoadDetectArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                {WayLoadDetectEnable = AddField(new WayLoadDetectEnableArea(this, CalculateChildAddress(31004), CalculateChildAddress(31008)));
// Begins at 31008, directly after the enable flags, because no frequency block sits between them.
WayLoadDetectLowth = AddField(new WayLoadDetectLowthArea(this, CalculateChildAddress(31008), CalculateChildAddress(31024)));
// Spans 31024 to 31040. Its end is the start of the auto-setup gain block.
WayLoadDetectHighth = AddField(new WayLoadDetectHighthArea(this, CalculateChildAddress(31024), CalculateChildAddress(31040)));
                }
public WayLoadDetectEnableArea WayLoadDetectEnable { get; private set; }
public WayLoadDetectLowthArea WayLoadDetectLowth { get; private set; }
public WayLoadDetectHighthArea WayLoadDetectHighth { get; private set; }

                    /// <summary>
                    /// Holds one 1-byte flag per way, keyed under loaddetect, at 31004 to 31008.
                    /// </summary>
                    public class WayLoadDetectEnableArea : MainBaseArea
                    {
public MainBaseArea WayLoadDetectEnableWay1 { get; private set; }
public MainBaseArea WayLoadDetectEnableWay2 { get; private set; }
public MainBaseArea WayLoadDetectEnableWay3 { get; private set; }
public MainBaseArea WayLoadDetectEnableWay4 { get; private set; }
                        /// <summary>
                        /// Four 1-byte fields fill the 4-byte span.
                        /// </summary>
                        public WayLoadDetectEnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
WayLoadDetectEnableWay1 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.0.loaddetect.enable");
WayLoadDetectEnableWay2 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.1.loaddetect.enable");
WayLoadDetectEnableWay3 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.2.loaddetect.enable");
WayLoadDetectEnableWay4 = AddField( 1, MainBaseArea.Types.Bool, "flexa.ways.3.loaddetect.enable");
                        }
                    }
                    /// <summary>
                    /// Stores four floats keyed ...loaddetect.lowth at 31008 to 31024.
                    /// </summary>
                    public class WayLoadDetectLowthArea : MainBaseArea
                    {
public MainBaseArea WayLoadDetectLowthWay1 { get; private set; }
public MainBaseArea WayLoadDetectLowthWay2 { get; private set; }
public MainBaseArea WayLoadDetectLowthWay3 { get; private set; }
public MainBaseArea WayLoadDetectLowthWay4 { get; private set; }
                        public WayLoadDetectLowthArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
WayLoadDetectLowthWay1 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.loaddetect.lowth");
WayLoadDetectLowthWay2 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.loaddetect.lowth");
WayLoadDetectLowthWay3 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.loaddetect.lowth");
WayLoadDetectLowthWay4 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.loaddetect.lowth");
                        }
                    }
                    /// <summary>
                    /// Stores four floats keyed ...loaddetect.highth at 31024 to 31040.
                    /// </summary>
                    public class WayLoadDetectHighthArea : MainBaseArea
                    {
public MainBaseArea WayLoadDetectHighthWay1 { get; private set; }
public MainBaseArea WayLoadDetectHighthWay2 { get; private set; }
public MainBaseArea WayLoadDetectHighthWay3 { get; private set; }
public MainBaseArea WayLoadDetectHighthWay4 { get; private set; }
                        /// <summary>
                        /// The byte counts total 16 and close the diagnostic groups at 31040.
                        /// </summary>
                        public WayLoadDetectHighthArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
WayLoadDetectHighthWay1 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.0.loaddetect.highth");
WayLoadDetectHighthWay2 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.1.loaddetect.highth");
WayLoadDetectHighthWay3 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.2.loaddetect.highth");
WayLoadDetectHighthWay4 = AddField( 4, MainBaseArea.Types.Float, "flexa.ways.3.loaddetect.highth");
                        }
                    }
                }
            }
            /// <summary>
            /// Holds one block of per-way gains at 31040 to 31056, directly after the load-detect
            /// group. From 30864 to 31056 the areas in this file run unbroken: 36 + 52 + 52 + 36 +
            /// 16 = 192 bytes.
            /// </summary>
            public class AutoSetupApplyArea : MainBaseArea
            {
                    /// <summary>
                    /// The single child takes the whole 16-byte range from 31040 to 31056.
                    /// </summary>
                    public AutoSetupApplyArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
            {Gain = AddField(new GainArea(this, CalculateChildAddress(31040), CalculateChildAddress(31056)));
            }
public GainArea Gain { get; private set; }

                /// <summary>
                /// Stores four floats, 4 × 4 = 16 bytes, one gain per way.
                /// </summary>
                public class GainArea : MainBaseArea
                {
public MainBaseArea AutoSetupGainWay1 { get; private set; }
public MainBaseArea AutoSetupGainWay2 { get; private set; }
public MainBaseArea AutoSetupGainWay3 { get; private set; }
public MainBaseArea AutoSetupGainWay4 { get; private set; }
                    /// <summary>
                    /// Fields are added in way order, Way1 first.
                    /// </summary>
                    public GainArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
// These AddField calls pass only a size and a type, with no dotted key string. Every other leaf
// field in this file is given one.
AutoSetupGainWay1 = AddField( 4, MainBaseArea.Types.Float);
AutoSetupGainWay2 = AddField( 4, MainBaseArea.Types.Float);
AutoSetupGainWay3 = AddField( 4, MainBaseArea.Types.Float);
AutoSetupGainWay4 = AddField( 4, MainBaseArea.Types.Float);
                    }
                }
            }
        }

        public partial class DanteRoutingArea : MainBaseArea
        {
                /// <summary>
                /// Lays out a separate run from 34048 to 34072: 16 bytes of gains followed by two
                /// 4-byte children, each starting where the previous one ends.
                /// </summary>
                public DanteRoutingArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
        {
// Holds four output gains between 34048 and 34064, 4 × 4 = 16 bytes.
Gain = AddField(new GainArea(this, CalculateChildAddress(34048), CalculateChildAddress(34064)));
// A 4-byte child that starts where the gains end, at 34064.
DspTapType = AddField(new DspTapTypeArea(this, CalculateChildAddress(34064), CalculateChildAddress(34068)));
// The last 4 bytes, 34068 to 34072, which close this routing block.
Channel = AddField(new ChannelArea(this, CalculateChildAddress(34068), CalculateChildAddress(34072)));
        }
public GainArea Gain { get; private set; }
public DspTapTypeArea DspTapType { get; private set; }
public ChannelArea Channel { get; private set; }

            /// <summary>
            /// Stores one float gain per output, keyed by danterouting index 0 to 3 under the
            /// inputsource branch rather than under ways.
            /// </summary>
            public class GainArea : MainBaseArea
            {
public MainBaseArea Out1DanteRouteGain { get; private set; }
public MainBaseArea Out2DanteRouteGain { get; private set; }
public MainBaseArea Out3DanteRouteGain { get; private set; }
public MainBaseArea Out4DanteRouteGain { get; private set; }
                /// <summary>
                /// The four 4-byte fields add up to 16 bytes, matching the span of 34048 to 34064.
                /// </summary>
                public GainArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = default) : base(parent, startAddress, endAddress, index, blockIndex)
                {
// Out1 pairs with index 0, following the same one-off numbering as the way fields.
Out1DanteRouteGain = AddField( 4, MainBaseArea.Types.Float, "flexa.inputsource.danterouting.0.gain");
Out2DanteRouteGain = AddField( 4, MainBaseArea.Types.Float, "flexa.inputsource.danterouting.1.gain");
Out3DanteRouteGain = AddField( 4, MainBaseArea.Types.Float, "flexa.inputsource.danterouting.2.gain");
Out4DanteRouteGain = AddField( 4, MainBaseArea.Types.Float, "flexa.inputsource.danterouting.3.gain");
                }
            }
            public partial class DspTapTypeArea : MainBaseArea
            {
/// <summary>
/// Declared with private setters, so only code inside DspTapTypeArea can assign these two
/// properties.
/// </summary>
public MainBaseArea Out1DanteRouteDspTapType { get; private set; }
public MainBaseArea Out2DanteRouteDspTapType { get; private set; }
            }
        }
    }
}
