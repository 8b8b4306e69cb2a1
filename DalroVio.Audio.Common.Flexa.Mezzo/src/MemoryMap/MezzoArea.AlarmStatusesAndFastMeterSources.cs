
/*
 * Describes part of the Mezzo register layout as a tree of nested MemoryAreaDetailed subclasses:
 * the per-channel alarm statuses, the general alarm and fault block and the mute codes under the
 * slow meters, and the source selection and following blocks under the fast meters. Each
 * constructor passes its parent, address range, index, block index and minimum firmware string
 * unchanged to the base class, then declares its children. Leaf fields come from AddField with a
 * numeric first argument and a type, nested areas from AddField<T> with literal bounds routed
 * through CalculateChildAddress, and gaps from AddSpace. Leaf fields are given no address, so the
 * order of the calls sets the layout, while the literal bounds of nested areas must meet end to
 * end or leave exactly the gap declared. Callers reach each register through the public
 * properties, which are set once in the constructor.
 */
namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class ReadingsArea : MemoryAreaDetailed
        {
            public partial class SlowMetersArea : MemoryAreaDetailed
            {
                public partial class SlowMeterChannelAlarmStatusesArea : MemoryAreaDetailed
                {
                    public partial class SoaThermalChannelAlarmStatusesArea : MemoryAreaDetailed
                    {
                        /// <summary>
                        /// Declares four single B32 fields, one per channel, in the same shape as
                        /// the temperature, rail-voltage and aux-current status blocks that follow.
                        /// The properties it assigns are not declared in this part of the class.
                        /// </summary>
                        public SoaThermalChannelAlarmStatusesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // AddField gets no address here, so each field's slot follows from
                            // call order, and CH1 to CH4 must stay in this sequence for each
                            // property to stay on its own channel's register.
                            SoaThermalCH1 = AddField(1, Types.B32);
                            SoaThermalCH2 = AddField(1, Types.B32);
                            SoaThermalCH3 = AddField(1, Types.B32);
                            SoaThermalCH4 = AddField(1, Types.B32);
                        }
                    }

                    /// <summary>
                    /// Per-channel temperature alarm statuses: four B32 fields in channel order,
                    /// laid out the same way as the SOA thermal block above.
                    /// </summary>
                    public class TempChannelAlarmStatusesArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed TempCH1 { get; private set; }
                        public MemoryAreaDetailed TempCH2 { get; private set; }
                        public MemoryAreaDetailed TempCH3 { get; private set; }
                        public MemoryAreaDetailed TempCH4 { get; private set; }

                        public TempChannelAlarmStatusesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            TempCH1 = AddField(1, Types.B32);
                            TempCH2 = AddField(1, Types.B32);
                            TempCH3 = AddField(1, Types.B32);
                            TempCH4 = AddField(1, Types.B32);
                        }
                    }

                    /// <summary>
                    /// Per-channel rail-voltage alarm statuses: four B32 fields in channel order,
                    /// in the same shape as the other channel status blocks.
                    /// </summary>
                    public class VRailChannelAlarmStatusesArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed VRailCH1 { get; private set; }
                        public MemoryAreaDetailed VRailCH2 { get; private set; }
                        public MemoryAreaDetailed VRailCH3 { get; private set; }
                        public MemoryAreaDetailed VRailCH4 { get; private set; }

                        public VRailChannelAlarmStatusesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            VRailCH1 = AddField(1, Types.B32);
                            VRailCH2 = AddField(1, Types.B32);
                            VRailCH3 = AddField(1, Types.B32);
                            VRailCH4 = AddField(1, Types.B32);
                        }
                    }

                    /// <summary>
                    /// Per-channel aux-current alarm statuses: four B32 fields in channel order,
                    /// again in the same shape, so the four channel blocks differ only in names.
                    /// </summary>
                    public class IAuxChannelAlarmStatusesArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed IAuxCH1 { get; private set; }
                        public MemoryAreaDetailed IAuxCH2 { get; private set; }
                        public MemoryAreaDetailed IAuxCH3 { get; private set; }
                        public MemoryAreaDetailed IAuxCH4 { get; private set; }

                        public IAuxChannelAlarmStatusesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            IAuxCH1 = AddField(1, Types.B32);
                            IAuxCH2 = AddField(1, Types.B32);
                            IAuxCH3 = AddField(1, Types.B32);
                            IAuxCH4 = AddField(1, Types.B32);
                        }
                    }
                }

                /// <summary>
                /// General alarm and fault block. Unlike the per-channel blocks, its fields differ
                /// in type, so each one's width depends on its own declaration.
                /// </summary>
                public class SlowMeterAlarmStatusArea : MemoryAreaDetailed
                {
                    public MemoryAreaDetailed Fan { get; private set; }
                    public MemoryAreaDetailed HighOverTemperature { get; private set; }
                    public MemoryAreaDetailed ModerateOverTemperature { get; private set; }
                    public MemoryAreaDetailed PsTempAlarmStatus { get; private set; }
                    public MemoryAreaDetailed VAuxAlarmStatus { get; private set; }
                    public MemoryAreaDetailed GenericFault { get; private set; }
                    public MemoryAreaDetailed FaultCode { get; private set; }
                    public MemoryAreaDetailed GPORelayState { get; private set; }
                    public MemoryAreaDetailed FaultCodeFlags { get; private set; }

                    public SlowMeterAlarmStatusArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The six alarm and fault fields from Fan to GenericFault are each a
                        // single B32 and come first, in this order, before the fault code.
                        Fan = AddField(1, Types.B32);
                        HighOverTemperature = AddField(1, Types.B32);
                        ModerateOverTemperature = AddField(1, Types.B32);
                        PsTempAlarmStatus = AddField(1, Types.B32);
                        VAuxAlarmStatus = AddField(1, Types.B32);
                        GenericFault = AddField(1, Types.B32);
                        // FaultCode is the only B16 in this block, so any field inserted before or
                        // after it shifts by a different amount than a B32 neighbour would.
                        FaultCode = AddField(1, Types.B16);
                        // GPORelayState follows the B16 fault code directly, with no AddSpace
                        // between them.
                        GPORelayState = AddField(1, Types.B32);
                        // FaultCodeFlags is the last field and the only one with a first argument
                        // of 4, declared as B8 where the others are 1 with B32 or B16.
                        FaultCodeFlags = AddField(4, Types.B8);
                    }
                }

                /// <summary>
                /// Holds the mute code block: the 16-byte per-channel flags.
                /// </summary>
                public class SlowMeterMuteCodesArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Set once in the constructor. It is the only child of this area.
                    /// </summary>
                    public MuteCodesFlagsArea MuteCodesFlags { get; private set; }

                    public SlowMeterMuteCodesArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The flag block spans 46864 - 46848 = 16 addresses, and the four
                        // per-channel fields below each take a first argument of 4, so their sum
                        // equals that span.
                        MuteCodesFlags = AddField<MuteCodesFlagsArea>(new MuteCodesFlagsArea(this, CalculateChildAddress(46848), CalculateChildAddress(46864)));
                    }

                    /// <summary>
                    /// Four per-channel flag fields, each AddField(4, Types.B8), declared in
                    /// channel order with no gaps.
                    /// </summary>
                    public class MuteCodesFlagsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed MuteCodeFlagsCH1 { get; private set; }
                        public MemoryAreaDetailed MuteCodeFlagsCH2 { get; private set; }
                        public MemoryAreaDetailed MuteCodeFlagsCH3 { get; private set; }
                        public MemoryAreaDetailed MuteCodeFlagsCH4 { get; private set; }

                        public MuteCodesFlagsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Four channels times 4 gives 16, exactly the 46848 to 46864 span the
                            // parent passes in. Adding a fifth field or changing a size would
                            // overrun that range.
                            MuteCodeFlagsCH1 = AddField(4, Types.B8);
                            MuteCodeFlagsCH2 = AddField(4, Types.B8);
                            MuteCodeFlagsCH3 = AddField(4, Types.B8);
                            MuteCodeFlagsCH4 = AddField(4, Types.B8);
                        }
                    }
                }
            }

            public partial class FastMetersArea : MemoryAreaDetailed
            {
                /// <summary>
                /// Each child property is assigned once in the constructor, in rising address
                /// order.
                /// </summary>
                public FastMeterSourceSelectionArea FastMeterSourceSelection { get; private set; }
                public FastMeterInputMatrixArea FastMeterInputMatrix { get; private set; }
                public FastMeterWaysArea FastMeterWays { get; private set; }
                public FastMeterPowerSupplyArea FastMeterPowerSupply { get; private set; }
                public FastMeterDspTaskManagerArea FastMeterDspTaskManager { get; private set; }
                public FastMeterGainReductionArea FastMeterGainReduction { get; private set; }

                /// <summary>
                /// Lays out six blocks between 47104 and 48112, with two declared gaps. Each
                /// AddSpace must equal the distance between the end of one child and the start of
                /// the next, so the cursor and the literal addresses agree.
                /// </summary>
                public FastMetersArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Source selection spans 47104 to 47632, that is 528 addresses: four 128-wide
                    // sources plus a 16-wide backup block.
                    FastMeterSourceSelection = AddField<FastMeterSourceSelectionArea>(new FastMeterSourceSelectionArea(this, CalculateChildAddress(47104), CalculateChildAddress(47632)));
                    // Gap from the end of source selection at 47632 to the start of the input
                    // matrix at 47680: 47680 - 47632 = 48.
                    AddSpace(48);
                    // Input matrix spans 47680 to 47712, 32 addresses. Its two child properties
                    // are declared in a separate part of the class.
                    FastMeterInputMatrix = AddField<FastMeterInputMatrixArea>(new FastMeterInputMatrixArea(this, CalculateChildAddress(47680), CalculateChildAddress(47712)));
                    // Gap from the end of the input matrix at 47712 to the start of the ways block
                    // at 47808: 47808 - 47712 = 96.
                    AddSpace(96);
                    // Ways block spans 47808 to 48056, 248 addresses. From here to 48112 the
                    // blocks meet end to end, so no further AddSpace is needed.
                    FastMeterWays = AddField<FastMeterWaysArea>(new FastMeterWaysArea(this, CalculateChildAddress(47808), CalculateChildAddress(48056)));
                    // Power supply and DSP task manager are each 12 wide (48056 to 48068 and 48068
                    // to 48080). Each one starts exactly where the previous block ends.
                    FastMeterPowerSupply = AddField<FastMeterPowerSupplyArea>(new FastMeterPowerSupplyArea(this, CalculateChildAddress(48056), CalculateChildAddress(48068)));
                    FastMeterDspTaskManager = AddField<FastMeterDspTaskManagerArea>(new FastMeterDspTaskManagerArea(this, CalculateChildAddress(48068), CalculateChildAddress(48080)));
                    // Gain reduction is the last block, 48080 to 48112, 32 wide. That end is the
                    // upper bound of everything this area declares.
                    FastMeterGainReduction = AddField<FastMeterGainReductionArea>(new FastMeterGainReductionArea(this, CalculateChildAddress(48080), CalculateChildAddress(48112)));
                }

                /// <summary>
                /// Holds four identically shaped source blocks and a backup settings block. The
                /// sources are told apart by the index argument, not by type.
                /// </summary>
                public class FastMeterSourceSelectionArea : MemoryAreaDetailed
                {
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource1 { get; private set; }
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource2 { get; private set; }
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource3 { get; private set; }
                    public FastMeterSourceSelectionSource_Area FastMeterSourceSelectionSource4 { get; private set; }
                    public FastMeterSourceSelectionBackupSettingsArea FastMeterSourceSelectionBackupSettings { get; private set; }

                    public FastMeterSourceSelectionArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Sources sit at a stride of 128 (47104, 47232, 47360, 47488). Source 1
                        // takes the default index 0 and sources 2 to 4 pass 1, 2 and 3, so the
                        // index is zero-based while the property names count from 1.
                        FastMeterSourceSelectionSource1 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(47104), CalculateChildAddress(47232)));
                        // Same type and same 128 width as source 1. Only the start, end and index
                        // differ, which is what ties this instance to the second slot.
                        FastMeterSourceSelectionSource2 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(47232), CalculateChildAddress(47360), 1));
                        FastMeterSourceSelectionSource3 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(47360), CalculateChildAddress(47488), 2));
                        FastMeterSourceSelectionSource4 = AddField<FastMeterSourceSelectionSource_Area>(new FastMeterSourceSelectionSource_Area(this, CalculateChildAddress(47488), CalculateChildAddress(47616), 3));
                        // The backup block fills the last 16 addresses, 47616 to 47632. It ends
                        // exactly where the parent's declared range for source selection ends.
                        FastMeterSourceSelectionBackupSettings = AddField<FastMeterSourceSelectionBackupSettingsArea>(new FastMeterSourceSelectionBackupSettingsArea(this, CalculateChildAddress(47616), CalculateChildAddress(47632)));
                    }

                    /// <summary>
                    /// One source's meter layout: 16 reserved addresses, then seven sub-blocks of
                    /// 16 each. 16 + 7 × 16 = 128 matches the stride between sources.
                    /// </summary>
                    public class FastMeterSourceSelectionSource_Area : MemoryAreaDetailed
                    {
                        public Source__PeakArea SourcePeak { get; private set; }
                        public Source__RmsArea SourceRms { get; private set; }
                        public Source__PresenceArea SourcePresence { get; private set; }
                        public Source__ClipArea SourceClip { get; private set; }
                        public Source__Spare1Area SourceSpare1 { get; private set; }
                        public Source__Spare2Area SourceSpare2 { get; private set; }
                        public Source__Spare3Area SourceSpare3 { get; private set; }

                        /// <summary>
                        /// Every instance passes the same literal child addresses, taken from the
                        /// first source's layout. Instances differ only in the start, end and index
                        /// given to the base, so any placement of sources 2 to 4 at their own
                        /// offsets has to come from CalculateChildAddress working with those
                        /// values.
                        /// </summary>
                        public FastMeterSourceSelectionSource_Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // The two 8-wide spaces move the cursor from 47104 to 47104 + 16 =
                            // 47120, where SourcePeak's literal start sits. Changing either value
                            // without changing the addresses below would misalign them.
                            AddSpace(8);
                            AddSpace(8);
                            // Peak, RMS, presence and clip come in this order, each 16 wide, from
                            // 47120 to 47184.
                            SourcePeak = AddField<Source__PeakArea>(new Source__PeakArea(this, CalculateChildAddress(47120), CalculateChildAddress(47136)));
                            SourceRms = AddField<Source__RmsArea>(new Source__RmsArea(this, CalculateChildAddress(47136), CalculateChildAddress(47152)));
                            SourcePresence = AddField<Source__PresenceArea>(new Source__PresenceArea(this, CalculateChildAddress(47152), CalculateChildAddress(47168)));
                            SourceClip = AddField<Source__ClipArea>(new Source__ClipArea(this, CalculateChildAddress(47168), CalculateChildAddress(47184)));
                            // The three spare sub-blocks continue at 16-wide steps, 47184 to
                            // 47232. They keep the source at 128 so the stride used by the parent
                            // holds.
                            SourceSpare1 = AddField<Source__Spare1Area>(new Source__Spare1Area(this, CalculateChildAddress(47184), CalculateChildAddress(47200)));
                            SourceSpare2 = AddField<Source__Spare2Area>(new Source__Spare2Area(this, CalculateChildAddress(47200), CalculateChildAddress(47216)));
                            // The last spare ends at 47232, the end of source 1's range. For other
                            // sources this literal is the same value, shifted only by whatever
                            // CalculateChildAddress does.
                            SourceSpare3 = AddField<Source__Spare3Area>(new Source__Spare3Area(this, CalculateChildAddress(47216), CalculateChildAddress(47232)));
                        }

                        /// <summary>
                        /// Peak readings for four channels, stored as FLOAT32, unlike the B32
                        /// presence, clip and spare blocks.
                        /// </summary>
                        public class Source__PeakArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SourcePeakChannel1 { get; private set; }
                            public MemoryAreaDetailed SourcePeakChannel2 { get; private set; }
                            public MemoryAreaDetailed SourcePeakChannel3 { get; private set; }
                            public MemoryAreaDetailed SourcePeakChannel4 { get; private set; }

                            public Source__PeakArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Four fields of 4 give 16, the 47120 to 47136 width the parent
                                // assigns to this sub-block.
                                SourcePeakChannel1 = AddField(4, Types.FLOAT32);
                                SourcePeakChannel2 = AddField(4, Types.FLOAT32);
                                SourcePeakChannel3 = AddField(4, Types.FLOAT32);
                                SourcePeakChannel4 = AddField(4, Types.FLOAT32);
                            }
                        }

                        public class Source__RmsArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SourceRmsChannel1 { get; private set; }
                            public MemoryAreaDetailed SourceRmsChannel2 { get; private set; }
                            public MemoryAreaDetailed SourceRmsChannel3 { get; private set; }
                            public MemoryAreaDetailed SourceRmsChannel4 { get; private set; }

                            public Source__RmsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Same FLOAT32 layout as peak: four channels of 4 filling the
                                // 47136 to 47152 span.
                                SourceRmsChannel1 = AddField(4, Types.FLOAT32);
                                SourceRmsChannel2 = AddField(4, Types.FLOAT32);
                                SourceRmsChannel3 = AddField(4, Types.FLOAT32);
                                SourceRmsChannel4 = AddField(4, Types.FLOAT32);
                            }
                        }

                        public class Source__PresenceArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SourcePresenceChannel1 { get; private set; }
                            public MemoryAreaDetailed SourcePresenceChannel2 { get; private set; }
                            public MemoryAreaDetailed SourcePresenceChannel3 { get; private set; }
                            public MemoryAreaDetailed SourcePresenceChannel4 { get; private set; }

                            public Source__PresenceArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Presence uses B32 rather than FLOAT32, with the same
                                // 4-per-channel sizing, so the 16-wide span 47152 to 47168 still
                                // holds exactly four fields.
                                SourcePresenceChannel1 = AddField(4, Types.B32);
                                SourcePresenceChannel2 = AddField(4, Types.B32);
                                SourcePresenceChannel3 = AddField(4, Types.B32);
                                SourcePresenceChannel4 = AddField(4, Types.B32);
                            }
                        }

                        public class Source__ClipArea : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SourceClipChannel1 { get; private set; }
                            public MemoryAreaDetailed SourceClipChannel2 { get; private set; }
                            public MemoryAreaDetailed SourceClipChannel3 { get; private set; }
                            public MemoryAreaDetailed SourceClipChannel4 { get; private set; }

                            public Source__ClipArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                // Clip mirrors presence: four B32 fields of 4 across 47168 to
                                // 47184.
                                SourceClipChannel1 = AddField(4, Types.B32);
                                SourceClipChannel2 = AddField(4, Types.B32);
                                SourceClipChannel3 = AddField(4, Types.B32);
                                SourceClipChannel4 = AddField(4, Types.B32);
                            }
                        }

                        /// <summary>
                        /// The three spare sub-blocks keep the per-channel B32 shape of presence
                        /// and clip, so all seven sub-blocks stay 16 wide.
                        /// </summary>
                        public class Source__Spare1Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SourceSpare1Channel1 { get; private set; }
                            public MemoryAreaDetailed SourceSpare1Channel2 { get; private set; }
                            public MemoryAreaDetailed SourceSpare1Channel3 { get; private set; }
                            public MemoryAreaDetailed SourceSpare1Channel4 { get; private set; }

                            public Source__Spare1Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                SourceSpare1Channel1 = AddField(4, Types.B32);
                                SourceSpare1Channel2 = AddField(4, Types.B32);
                                SourceSpare1Channel3 = AddField(4, Types.B32);
                                SourceSpare1Channel4 = AddField(4, Types.B32);
                            }
                        }

                        public class Source__Spare2Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SourceSpare2Channel1 { get; private set; }
                            public MemoryAreaDetailed SourceSpare2Channel2 { get; private set; }
                            public MemoryAreaDetailed SourceSpare2Channel3 { get; private set; }
                            public MemoryAreaDetailed SourceSpare2Channel4 { get; private set; }

                            public Source__Spare2Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                SourceSpare2Channel1 = AddField(4, Types.B32);
                                SourceSpare2Channel2 = AddField(4, Types.B32);
                                SourceSpare2Channel3 = AddField(4, Types.B32);
                                SourceSpare2Channel4 = AddField(4, Types.B32);
                            }
                        }

                        public class Source__Spare3Area : MemoryAreaDetailed
                        {
                            public MemoryAreaDetailed SourceSpare3Channel1 { get; private set; }
                            public MemoryAreaDetailed SourceSpare3Channel2 { get; private set; }
                            public MemoryAreaDetailed SourceSpare3Channel3 { get; private set; }
                            public MemoryAreaDetailed SourceSpare3Channel4 { get; private set; }

                            public Source__Spare3Area(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                            {
                                SourceSpare3Channel1 = AddField(4, Types.B32);
                                SourceSpare3Channel2 = AddField(4, Types.B32);
                                SourceSpare3Channel3 = AddField(4, Types.B32);
                                SourceSpare3Channel4 = AddField(4, Types.B32);
                            }
                        }
                    }

                    /// <summary>
                    /// Backup selection block: one field per source, 16 wide in total, at the end
                    /// of source selection.
                    /// </summary>
                    public class FastMeterSourceSelectionBackupSettingsArea : MemoryAreaDetailed
                    {
                        public MemoryAreaDetailed SelectedBackup1 { get; private set; }
                        public MemoryAreaDetailed SelectedBackup2 { get; private set; }
                        public MemoryAreaDetailed SelectedBackup3 { get; private set; }
                        public MemoryAreaDetailed SelectedBackup4 { get; private set; }

                        public FastMeterSourceSelectionBackupSettingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Four B8 fields with a first argument of 4 each give 16, matching the
                            // 47616 to 47632 span. Their order, 1 to 4, lines up with the four
                            // source properties above.
                            SelectedBackup1 = AddField(4, Types.B8);
                            SelectedBackup2 = AddField(4, Types.B8);
                            SelectedBackup3 = AddField(4, Types.B8);
                            SelectedBackup4 = AddField(4, Types.B8);
                        }
                    }
                }

                public partial class FastMeterInputMatrixArea : MemoryAreaDetailed
                {
                    /// <summary>
                    /// Peak and RMS matrices share the 32-address range 47680 to 47712 given in
                    /// FastMetersArea. These properties are assigned outside this part of the
                    /// class.
                    /// </summary>
                    public FastMeterPeakInputMatrixArea FastMeterPeakInputMatrix { get; private set; }
                    public FastMeterRmsInputMatrixArea FastMeterRmsInputMatrix { get; private set; }
                }
            }
        }
    }
}
