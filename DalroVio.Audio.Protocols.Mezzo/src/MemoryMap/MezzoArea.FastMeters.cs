using DalroVio.Audio.Common.Flexa.MemoryMap;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea : MainBaseArea
    {
        public partial class ReadingsArea : MainBaseArea
        {
            public partial class FastMetersArea : MainBaseArea
            {
                public partial class FastMeterSourceSelectionArea : MainBaseArea
                {
                    public partial class FastMeterSourceSelectionSource_Area : MainBaseArea
                    {
                        /// <summary>
                        /// Each Source block's children sit back to back in 16-byte steps from
                        /// 47120 to 47232, so seven sub-areas cover 112 bytes. Each end address
                        /// equals the next start address, and a child moved or resized must keep
                        /// that chain unbroken.
                        /// </summary>
                        public FastMeterSourceSelectionSource_Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Peak levels take the first 16 bytes, from 47120 to 47136. That is
                            // four float fields of 4 bytes each, one per channel.
                            SourcePeak = AddField(new SourcePeakArea(this, CalculateChildAddress(47120), CalculateChildAddress(47136)));
                            // RMS levels follow straight after the peak block, from 47136 to
                            // 47152, with the same four-float layout.
                            SourceRms = AddField(new SourceRmsArea(this, CalculateChildAddress(47136), CalculateChildAddress(47152)));
                            // Presence flags start at 47152. Each flag is a Bool but is still
                            // given 4 bytes, so four channels fill 16 bytes, the same as the float
                            // blocks.
                            SourcePresence = AddField(new SourcePresenceArea(this, CalculateChildAddress(47152), CalculateChildAddress(47168)));
                            // Clip flags use the same 4-byte Bool layout as presence, from 47168
                            // to 47184.
                            SourceClip = AddField(new SourceClipArea(this, CalculateChildAddress(47168), CalculateChildAddress(47184)));
                            // The three spare blocks keep the same 16-byte, four-Bool shape as
                            // clip, which holds the stride of the Source block constant up to
                            // 47232.
                            SourceSpare1 = AddField(new SourceSpare1Area(this, CalculateChildAddress(47184), CalculateChildAddress(47200)));
                            SourceSpare2 = AddField(new SourceSpare2Area(this, CalculateChildAddress(47200), CalculateChildAddress(47216)));
                            SourceSpare3 = AddField(new SourceSpare3Area(this, CalculateChildAddress(47216), CalculateChildAddress(47232)));
                        }

						
                        /// <summary>
                        /// Holds one float peak level per channel. Four fields of 4 bytes give 16
                        /// bytes, which matches the 47120 to 47136 range the parent passes in.
                        /// </summary>
                        public class SourcePeakArea : MainBaseArea
                        {
                            // Source's Channel1 read-only field.
                            public MainBaseArea SourcePeakChannel1 { get; private set; }
                            // Source's Channel2 read-only field.
                            public MainBaseArea SourcePeakChannel2 { get; private set; }
                            // Source's Channel3 read-only field.
                            public MainBaseArea SourcePeakChannel3 { get; private set; }
                            // Source's Channel4 read-only field.
                            public MainBaseArea SourcePeakChannel4 { get; private set; }

                            /// <summary>
                            /// The AddField calls run in channel order, Channel1 first. The byte
                            /// sizes sum to 16, matching the range this area is given, so adding or
                            /// widening a field means changing the parent's addresses too.
                            /// </summary>
                            public SourcePeakArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Source's Channel1 read-only field.
                                SourcePeakChannel1 = AddField(4, Types.Float);
                                // Source's Channel2 read-only field.
                                SourcePeakChannel2 = AddField(4, Types.Float);
                                // Source's Channel3 read-only field.
                                SourcePeakChannel3 = AddField(4, Types.Float);
                                // Source's Channel4 read-only field.
                                SourcePeakChannel4 = AddField(4, Types.Float);
                            }
                        }
                        /// <summary>
                        /// Holds one float RMS level per channel. Its 16 bytes match the 47136 to
                        /// 47152 range set by the parent.
                        /// </summary>
                        public class SourceRmsArea : MainBaseArea
                        {
                            // Source's Channel1 read-only field.
                            public MainBaseArea SourceRmsChannel1 { get; private set; }
                            // Source's Channel2 read-only field.
                            public MainBaseArea SourceRmsChannel2 { get; private set; }
                            // Source's Channel3 read-only field.
                            public MainBaseArea SourceRmsChannel3 { get; private set; }
                            // Source's Channel4 read-only field.
                            public MainBaseArea SourceRmsChannel4 { get; private set; }

                            /// <summary>
                            /// The channel order and the 4-byte size of each field must stay the
                            /// same as in SourcePeakArea, so that the two blocks line up channel
                            /// for channel.
                            /// </summary>
                            public SourceRmsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Source's Channel1 read-only field.
                                SourceRmsChannel1 = AddField(4, Types.Float);
                                // Source's Channel2 read-only field.
                                SourceRmsChannel2 = AddField(4, Types.Float);
                                // Source's Channel3 read-only field.
                                SourceRmsChannel3 = AddField(4, Types.Float);
                                // Source's Channel4 read-only field.
                                SourceRmsChannel4 = AddField(4, Types.Float);
                            }
                        }
                        /// <summary>
                        /// Holds one presence flag per channel. Each is a Bool stored in a 4-byte
                        /// slot, not a single byte.
                        /// </summary>
                        public class SourcePresenceArea : MainBaseArea
                        {
                            // Source's Channel1 read-only field.
                            public MainBaseArea SourcePresenceChannel1 { get; private set; }
                            // Source's Channel2 read-only field.
                            public MainBaseArea SourcePresenceChannel2 { get; private set; }
                            // Source's Channel3 read-only field.
                            public MainBaseArea SourcePresenceChannel3 { get; private set; }
                            // Source's Channel4 read-only field.
                            public MainBaseArea SourcePresenceChannel4 { get; private set; }

                            /// <summary>
                            /// Four 4-byte Bool fields give 16 bytes. Shrinking them to 1 byte
                            /// would leave the 47152 to 47168 range only partly described.
                            /// </summary>
                            public SourcePresenceArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Source's Channel1 read-only field.
                                SourcePresenceChannel1 = AddField(4, Types.Bool);
                                // Source's Channel2 read-only field.
                                SourcePresenceChannel2 = AddField(4, Types.Bool);
                                // Source's Channel3 read-only field.
                                SourcePresenceChannel3 = AddField(4, Types.Bool);
                                // Source's Channel4 read-only field.
                                SourcePresenceChannel4 = AddField(4, Types.Bool);
                            }
                        }
                        /// <summary>
                        /// Holds one clip flag per channel, laid out like the presence flags.
                        /// </summary>
                        public class SourceClipArea : MainBaseArea
                        {
                            // Source's Channel1 read-only field.
                            public MainBaseArea SourceClipChannel1 { get; private set; }
                            // Source's Channel2 read-only field.
                            public MainBaseArea SourceClipChannel2 { get; private set; }
                            // Source's Channel3 read-only field.
                            public MainBaseArea SourceClipChannel3 { get; private set; }
                            // Source's Channel4 read-only field.
                            public MainBaseArea SourceClipChannel4 { get; private set; }

                            /// <summary>
                            /// Uses the same 4-byte Bool slots as SourcePresenceArea, so the sum
                            /// stays at 16 bytes, matching 47168 to 47184.
                            /// </summary>
                            public SourceClipArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Source's Channel1 read-only field.
                                SourceClipChannel1 = AddField(4, Types.Bool);
                                // Source's Channel2 read-only field.
                                SourceClipChannel2 = AddField(4, Types.Bool);
                                // Source's Channel3 read-only field.
                                SourceClipChannel3 = AddField(4, Types.Bool);
                                // Source's Channel4 read-only field.
                                SourceClipChannel4 = AddField(4, Types.Bool);
                            }
                        }
                        /// <summary>
                        /// The first spare block has four Bool channels, kept in the Source layout
                        /// so the next block still starts at 47200.
                        /// </summary>
                        public class SourceSpare1Area : MainBaseArea
                        {
                            // Source's Channel1 read-only field.
                            public MainBaseArea SourceSpare1Channel1 { get; private set; }
                            // Source's Channel2 read-only field.
                            public MainBaseArea SourceSpare1Channel2 { get; private set; }
                            // Source's Channel3 read-only field.
                            public MainBaseArea SourceSpare1Channel3 { get; private set; }
                            // Source's Channel4 read-only field.
                            public MainBaseArea SourceSpare1Channel4 { get; private set; }

                            /// <summary>
                            /// The 16 bytes here match the 47184 to 47200 range given by the
                            /// parent.
                            /// </summary>
                            public SourceSpare1Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Source's Channel1 read-only field.
                                SourceSpare1Channel1 = AddField(4, Types.Bool);
                                // Source's Channel2 read-only field.
                                SourceSpare1Channel2 = AddField(4, Types.Bool);
                                // Source's Channel3 read-only field.
                                SourceSpare1Channel3 = AddField(4, Types.Bool);
                                // Source's Channel4 read-only field.
                                SourceSpare1Channel4 = AddField(4, Types.Bool);
                            }
                        }
                        /// <summary>
                        /// The second spare block has the same four-Bool, 16-byte shape as the
                        /// other spares.
                        /// </summary>
                        public class SourceSpare2Area : MainBaseArea
                        {
                            // Source's Channel1 read-only field.
                            public MainBaseArea SourceSpare2Channel1 { get; private set; }
                            // Source's Channel2 read-only field.
                            public MainBaseArea SourceSpare2Channel2 { get; private set; }
                            // Source's Channel3 read-only field.
                            public MainBaseArea SourceSpare2Channel3 { get; private set; }
                            // Source's Channel4 read-only field.
                            public MainBaseArea SourceSpare2Channel4 { get; private set; }

                            /// <summary>
                            /// The 16 bytes here match the 47200 to 47216 range given by the
                            /// parent.
                            /// </summary>
                            public SourceSpare2Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Source's Channel1 read-only field.
                                SourceSpare2Channel1 = AddField(4, Types.Bool);
                                // Source's Channel2 read-only field.
                                SourceSpare2Channel2 = AddField(4, Types.Bool);
                                // Source's Channel3 read-only field.
                                SourceSpare2Channel3 = AddField(4, Types.Bool);
                                // Source's Channel4 read-only field.
                                SourceSpare2Channel4 = AddField(4, Types.Bool);
                            }
                        }
                        /// <summary>
                        /// The third spare block closes the Source block at 47232.
                        /// </summary>
                        public class SourceSpare3Area : MainBaseArea
                        {
                            // Source's Channel1 read-only field.
                            public MainBaseArea SourceSpare3Channel1 { get; private set; }
                            // Source's Channel2 read-only field.
                            public MainBaseArea SourceSpare3Channel2 { get; private set; }
                            // Source's Channel3 read-only field.
                            public MainBaseArea SourceSpare3Channel3 { get; private set; }
                            // Source's Channel4 read-only field.
                            public MainBaseArea SourceSpare3Channel4 { get; private set; }

                            /// <summary>
                            /// The 16 bytes here match the 47216 to 47232 range given by the
                            /// parent.
                            /// </summary>
                            public SourceSpare3Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                            {
                                // Source's Channel1 read-only field.
                                SourceSpare3Channel1 = AddField(4, Types.Bool);
                                // Source's Channel2 read-only field.
                                SourceSpare3Channel2 = AddField(4, Types.Bool);
                                // Source's Channel3 read-only field.
                                SourceSpare3Channel3 = AddField(4, Types.Bool);
                                // Source's Channel4 read-only field.
                                SourceSpare3Channel4 = AddField(4, Types.Bool);
                            }
                        }
                    } 
					
                    /// <summary>
                    /// Unlike the read-only meter blocks above, these four selections are marked
                    /// read and write. Each is stored as a UInt32.
                    /// </summary>
                    public class FastMeterSourceSelectionBackupSettingsArea : MainBaseArea
                    {
                        // Source Backup 1 Selected Channel Read / write field.
                        public MainBaseArea SelectedBackup1 { get; private set; }
                        // Source Backup 2 Selected Channel Read / write field.
                        public MainBaseArea SelectedBackup2 { get; private set; }
                        // Source Backup 3 Selected Channel Read / write field.
                        public MainBaseArea SelectedBackup3 { get; private set; }
                        // Source Backup 4 Selected Channel Read / write field.
                        public MainBaseArea SelectedBackup4 { get; private set; }

                        /// <summary>
                        /// Four UInt32 fields of 4 bytes each take 16 bytes. The area's range is
                        /// set by its parent, so these sizes must agree with that range.
                        /// </summary>
                        public FastMeterSourceSelectionBackupSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Source Backup 1 Selected Channel Read / write field.
                            SelectedBackup1 = AddField(4, Types.UInt32);
                            // Source Backup 2 Selected Channel Read / write field.
                            SelectedBackup2 = AddField(4, Types.UInt32);
                            // Source Backup 3 Selected Channel Read / write field.
                            SelectedBackup3 = AddField(4, Types.UInt32);
                            // Source Backup 4 Selected Channel Read / write field.
                            SelectedBackup4 = AddField(4, Types.UInt32);
                        }
                    } 		
                }
                /// <summary>
                /// Groups the peak and RMS input matrix meters into two adjacent 16-byte blocks,
                /// from 47680 to 47712.
                /// </summary>
                public class FastMeterInputMatrixArea : MainBaseArea
                {
                    /// <summary>
                    /// Peak block, from 47680 to 47696.
                    /// </summary>
                    public FastMeterPeakInputMatrixArea FastMeterPeakInputMatrix { get; private set; }
                    /// <summary>
                    /// RMS block, from 47696 to 47712, starting where the peak block ends.
                    /// </summary>
                    public FastMeterRmsInputMatrixArea FastMeterRmsInputMatrix { get; private set; }

                    /// <summary>
                    /// The peak block is added before the RMS block, which matches their address
                    /// order.
                    /// </summary>
                    public FastMeterInputMatrixArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The range is 16 bytes, which holds four 4-byte floats.
                        FastMeterPeakInputMatrix = AddField(new FastMeterPeakInputMatrixArea(this, CalculateChildAddress(47680), CalculateChildAddress(47696)));
                        // The range starts at the end address of the peak block, so the two blocks
                        // share no bytes.
                        FastMeterRmsInputMatrix = AddField(new FastMeterRmsInputMatrixArea(this, CalculateChildAddress(47696), CalculateChildAddress(47712)));
                    }

					
                    /// <summary>
                    /// Four float peak readings of 4 bytes each fill the 16-byte peak range.
                    /// </summary>
                    public class FastMeterPeakInputMatrixArea : MainBaseArea
                    {
                        // Input Matrix's read-only field.
                        public MainBaseArea PeakInputMatrix1 { get; private set; }
                        // Input Matrix's read-only field.
                        public MainBaseArea PeakInputMatrix2 { get; private set; }
                        // Input Matrix's read-only field.
                        public MainBaseArea PeakInputMatrix3 { get; private set; }
                        // Input Matrix's read-only field.
                        public MainBaseArea PeakInputMatrix4 { get; private set; }

                        /// <summary>
                        /// The fields are added in order 1 to 4, and together they take exactly 16
                        /// bytes.
                        /// </summary>
                        public FastMeterPeakInputMatrixArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Input Matrix's read-only field.
                            PeakInputMatrix1 = AddField(4, Types.Float);
                            // Input Matrix's read-only field.
                            PeakInputMatrix2 = AddField(4, Types.Float);
                            // Input Matrix's read-only field.
                            PeakInputMatrix3 = AddField(4, Types.Float);
                            // Input Matrix's read-only field.
                            PeakInputMatrix4 = AddField(4, Types.Float);
                        }
                    }
                    /// <summary>
                    /// Four float RMS readings, in the same order as the peak block.
                    /// </summary>
                    public class FastMeterRmsInputMatrixArea : MainBaseArea
                    {
                        // Input Matrix's read-only field.
                        public MainBaseArea RmsInputMatrix1 { get; private set; }
                        // Input Matrix's read-only field.
                        public MainBaseArea RmsInputMatrix2 { get; private set; }
                        // Input Matrix's read-only field.
                        public MainBaseArea RmsInputMatrix3 { get; private set; }
                        // Input Matrix's read-only field.
                        public MainBaseArea RmsInputMatrix4 { get; private set; }

                        /// <summary>
                        /// The fields are added in order 1 to 4, and together they take exactly 16
                        /// bytes.
                        /// </summary>
                        public FastMeterRmsInputMatrixArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Input Matrix's read-only field.
                            RmsInputMatrix1 = AddField(4, Types.Float);
                            // Input Matrix's read-only field.
                            RmsInputMatrix2 = AddField(4, Types.Float);
                            // Input Matrix's read-only field.
                            RmsInputMatrix3 = AddField(4, Types.Float);
                            // Input Matrix's read-only field.
                            RmsInputMatrix4 = AddField(4, Types.Float);
                        }
                    }
                }
                public partial class FastMeterWaysArea : MainBaseArea
                {
                    /// <summary>
                    /// The way meters run from 47808 to 48056. Most are 16-byte blocks of four
                    /// floats, one per channel.
                    /// </summary>
                    public FastMeterWaysVPeakArea FastMeterWaysVPeak { get; private set; }
                    public FastMeterWaysVRmsArea FastMeterWaysVRms { get; private set; }
                    public FastMeterWaysIPeakArea FastMeterWaysIPeak { get; private set; }
                    public FastMeterWaysIRmsArea FastMeterWaysIRms { get; private set; }
                    public FastMeterWaysSoaGainReductionThermalLimiterArea FastMeterWaysSoaGainReductionThermalLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionVoltageHfLimiterArea FastMeterWaysSoaGainReductionVoltageHfLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionCurrentLongLimiterArea FastMeterWaysSoaGainReductionCurrentLongLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionCurrentShortLimiterArea FastMeterWaysSoaGainReductionCurrentShortLimiter { get; private set; }
                    public FastMeterWaysSoaGainReductionPowerLimiterArea FastMeterWaysSoaGainReductionPowerLimiter { get; private set; }
                    public FastMeterWaysUserGainReductionVoltageLimiterPeakArea FastMeterWaysUserGainReductionVoltageLimiterPeak { get; private set; }
                    public FastMeterWaysUserGainReductionVoltageLimiterRmsArea FastMeterWaysUserGainReductionVoltageLimiterRms { get; private set; }
                    public FastMeterWaysUserGainReductionClipLimiterArea FastMeterWaysUserGainReductionClipLimiter { get; private set; }
                    public FastMeterWaysUserGainReductionTotalArea FastMeterWaysUserGainReductionTotal { get; private set; }
                    /// <summary>
                    /// Presence and clipping each get only 4 bytes, not 16.
                    /// </summary>
                    public FastMeterWaysSignalPresenceArea FastMeterWaysSignalPresence { get; private set; }
                    public FastMeterWaysSignalClippingArea FastMeterWaysSignalClipping { get; private set; }
                    /// <summary>
                    /// Headroom takes the last 16 bytes, ending at 48056.
                    /// </summary>
                    public FastMeterWaysHeadroomArea FastMeterWaysHeadroom { get; private set; }

                    /// <summary>
                    /// The children are added in ascending address order, and each end address
                    /// equals the next start address. The one exception is between IRms, which ends
                    /// at 47872, and the thermal limiter, which starts at 47888.
                    /// </summary>
                    public FastMeterWaysArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The voltage peak block takes 16 bytes, from 47808 to 47824.
                        FastMeterWaysVPeak = AddField(new FastMeterWaysVPeakArea(this, CalculateChildAddress(47808), CalculateChildAddress(47824)));
                        FastMeterWaysVRms = AddField(new FastMeterWaysVRmsArea(this, CalculateChildAddress(47824), CalculateChildAddress(47840)));
                        FastMeterWaysIPeak = AddField(new FastMeterWaysIPeakArea(this, CalculateChildAddress(47840), CalculateChildAddress(47856)));
                        // The current RMS block ends at 47872. The bytes from 47872 to 47888 are
                        // not given to any child here.
                        FastMeterWaysIRms = AddField(new FastMeterWaysIRmsArea(this, CalculateChildAddress(47856), CalculateChildAddress(47872)));
                        // The SOA gain reduction blocks start at 47888 and run in 16-byte steps up
                        // to 47968.
                        FastMeterWaysSoaGainReductionThermalLimiter = AddField(new FastMeterWaysSoaGainReductionThermalLimiterArea(this, CalculateChildAddress(47888), CalculateChildAddress(47904)));
                        FastMeterWaysSoaGainReductionVoltageHfLimiter = AddField(new FastMeterWaysSoaGainReductionVoltageHfLimiterArea(this, CalculateChildAddress(47904), CalculateChildAddress(47920)));
                        FastMeterWaysSoaGainReductionCurrentLongLimiter = AddField(new FastMeterWaysSoaGainReductionCurrentLongLimiterArea(this, CalculateChildAddress(47920), CalculateChildAddress(47936)));
                        FastMeterWaysSoaGainReductionCurrentShortLimiter = AddField(new FastMeterWaysSoaGainReductionCurrentShortLimiterArea(this, CalculateChildAddress(47936), CalculateChildAddress(47952)));
                        FastMeterWaysSoaGainReductionPowerLimiter = AddField(new FastMeterWaysSoaGainReductionPowerLimiterArea(this, CalculateChildAddress(47952), CalculateChildAddress(47968)));
                        // The user gain reduction blocks start at 47968 and run in 16-byte steps
                        // up to 48032.
                        FastMeterWaysUserGainReductionVoltageLimiterPeak = AddField(new FastMeterWaysUserGainReductionVoltageLimiterPeakArea(this, CalculateChildAddress(47968), CalculateChildAddress(47984)));
                        FastMeterWaysUserGainReductionVoltageLimiterRms = AddField(new FastMeterWaysUserGainReductionVoltageLimiterRmsArea(this, CalculateChildAddress(47984), CalculateChildAddress(48000)));
                        FastMeterWaysUserGainReductionClipLimiter = AddField(new FastMeterWaysUserGainReductionClipLimiterArea(this, CalculateChildAddress(48000), CalculateChildAddress(48016)));
                        FastMeterWaysUserGainReductionTotal = AddField(new FastMeterWaysUserGainReductionTotalArea(this, CalculateChildAddress(48016), CalculateChildAddress(48032)));
                        // This block is only 4 bytes, from 48032 to 48036, so it cannot use the
                        // four-field, 16-byte layout of the other way blocks.
                        FastMeterWaysSignalPresence = AddField(new FastMeterWaysSignalPresenceArea(this, CalculateChildAddress(48032), CalculateChildAddress(48036)));
                        // This is also a 4-byte block, from 48036 to 48040. Together with presence
                        // it takes 8 bytes before headroom starts.
                        FastMeterWaysSignalClipping = AddField(new FastMeterWaysSignalClippingArea(this, CalculateChildAddress(48036), CalculateChildAddress(48040)));
                        // Headroom goes back to a 16-byte range, from 48040 to 48056.
                        FastMeterWaysHeadroom = AddField(new FastMeterWaysHeadroomArea(this, CalculateChildAddress(48040), CalculateChildAddress(48056)));
                    }

					
                    /// <summary>
                    /// Four float voltage peak values, one per channel. At 4 bytes each they fill
                    /// 47808 to 47824.
                    /// </summary>
                    public class FastMeterWaysVPeakArea : MainBaseArea
                    {
                        // VPeak value of Channel 1 of XBLR read-only field.
                        public MainBaseArea VPeakCH1 { get; private set; }
                        // VPeak value of Channel 2 of XBLR read-only field.
                        public MainBaseArea VPeakCH2 { get; private set; }
                        // VPeak value of Channel 3 of XBLR read-only field.
                        public MainBaseArea VPeakCH3 { get; private set; }
                        // VPeak value of Channel 4 of XBLR read-only field.
                        public MainBaseArea VPeakCH4 { get; private set; }

                        /// <summary>
                        /// The channels are added in order CH1 to CH4. Each field is 4 bytes, for
                        /// 16 bytes in all.
                        /// </summary>
                        public FastMeterWaysVPeakArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // VPeak value of Channel 1 of XBLR read-only field.
                            VPeakCH1 = AddField(4, Types.Float);
                            // VPeak value of Channel 2 of XBLR read-only field.
                            VPeakCH2 = AddField(4, Types.Float);
                            // VPeak value of Channel 3 of XBLR read-only field.
                            VPeakCH3 = AddField(4, Types.Float);
                            // VPeak value of Channel 4 of XBLR read-only field.
                            VPeakCH4 = AddField(4, Types.Float);
                        }
                    }
                    /// <summary>
                    /// Four float voltage RMS values, laid out like the voltage peak block.
                    /// </summary>
                    public class FastMeterWaysVRmsArea : MainBaseArea
                    {
                        // VRms value of Channel 1 of XBLR read-only field.
                        public MainBaseArea VRmsCH1 { get; private set; }
                        // VRms value of Channel 2 of XBLR read-only field.
                        public MainBaseArea VRmsCH2 { get; private set; }
                        // VRms value of Channel 3 of XBLR read-only field.
                        public MainBaseArea VRmsCH3 { get; private set; }
                        // VRms value of Channel 4 of XBLR read-only field.
                        public MainBaseArea VRmsCH4 { get; private set; }

                        /// <summary>
                        /// The channels are added in order CH1 to CH4, for 16 bytes in all.
                        /// </summary>
                        public FastMeterWaysVRmsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // VRms value of Channel 1 of XBLR read-only field.
                            VRmsCH1 = AddField(4, Types.Float);
                            // VRms value of Channel 2 of XBLR read-only field.
                            VRmsCH2 = AddField(4, Types.Float);
                            // VRms value of Channel 3 of XBLR read-only field.
                            VRmsCH3 = AddField(4, Types.Float);
                            // VRms value of Channel 4 of XBLR read-only field.
                            VRmsCH4 = AddField(4, Types.Float);
                        }
                    }
                    /// <summary>
                    /// Four float current peak values, in the range 47840 to 47856.
                    /// </summary>
                    public class FastMeterWaysIPeakArea : MainBaseArea
                    {
                        // IPeak value of Channel 1 of XBLR read-only field.
                        public MainBaseArea IPeakCH1 { get; private set; }
                        // IPeak value of Channel 2 of XBLR read-only field.
                        public MainBaseArea IPeakCH2 { get; private set; }
                        // IPeak value of Channel 3 of XBLR read-only field.
                        public MainBaseArea IPeakCH3 { get; private set; }
                        // IPeak value of Channel 4 of XBLR read-only field.
                        public MainBaseArea IPeakCH4 { get; private set; }

                        /// <summary>
                        /// The channels are added in order CH1 to CH4, for 16 bytes in all.
                        /// </summary>
                        public FastMeterWaysIPeakArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // IPeak value of Channel 1 of XBLR read-only field.
                            IPeakCH1 = AddField(4, Types.Float);
                            // IPeak value of Channel 2 of XBLR read-only field.
                            IPeakCH2 = AddField(4, Types.Float);
                            // IPeak value of Channel 3 of XBLR read-only field.
                            IPeakCH3 = AddField(4, Types.Float);
                            // IPeak value of Channel 4 of XBLR read-only field.
                            IPeakCH4 = AddField(4, Types.Float);
                        }
                    }
                    /// <summary>
                    /// Four float current RMS values. This block ends at 47872.
                    /// </summary>
                    public class FastMeterWaysIRmsArea : MainBaseArea
                    {
                        // IRms value of Channel 1 of XBLR read-only field.
                        public MainBaseArea IRmsCH1 { get; private set; }
                        // IRms value of Channel 2 of XBLR read-only field.
                        public MainBaseArea IRmsCH2 { get; private set; }
                        // IRms value of Channel 3 of XBLR read-only field.
                        public MainBaseArea IRmsCH3 { get; private set; }
                        // IRms value of Channel 4 of XBLR read-only field.
                        public MainBaseArea IRmsCH4 { get; private set; }

                        /// <summary>
                        /// The channels are added in order CH1 to CH4, for 16 bytes in all.
                        /// </summary>
                        public FastMeterWaysIRmsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // IRms value of Channel 1 of XBLR read-only field.
                            IRmsCH1 = AddField(4, Types.Float);
                            // IRms value of Channel 2 of XBLR read-only field.
                            IRmsCH2 = AddField(4, Types.Float);
                            // IRms value of Channel 3 of XBLR read-only field.
                            IRmsCH3 = AddField(4, Types.Float);
                            // IRms value of Channel 4 of XBLR read-only field.
                            IRmsCH4 = AddField(4, Types.Float);
                        }
                    }
                    /// <summary>
                    /// Four float thermal limiter gain reduction values, in the range 47888 to
                    /// 47904.
                    /// </summary>
                    public class FastMeterWaysSoaGainReductionThermalLimiterArea : MainBaseArea
                    {
                        // SoaGainReductionThermalLimiter value of Channel 1 of XBLR read-only field.
                        public MainBaseArea SoaGainReductionThermalLimiterCH1 { get; private set; }
                        // SoaGainReductionThermalLimiter value of Channel 2 of XBLR read-only field.
                        public MainBaseArea SoaGainReductionThermalLimiterCH2 { get; private set; }
                        // SoaGainReductionThermalLimiter value of Channel 3 of XBLR read-only field.
                        public MainBaseArea SoaGainReductionThermalLimiterCH3 { get; private set; }
                        // SoaGainReductionThermalLimiter value of Channel 4 of XBLR read-only field.
                        public MainBaseArea SoaGainReductionThermalLimiterCH4 { get; private set; }

                        /// <summary>
                        /// The channels are added in order CH1 to CH4. The 16 bytes match the range
                        /// given by the parent.
                        /// </summary>
                        public FastMeterWaysSoaGainReductionThermalLimiterArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // SoaGainReductionThermalLimiter value of Channel 1 of XBLR read-only field.
                            SoaGainReductionThermalLimiterCH1 = AddField(4, Types.Float);
                            // SoaGainReductionThermalLimiter value of Channel 2 of XBLR read-only field.
                            SoaGainReductionThermalLimiterCH2 = AddField(4, Types.Float);
                            // SoaGainReductionThermalLimiter value of Channel 3 of XBLR read-only field.
                            SoaGainReductionThermalLimiterCH3 = AddField(4, Types.Float);
                            // SoaGainReductionThermalLimiter value of Channel 4 of XBLR read-only field.
                            SoaGainReductionThermalLimiterCH4 = AddField(4, Types.Float);
                        }
                    }
                    public partial class FastMeterWaysSoaGainReductionVoltageHfLimiterArea : MainBaseArea
                    {
                        // SoaGainReductionVoltageHfLimiter value of Channel 1 of XBLR read-only field.
                        public MainBaseArea SoaGainReductionVoltageHfLimiterCH1 { get; private set; }
                    }
                } 				
            }
        }		
    }
}
