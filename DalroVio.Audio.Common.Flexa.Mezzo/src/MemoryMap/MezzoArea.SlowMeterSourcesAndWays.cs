/*
 * Lays out a block of slow-meter readings in a device memory map as a tree of MemoryAreaDetailed
 * nodes nested under MezzoArea.ReadingsArea.SlowMetersArea. Each container constructor creates its
 * child areas from fixed start and end constants passed through CalculateChildAddress. It hands
 * itself in as the parent and registers each child with AddField<T>. Most leaf constructors call
 * AddField(size, type) four times, once per channel or source, in CH1 to CH4 order. Where a
 * container leaves room between children it calls AddSpace, and repeated child types are told
 * apart by the index argument. All building happens in constructors, and every property has a
 * private setter, so the tree is fixed once its root is built.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;

public partial class MezzoArea : MemoryAreaMain
{
    public partial class ReadingsArea : MemoryAreaDetailed
    {
        public partial class SlowMetersArea : MemoryAreaDetailed
        {
            public partial class SlowMeterSourceSelectionArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Holds four I4 backup-source selections, one per channel, at 4 bytes each. The
                /// 16-byte total matches the span from 45824 to 45840 that the source-selection
                /// constructor gives this area.
                /// </summary>
                public class SelectedBackupArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Each property stores the result of one AddField call directly, so it stands
                    /// for a single typed slot rather than a nested area.
                    /// </summary>
                    public MemoryAreaDetailed SelectedBackupSourceSelectionCH1 { get; private set; }
                    public MemoryAreaDetailed SelectedBackupSourceSelectionCH2 { get; private set; }
                    public MemoryAreaDetailed SelectedBackupSourceSelectionCH3 { get; private set; }
                    public MemoryAreaDetailed SelectedBackupSourceSelectionCH4 { get; private set; }

                    /// <summary>
                    /// Passes all six arguments to the base unchanged, then adds the fields. Index,
                    /// blockIndex and minFwVersion default to 0, null and null, and the parent here
                    /// supplies at most the index.
                    /// </summary>
                    public SelectedBackupArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The calls run CH1 to CH4 at four bytes each, so together they fill the
                        // whole 16-byte span with nothing left over.
                        SelectedBackupSourceSelectionCH1 = AddField(4, Types.I4);
                        SelectedBackupSourceSelectionCH2 = AddField(4, Types.I4);
                        SelectedBackupSourceSelectionCH3 = AddField(4, Types.I4);
                        SelectedBackupSourceSelectionCH4 = AddField(4, Types.I4);
                    }
                }

                /// <summary>
                /// Holds four 4-byte Float values, one per source. The parent builds four instances
                /// of this class at consecutive 16-byte spans, with index 0 to 3.
                /// </summary>
                public class PilotToneDetectActualCH_Area : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectActualCHSource1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectActualCHSource2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectActualCHSource3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectActualCHSource4 { get; private set; }

                    public PilotToneDetectActualCH_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The sizes add up to 4 × 4 = 16, which matches each span the parent
                        // assigns, for example 45840 to 45856 for index 0 and 45888 to 45904 for
                        // index 3.
                        PilotToneDetectActualCHSource1 = AddField(4, Types.Float);
                        PilotToneDetectActualCHSource2 = AddField(4, Types.Float);
                        PilotToneDetectActualCHSource3 = AddField(4, Types.Float);
                        PilotToneDetectActualCHSource4 = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Holds four 1-byte Bool flags, one per source, so each instance covers just 4
                /// bytes. The parent's four instances sit back to back from 45904 to 45920.
                /// </summary>
                public class PilotToneDetectedActualCH_Area : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectedActualCHSource1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedActualCHSource2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedActualCHSource3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedActualCHSource4 { get; private set; }

                    public PilotToneDetectedActualCH_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // With one byte per Bool and four fields, the total is 4, which equals
                        // each assigned span, for example 45908 minus 45904.
                        PilotToneDetectedActualCHSource1 = AddField(1, Types.Bool);
                        PilotToneDetectedActualCHSource2 = AddField(1, Types.Bool);
                        PilotToneDetectedActualCHSource3 = AddField(1, Types.Bool);
                        PilotToneDetectedActualCHSource4 = AddField(1, Types.Bool);
                    }
                }

                /// <summary>
                /// Builds nine children in address order with this as their parent. Each end
                /// constant equals the next child's start, so the children form one unbroken run
                /// from 45824 to 45920. That is 96 bytes: 16 for SelectedBackup, 4 × 16 for the
                /// Float areas and 4 × 4 for the Bool areas.
                /// </summary>
                public SlowMeterSourceSelectionArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // SelectedBackup gets no index argument, so it takes the default 0; it is the
                    // only child of its type here.
                    SelectedBackup = AddField<SelectedBackupArea>(new SelectedBackupArea(this, CalculateChildAddress(45824u), CalculateChildAddress(45840u)));
                    // The first channel area also leaves out the index, so its default 0 lines up
                    // with the explicit 1, 2 and 3 below. If one start constant moves, the
                    // previous child's end must move with it to keep the run contiguous.
                    PilotToneDetectActualCH1 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(45840u), CalculateChildAddress(45856u)));
                    PilotToneDetectActualCH2 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(45856u), CalculateChildAddress(45872u), 1));
                    PilotToneDetectActualCH3 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(45872u), CalculateChildAddress(45888u), 2));
                    PilotToneDetectActualCH4 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(45888u), CalculateChildAddress(45904u), 3));
                    // The Bool areas step by 4 rather than 16, matching their four 1-byte fields.
                    // Again the first takes index 0 by default and the rest get 1 to 3.
                    PilotToneDetectedActualCH1 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(45904u), CalculateChildAddress(45908u)));
                    PilotToneDetectedActualCH2 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(45908u), CalculateChildAddress(45912u), 1));
                    PilotToneDetectedActualCH3 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(45912u), CalculateChildAddress(45916u), 2));
                    PilotToneDetectedActualCH4 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(45916u), CalculateChildAddress(45920u), 3));
                }
            }

            /// <summary>
            /// Groups per-channel pilot tone readings into six child areas, each with four
            /// per-channel fields, with reserved space between some of them.
            /// </summary>
            public class SlowMeterWaysArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Holds four 4-byte Float fields, 16 bytes in all, which the parent places at
                /// 46200 to 46216.
                /// </summary>
                public class PilotToneDetectionWaysArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectionWaysCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionWaysCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionWaysCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionWaysCH4 { get; private set; }

                    public PilotToneDetectionWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Four Floats at 4 bytes each add up to the 16-byte span, so nothing is
                        // left unassigned.
                        PilotToneDetectionWaysCH1 = AddField(4, Types.Float);
                        PilotToneDetectionWaysCH2 = AddField(4, Types.Float);
                        PilotToneDetectionWaysCH3 = AddField(4, Types.Float);
                        PilotToneDetectionWaysCH4 = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Has the same shape as PilotToneDetectionWaysArea: four Floats, 16 bytes, placed
                /// at 46216 to 46232, right after it.
                /// </summary>
                public class PilotToneDetectionImpedanceWaysArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectionImpedanceWaysCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionImpedanceWaysCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionImpedanceWaysCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionImpedanceWaysCH4 { get; private set; }

                    public PilotToneDetectionImpedanceWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // As above, 4 × 4 bytes fill the 16-byte span exactly.
                        PilotToneDetectionImpedanceWaysCH1 = AddField(4, Types.Float);
                        PilotToneDetectionImpedanceWaysCH2 = AddField(4, Types.Float);
                        PilotToneDetectionImpedanceWaysCH3 = AddField(4, Types.Float);
                        PilotToneDetectionImpedanceWaysCH4 = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Holds four 1-byte Bool fields, 4 bytes in total, placed at 46248 to 46252 after
                /// the 16-byte reserved gap.
                /// </summary>
                public class PilotToneDetectedRmsWaysArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectedRmsWaysCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedRmsWaysCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedRmsWaysCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedRmsWaysCH4 { get; private set; }

                    public PilotToneDetectedRmsWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Each Bool takes one byte, so the four flags total 4 bytes, matching
                        // 46252 minus 46248.
                        PilotToneDetectedRmsWaysCH1 = AddField(1, Types.Bool);
                        PilotToneDetectedRmsWaysCH2 = AddField(1, Types.Bool);
                        PilotToneDetectedRmsWaysCH3 = AddField(1, Types.Bool);
                        PilotToneDetectedRmsWaysCH4 = AddField(1, Types.Bool);
                    }
                }

                /// <summary>
                /// Holds four 1-byte Bool fields, 4 bytes, at 46252 to 46256, directly after the
                /// RMS flags with no gap.
                /// </summary>
                public class PilotToneDetectedImpedanceWaysArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectedImpedanceWaysCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedImpedanceWaysCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedImpedanceWaysCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectedImpedanceWaysCH4 { get; private set; }

                    public PilotToneDetectedImpedanceWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PilotToneDetectedImpedanceWaysCH1 = AddField(1, Types.Bool);
                        PilotToneDetectedImpedanceWaysCH2 = AddField(1, Types.Bool);
                        PilotToneDetectedImpedanceWaysCH3 = AddField(1, Types.Bool);
                        PilotToneDetectedImpedanceWaysCH4 = AddField(1, Types.Bool);
                    }
                }

                /// <summary>
                /// Holds four 1-byte Bool fields, 4 bytes, placed at 46260 to 46264 after a 4-byte
                /// reserved gap.
                /// </summary>
                public class PilotToneDetectionRmsIsValidWaysArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectionRmsIsValidWaysCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionRmsIsValidWaysCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionRmsIsValidWaysCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionRmsIsValidWaysCH4 { get; private set; }

                    public PilotToneDetectionRmsIsValidWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PilotToneDetectionRmsIsValidWaysCH1 = AddField(1, Types.Bool);
                        PilotToneDetectionRmsIsValidWaysCH2 = AddField(1, Types.Bool);
                        PilotToneDetectionRmsIsValidWaysCH3 = AddField(1, Types.Bool);
                        PilotToneDetectionRmsIsValidWaysCH4 = AddField(1, Types.Bool);
                    }
                }

                /// <summary>
                /// Unlike PilotToneDetectionRmsIsValidWaysArea, this area stores four 4-byte I4
                /// values rather than Bools. It therefore spans 16 bytes, 46264 to 46280.
                /// </summary>
                public class PilotToneDetectionImpedanceRmsIsValidWaysArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed PilotToneDetectionImpedanceRmsIsValidWaysCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionImpedanceRmsIsValidWaysCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionImpedanceRmsIsValidWaysCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneDetectionImpedanceRmsIsValidWaysCH4 { get; private set; }

                    public PilotToneDetectionImpedanceRmsIsValidWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // 4 × 4 bytes give the 16-byte span the parent assigns, so these fields
                        // use I4 at size 4 rather than Bool at size 1.
                        PilotToneDetectionImpedanceRmsIsValidWaysCH1 = AddField(4, Types.I4);
                        PilotToneDetectionImpedanceRmsIsValidWaysCH2 = AddField(4, Types.I4);
                        PilotToneDetectionImpedanceRmsIsValidWaysCH3 = AddField(4, Types.I4);
                        PilotToneDetectionImpedanceRmsIsValidWaysCH4 = AddField(4, Types.I4);
                    }
                }

                /// <summary>
                /// Each of these six properties is assigned once in the constructor below, in the
                /// same order as it is declared here.
                /// </summary>
                public PilotToneDetectionWaysArea PilotToneDetectionWays { get; private set; }
                public PilotToneDetectionImpedanceWaysArea PilotToneDetectionImpedanceWays { get; private set; }
                public PilotToneDetectedRmsWaysArea PilotToneDetectedRmsWays { get; private set; }
                public PilotToneDetectedImpedanceWaysArea PilotToneDetectedImpedanceWays { get; private set; }
                public PilotToneDetectionRmsIsValidWaysArea PilotToneDetectionRmsIsValidWays { get; private set; }
                public PilotToneDetectionImpedanceRmsIsValidWaysArea PilotToneDetectionImpedanceRmsIsValidWays { get; private set; }

                /// <summary>
                /// Children and gaps alternate in address order. From 46200 come 16 + 16 bytes of
                /// Floats, then a 16-byte gap. From 46248 come 4 + 4 bytes of Bools, then a 4-byte
                /// gap. From 46260 come 4 bytes of Bools and 16 bytes of I4s, and a final 16-byte
                /// AddSpace.
                /// </summary>
                public SlowMeterWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    PilotToneDetectionWays = AddField<PilotToneDetectionWaysArea>(new PilotToneDetectionWaysArea(this, CalculateChildAddress(46200u), CalculateChildAddress(46216u)));
                    PilotToneDetectionImpedanceWays = AddField<PilotToneDetectionImpedanceWaysArea>(new PilotToneDetectionImpedanceWaysArea(this, CalculateChildAddress(46216u), CalculateChildAddress(46232u)));
                    // The 16 here equals the distance from the previous end, 46232, to the next
                    // start, 46248, so the two must change together.
                    AddSpace(16);
                    PilotToneDetectedRmsWays = AddField<PilotToneDetectedRmsWaysArea>(new PilotToneDetectedRmsWaysArea(this, CalculateChildAddress(46248u), CalculateChildAddress(46252u)));
                    PilotToneDetectedImpedanceWays = AddField<PilotToneDetectedImpedanceWaysArea>(new PilotToneDetectedImpedanceWaysArea(this, CalculateChildAddress(46252u), CalculateChildAddress(46256u)));
                    // The 4 here covers 46256 to 46260, the bytes between the impedance flags and
                    // the RMS-valid flags.
                    AddSpace(4);
                    PilotToneDetectionRmsIsValidWays = AddField<PilotToneDetectionRmsIsValidWaysArea>(new PilotToneDetectionRmsIsValidWaysArea(this, CalculateChildAddress(46260u), CalculateChildAddress(46264u)));
                    // This child ends at 46280, the highest end constant in this constructor.
                    PilotToneDetectionImpedanceRmsIsValidWays = AddField<PilotToneDetectionImpedanceRmsIsValidWaysArea>(new PilotToneDetectionImpedanceRmsIsValidWaysArea(this, CalculateChildAddress(46264u), CalculateChildAddress(46280u)));
                    // Reserves 16 more bytes after the last child; no child follows it here.
                    AddSpace(16);
                }
            }

            /// <summary>
            /// Holds two per-channel Float groups placed back to back from 46568 to 46600.
            /// </summary>
            public class SlowMeterPreWaysArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Its four properties are named SlowMeterPreWaysCH1 to CH4 rather than after the
                /// class. Each is a 4-byte Float, 16 bytes in all, matching the span from 46568 to
                /// 46584.
                /// </summary>
                public class SlowMeterExternalGainArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed SlowMeterPreWaysCH1 { get; private set; }
                    public MemoryAreaDetailed SlowMeterPreWaysCH2 { get; private set; }
                    public MemoryAreaDetailed SlowMeterPreWaysCH3 { get; private set; }
                    public MemoryAreaDetailed SlowMeterPreWaysCH4 { get; private set; }

                    public SlowMeterExternalGainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Fields are added in CH1 to CH4 order, and their 16-byte total leaves no
                        // room for another field within the assigned span.
                        SlowMeterPreWaysCH1 = AddField(4, Types.Float);
                        SlowMeterPreWaysCH2 = AddField(4, Types.Float);
                        SlowMeterPreWaysCH3 = AddField(4, Types.Float);
                        SlowMeterPreWaysCH4 = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Holds four 4-byte Float values, one per channel, 16 bytes in all, at 46584 to
                /// 46600.
                /// </summary>
                public class SlowMeterGPIScaledValueArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed SlowMeterGPIScaledValueCH1 { get; private set; }
                    public MemoryAreaDetailed SlowMeterGPIScaledValueCH2 { get; private set; }
                    public MemoryAreaDetailed SlowMeterGPIScaledValueCH3 { get; private set; }
                    public MemoryAreaDetailed SlowMeterGPIScaledValueCH4 { get; private set; }

                    public SlowMeterGPIScaledValueArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        SlowMeterGPIScaledValueCH1 = AddField(4, Types.Float);
                        SlowMeterGPIScaledValueCH2 = AddField(4, Types.Float);
                        SlowMeterGPIScaledValueCH3 = AddField(4, Types.Float);
                        SlowMeterGPIScaledValueCH4 = AddField(4, Types.Float);
                    }
                }

                public SlowMeterExternalGainArea SlowMeterExternalGain { get; private set; }
                public SlowMeterGPIScaledValueArea SlowMeterGPIScaledValue { get; private set; }

                /// <summary>
                /// The first child's end equals the second child's start, so no AddSpace is needed
                /// between them.
                /// </summary>
                public SlowMeterPreWaysArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    SlowMeterExternalGain = AddField<SlowMeterExternalGainArea>(new SlowMeterExternalGainArea(this, CalculateChildAddress(46568u), CalculateChildAddress(46584u)));
                    SlowMeterGPIScaledValue = AddField<SlowMeterGPIScaledValueArea>(new SlowMeterGPIScaledValueArea(this, CalculateChildAddress(46584u), CalculateChildAddress(46600u)));
                }
            }

            /// <summary>
            /// Holds a single field, unlike the four-channel areas around it.
            /// </summary>
            public class SlowMeterStandbyStateArea : MemoryAreaDetailed
            {
                public MemoryAreaDetailed StandbyActive { get; private set; }

                public SlowMeterStandbyStateArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Stores a Bool in 4 bytes rather than 1. It is the only AddField call here
                    // that takes a third argument, ArmoniaKey.StandbyState.
                    StandbyActive = AddField(4, Types.Bool, ArmoniaKey.StandbyState);
                }
            }

            public partial class SlowMeterChannelAlarmStatusesArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Holds four 1-byte Bool clip flags, one per channel, 4 bytes in total at 46652 to
                /// 46656.
                /// </summary>
                public class ClipChannelAlarmStatusesArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed ClipCH1 { get; private set; }
                    public MemoryAreaDetailed ClipCH2 { get; private set; }
                    public MemoryAreaDetailed ClipCH3 { get; private set; }
                    public MemoryAreaDetailed ClipCH4 { get; private set; }

                    public ClipChannelAlarmStatusesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // At one byte each, the four flags fill the 4-byte span exactly.
                        ClipCH1 = AddField(1, Types.Bool);
                        ClipCH2 = AddField(1, Types.Bool);
                        ClipCH3 = AddField(1, Types.Bool);
                        ClipCH4 = AddField(1, Types.Bool);
                    }
                }

                public partial class SoaThermalChannelAlarmStatusesArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Four per-channel properties with private setters. The parent gives this area
                    /// the 4 bytes from 46656 to 46660.
                    /// </summary>
                    public MemoryAreaDetailed SoaThermalCH1 { get; private set; }
                    public MemoryAreaDetailed SoaThermalCH2 { get; private set; }
                    public MemoryAreaDetailed SoaThermalCH3 { get; private set; }
                    public MemoryAreaDetailed SoaThermalCH4 { get; private set; }
                }

                /// <summary>
                /// Five alarm-status groups, each given a 4-byte span by the constructor below.
                /// </summary>
                public ClipChannelAlarmStatusesArea ClipChannelAlarmStatuses { get; private set; }
                public SoaThermalChannelAlarmStatusesArea SoaThermalChannelAlarmStatuses { get; private set; }
                public TempChannelAlarmStatusesArea TempChannelAlarmStatuses { get; private set; }
                public VRailChannelAlarmStatusesArea VRailChannelAlarmStatuses { get; private set; }
                public IAuxChannelAlarmStatusesArea IAuxChannelAlarmStatuses { get; private set; }

                /// <summary>
                /// Builds five children back to back in 4-byte steps from 46652 to 46672, each end
                /// equal to the next start. None gets an index argument, so all take the default 0.
                /// </summary>
                public SlowMeterChannelAlarmStatusesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    ClipChannelAlarmStatuses = AddField<ClipChannelAlarmStatusesArea>(new ClipChannelAlarmStatusesArea(this, CalculateChildAddress(46652u), CalculateChildAddress(46656u)));
                    SoaThermalChannelAlarmStatuses = AddField<SoaThermalChannelAlarmStatusesArea>(new SoaThermalChannelAlarmStatusesArea(this, CalculateChildAddress(46656u), CalculateChildAddress(46660u)));
                    // Temp, VRail and IAux follow the same 4-byte pattern, starting at 46660,
                    // 46664 and 46668.
                    TempChannelAlarmStatuses = AddField<TempChannelAlarmStatusesArea>(new TempChannelAlarmStatusesArea(this, CalculateChildAddress(46660u), CalculateChildAddress(46664u)));
                    VRailChannelAlarmStatuses = AddField<VRailChannelAlarmStatusesArea>(new VRailChannelAlarmStatusesArea(this, CalculateChildAddress(46664u), CalculateChildAddress(46668u)));
                    IAuxChannelAlarmStatuses = AddField<IAuxChannelAlarmStatusesArea>(new IAuxChannelAlarmStatusesArea(this, CalculateChildAddress(46668u), CalculateChildAddress(46672u)));
                }
            }
        }
    }
}
