/*
 * Describes part of a device register map as a tree of nested areas, each built on MainBaseArea
 * with a parent, a start and end address, an index and an optional block index. A container area's
 * constructor creates each child with bounds wrapped in CalculateChildAddress and registers it
 * through AddField<T>, keeping the result in a property that only the class itself can set. A leaf
 * area registers its values with AddField(size, type[, key]) and leaves unnamed bytes with
 * AddSpace. Some leaves pass a dotted string key that ties a register to a named setting, and
 * others pass none.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Protocols.Flexa.MemoryMap;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    /// <summary>
    /// Memory Map Mezzo
    /// </summary>
    public partial class MezzoArea : MainBaseArea
    {
        #region Dante

        public partial class DanteRoutingArea : MainBaseArea
        {
            #region Dsp Tap Type

            public partial class DspTapTypeArea : MainBaseArea
            {
                public MainBaseArea Out3DanteRouteDspTapType { get; private set; }
                public MainBaseArea Out4DanteRouteDspTapType { get; private set; }

                /// <summary>
                /// Registers four one-byte Types.Byte tap values, one per Dante route output. The
                /// number in the key is zero-based while the property names count from 1, so Out1
                /// pairs with "danterouting.0.dsptap" and Out4 with "danterouting.3.dsptap". Keep
                /// that pairing if outputs are added or renamed.
                /// </summary>
                public DspTapTypeArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    Out1DanteRouteDspTapType = AddField(1, Types.Byte, "flexa.inputsource.danterouting.0.dsptap");
                    Out2DanteRouteDspTapType = AddField(1, Types.Byte, "flexa.inputsource.danterouting.1.dsptap");
                    Out3DanteRouteDspTapType = AddField(1, Types.Byte, "flexa.inputsource.danterouting.2.dsptap");
                    Out4DanteRouteDspTapType = AddField(1, Types.Byte, "flexa.inputsource.danterouting.3.dsptap");
                }
            }

            #endregion

            #region Channel

            /// <summary>
            /// Per-output Dante routing channel selector with the same shape as DspTapTypeArea:
            /// four one-byte fields under the same danterouting.N prefix, but with keys ending in
            /// "channel" rather than "dsptap".
            /// </summary>
            public class ChannelArea : MainBaseArea
            {
                public MainBaseArea Out1DanteRouteChannel { get; private set; }
                public MainBaseArea Out2DanteRouteChannel { get; private set; }
                public MainBaseArea Out3DanteRouteChannel { get; private set; }
                public MainBaseArea Out4DanteRouteChannel { get; private set; }

                public ChannelArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The key numbering is zero-based, as for the tap types: Out1 uses index 0 and
                    // Out4 uses index 3. AddField takes no explicit offset, so the order of these
                    // calls is the only thing that separates the four bytes. Reordering them
                    // changes which byte each output gets.
                    Out1DanteRouteChannel = AddField(1, Types.Byte, "flexa.inputsource.danterouting.0.channel");
                    Out2DanteRouteChannel = AddField(1, Types.Byte, "flexa.inputsource.danterouting.1.channel");
                    Out3DanteRouteChannel = AddField(1, Types.Byte, "flexa.inputsource.danterouting.2.channel");
                    Out4DanteRouteChannel = AddField(1, Types.Byte, "flexa.inputsource.danterouting.3.channel");
                }
            }

            #endregion
        }

        #endregion

        #region GPI Congiguration

        /// <summary>
        /// Container for the GPI block. It has no fields of its own and holds ModeArea as its
        /// single child.
        /// </summary>
        public class GPIConfigurationArea : MainBaseArea
        {
            #region Fields

            public ModeArea Mode { get; private set; }

            #endregion

            #region Constructors

            public GPIConfigurationArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // The child spans 0x9000 up to 0x9004, four bytes, which is exactly what
                // ModeArea's four one-byte fields add up to. The end is start plus total size
                // (0x9000 + 4 × 1 = 0x9004), and this end-exclusive pattern holds for the ranges
                // throughout the file.
                Mode = AddField<ModeArea>(new ModeArea(this, CalculateChildAddress(0x9000), CalculateChildAddress(0x9004)));
            }

            #endregion

            #region GPI Mode

            /// <summary>
            /// Four one-byte mode values, one per GPI input, numbered 1 to 4 in call order.
            /// </summary>
            public class ModeArea : MainBaseArea
            {
                public MainBaseArea GPI1Mode { get; private set; }
                public MainBaseArea GPI2Mode { get; private set; }
                public MainBaseArea GPI3Mode { get; private set; }
                public MainBaseArea GPI4Mode { get; private set; }

                public ModeArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // These fields pass no key, unlike the Dante routing and auto-standby ones, so
                    // this code ties them to no named setting string.
                    GPI1Mode = AddField(1, Types.Byte);
                    GPI2Mode = AddField(1, Types.Byte);
                    GPI3Mode = AddField(1, Types.Byte);
                    GPI4Mode = AddField(1, Types.Byte);
                }
            }

            #endregion
        }

        #endregion

        #region GPO Configuration

        /// <summary>
        /// Container for the GPO block, holding the relay registers as its single child.
        /// </summary>
        public class GPOConfigurationArea : MainBaseArea
        {
            #region Fields

            public RelayArea Relay { get; private set; }

            #endregion

            #region Constructors

            public GPOConfigurationArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // 0x9E00 to 0x9E0C is 12 bytes. That covers the two 4-byte words RelayArea
                // registers plus the 4-byte space it leaves between them.
                Relay = AddField<RelayArea>(new RelayArea(this, CalculateChildAddress(0x9E00), CalculateChildAddress(0x9E0C)));
            }

            #endregion

            #region Relay

            /// <summary>
            /// Relay registers: a mode word and a set-state word, both Types.UInt32, separated by
            /// an unnamed 4-byte gap.
            /// </summary>
            public class RelayArea : MainBaseArea
            {
                public MainBaseArea RelayMode { get; private set; }

                public MainBaseArea RelaySetState { get; private set; }

                public RelayArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    RelayMode = AddField(4, Types.UInt32);
                    // Keeps the gap between the two words. Without it, RelaySetState would follow
                    // RelayMode at 0x9E04 instead of 0x9E08, and the registered bytes would total
                    // 8, short of the 12-byte range.
                    AddSpace(4);
                    RelaySetState = AddField(4, Types.UInt32);
                }
            }

            #endregion
        }

        #endregion

        #region AmpliPowerConfig Setting Ares

        /// <summary>
        /// Container for power settings; the standby registers are its single child.
        /// </summary>
        public class PowerConfigArea : MainBaseArea
        {
            #region Field

            public StandbyArea Standby { get; private set; }

            #endregion

            #region Constructors

            public PowerConfigArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // 0xA000 to 0xA00C is 12 bytes, matching StandbyArea's layout of a 4-byte field, a
                // 4-byte space and another 4-byte field.
                Standby = AddField<StandbyArea>(new StandbyArea(this, CalculateChildAddress(0xA000), CalculateChildAddress(0xA00C)));
            }

            #endregion

            #region Area

            /// <summary>
            /// Standby control: a trigger and an auto power-down enable, each registered as
            /// Types.Bool in 4 bytes, with 4 unnamed bytes between them.
            /// </summary>
            public class StandbyArea : MainBaseArea
            {
                public MainBaseArea StandbyTrigger { get; private set; }
                public MainBaseArea AutoPowerDownEnable { get; private set; }

                public StandbyArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // The size argument, not the type, sets the width. These Bool fields take 4
                    // bytes each, while the pilot-tone detected flags further down are Bool fields
                    // of 1 byte each.
                    StandbyTrigger = AddField(4, Types.Bool);
                    // Pushes AutoPowerDownEnable to 8 bytes into the range, at 0xA008, instead of
                    // placing it straight after the trigger at 0xA004.
                    AddSpace(4);
                    // Only this value carries a key, which links it to the general auto-standby
                    // setting; the trigger above has none.
                    AutoPowerDownEnable = AddField(4, Types.Bool, "flexa.general.autostandbyenable");
                }
            }

            #endregion
        }

        #endregion

        #region Reading Area

        public partial class ReadingsArea : MainBaseArea
        {
            #region Fields

            /// <summary>
            /// Two meter blocks, kept as separate children with separate address ranges.
            /// </summary>
            public SlowMetersArea SlowMeters { get; private set; }
            public FastMetersArea FastMeters { get; private set; }

            #endregion

            #region Constructors

            public ReadingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {
                // Slow meters span 0xB000 to 0xB710 and fast meters span 0xB800 to 0xBBD0. The
                // 0xB710 to 0xB800 stretch between them is claimed by neither child.
                SlowMeters = AddField<SlowMetersArea>(new SlowMetersArea(this, CalculateChildAddress(0xB000), CalculateChildAddress(0xB710)));
                FastMeters = AddField<FastMetersArea>(new FastMetersArea(this, CalculateChildAddress(0xB800), CalculateChildAddress(0xBBD0)));
            }

            #endregion

            #region Slow Meters

            public partial class SlowMetersArea : MainBaseArea
            {
                public SlowMeterAliArea SlowMeterAli { get; private set; }
                public SlowMeterAmpliChannelsArea SlowMeterAmpliChannels { get; private set; }
                public SlowMeterExternalArea SlowMeterExternal { get; private set; }
                public SlowMeterSourceSelectionArea SlowMeterSourceSelection { get; private set; }
                public SlowMeterWaysArea SlowMeterWays { get; private set; }
                public SlowMeterPreWaysArea SlowMeterPreWays { get; private set; }
                public SlowMeterStandbyStateArea SlowMeterStandbyState { get; private set; }
                public SlowMeterChannelAlarmStatusesArea SlowMeterChannelAlarmStatuses { get; private set; }
                public SlowMeterAlarmStatusArea SlowMeterAlarmStatus { get; private set; }
                public SlowMeterMuteCodesArea SlowMeterMuteCodes { get; private set; }

                /// <summary>
                /// Builds ten meter groups inside 0xB000 to 0xB710. The literal bounds use the same
                /// numbering as this area's own range rather than offsets from its start: this area
                /// begins at 0xB000, and so does its first child. Some stretches belong to no
                /// child, for example 0xB020 to 0xB0F4 after the Ali group and 0xB104 to 0xB220
                /// after the amplifier channels.
                /// </summary>
                public SlowMetersArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    SlowMeterAli = AddField<SlowMeterAliArea>(new SlowMeterAliArea(this, CalculateChildAddress(0xB000), CalculateChildAddress(0xB020)));
                    SlowMeterAmpliChannels = AddField<SlowMeterAmpliChannelsArea>(new SlowMeterAmpliChannelsArea(this, CalculateChildAddress(0xB0F4), CalculateChildAddress(0xB104)));
                    SlowMeterExternal = AddField<SlowMeterExternalArea>(new SlowMeterExternalArea(this, CalculateChildAddress(0xB220), CalculateChildAddress(0xB224)));
                    SlowMeterSourceSelection = AddField<SlowMeterSourceSelectionArea>(new SlowMeterSourceSelectionArea(this, CalculateChildAddress(0xB300), CalculateChildAddress(0xB360)));
                    SlowMeterWays = AddField<SlowMeterWaysArea>(new SlowMeterWaysArea(this, CalculateChildAddress(0xB478), CalculateChildAddress(0xB4D8)));
                    SlowMeterPreWays = AddField<SlowMeterPreWaysArea>(new SlowMeterPreWaysArea(this, CalculateChildAddress(0xB5E8), CalculateChildAddress(0xB608)));
                    // StandbyState ends at 0xB63C, exactly where ChannelAlarmStatuses (20 bytes)
                    // starts. That group ends at 0xB650, where AlarmStatus (12 bytes) starts.
                    // These three groups are packed back to back, so lengthening any one of them
                    // would overlap the next.
                    SlowMeterStandbyState = AddField<SlowMeterStandbyStateArea>(new SlowMeterStandbyStateArea(this, CalculateChildAddress(0xB638), CalculateChildAddress(0xB63C)));
                    SlowMeterChannelAlarmStatuses = AddField<SlowMeterChannelAlarmStatusesArea>(new SlowMeterChannelAlarmStatusesArea(this, CalculateChildAddress(0xB63C), CalculateChildAddress(0xB650)));
                    SlowMeterAlarmStatus = AddField<SlowMeterAlarmStatusArea>(new SlowMeterAlarmStatusArea(this, CalculateChildAddress(0xB650), CalculateChildAddress(0xB65C)));
                    // Mute codes take 16 bytes starting at 0xB700. This is the last group in the
                    // slow-meter range, which ends at 0xB710.
                    SlowMeterMuteCodes = AddField<SlowMeterMuteCodesArea>(new SlowMeterMuteCodesArea(this, CalculateChildAddress(0xB700), CalculateChildAddress(0xB710)));
                }

                /// <summary>
                /// Eight 4-byte float readings, 8 × 4 = 32 bytes, filling 0xB000 to 0xB020.
                /// </summary>
                public class SlowMeterAliArea : MainBaseArea
                {
                    public MainBaseArea TempTrasf { get; private set; }
                    public MainBaseArea TempHeatSink { get; private set; }
                    public MainBaseArea VMainsRms { get; private set; }
                    public MainBaseArea VccP { get; private set; }
                    public MainBaseArea VccN { get; private set; }
                    public MainBaseArea FanCurrent { get; private set; }
                    public MainBaseArea VAuxP { get; private set; }
                    public MainBaseArea VAuxN { get; private set; }

                    public SlowMeterAliArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // No field is given an explicit offset, so each reading's position follows
                        // from how many fields are registered before it. TempTrasf comes first and
                        // VAuxN comes last, in bytes 28 to 31.
                        TempTrasf = AddField(4, Types.Float);
                        TempHeatSink = AddField(4, Types.Float);
                        VMainsRms = AddField(4, Types.Float);
                        VccP = AddField(4, Types.Float);
                        VccN = AddField(4, Types.Float);
                        FanCurrent = AddField(4, Types.Float);
                        VAuxP = AddField(4, Types.Float);
                        VAuxN = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Wrapper whose single child covers the same 0xB0F4 to 0xB104 range as the wrapper
                /// itself.
                /// </summary>
                public class SlowMeterAmpliChannelsArea : MainBaseArea
                {
                    public SlowMeterAmpliArea SlowMeterAmpli { get; private set; }

                    public SlowMeterAmpliChannelsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The child receives the wrapper's own bounds. The wrapper therefore adds
                        // a level of nesting but no bytes of its own.
                        SlowMeterAmpli = AddField<SlowMeterAmpliArea>(new SlowMeterAmpliArea(this, CalculateChildAddress(0xB0F4), CalculateChildAddress(0xB104)));
                    }

                    /// <summary>
                    /// Four per-channel float readings, 4 × 4 = 16 bytes, matching the 0x10 length
                    /// of 0xB0F4 to 0xB104.
                    /// </summary>
                    public class SlowMeterAmpliArea : MainBaseArea
                    {
                        public MainBaseArea TempCh1 { get; private set; }
                        public MainBaseArea TempCh2 { get; private set; }
                        public MainBaseArea TempCh3 { get; private set; }
                        public MainBaseArea TempCh4 { get; private set; }

                        public SlowMeterAmpliArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            TempCh1 = AddField(4, Types.Float);
                            TempCh2 = AddField(4, Types.Float);
                            TempCh3 = AddField(4, Types.Float);
                            TempCh4 = AddField(4, Types.Float);
                        }
                    }
                }

                /// <summary>
                /// A single 4-byte float reading that fills 0xB220 to 0xB224.
                /// </summary>
                public class SlowMeterExternalArea : MainBaseArea
                {
                    public MainBaseArea TempAmbPeak { get; private set; }

                    public SlowMeterExternalArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        TempAmbPeak = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Source-selection meters in 0xB300 to 0xB360, which is 96 bytes. They consist of
                /// a 16-byte backup block, four 16-byte per-channel blocks and four 4-byte
                /// per-channel flag blocks: 16 + 64 + 16 = 96.
                /// </summary>
                public class SlowMeterSourceSelectionArea : MainBaseArea
                {
                    public SelectedBackupArea SelectedBackup { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH1 { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH2 { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH3 { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH4 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH1 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH2 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH3 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH4 { get; private set; }

                    public SlowMeterSourceSelectionArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // The backup block takes the first 16 bytes, and each following child
                        // starts exactly where the previous one ends. No bytes are left between
                        // children in this group.
                        SelectedBackup = AddField<SelectedBackupArea>(new SelectedBackupArea(this, CalculateChildAddress(0xB300), CalculateChildAddress(0xB310)));
                        // CH1 to CH4 pass index 0 to 3 as the fourth argument, while
                        // SelectedBackup keeps the default index 0. The literal starts follow
                        // 0xB310 + 0x10 × index; for example, index 2 gives 0xB330.
                        PilotToneDetectActualCH1 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(0xB310), CalculateChildAddress(0xB320), 0));
                        PilotToneDetectActualCH2 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(0xB320), CalculateChildAddress(0xB330), 1));
                        PilotToneDetectActualCH3 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(0xB330), CalculateChildAddress(0xB340), 2));
                        PilotToneDetectActualCH4 = AddField<PilotToneDetectActualCH_Area>(new PilotToneDetectActualCH_Area(this, CalculateChildAddress(0xB340), CalculateChildAddress(0xB350), 3));
                        // The detected-flag blocks are 4 bytes each, so their starts follow 0xB350
                        // + 4 × index; for example, index 3 gives 0xB35C. They again use index 0
                        // to 3.
                        PilotToneDetectedActualCH1 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(0xB350), CalculateChildAddress(0xB354), 0));
                        PilotToneDetectedActualCH2 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(0xB354), CalculateChildAddress(0xB358), 1));
                        PilotToneDetectedActualCH3 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(0xB358), CalculateChildAddress(0xB35C), 2));
                        PilotToneDetectedActualCH4 = AddField<PilotToneDetectedActualCH_Area>(new PilotToneDetectedActualCH_Area(this, CalculateChildAddress(0xB35C), CalculateChildAddress(0xB360), 3));
                    }

                    /// <summary>
                    /// One 4-byte unsigned word per channel; four words fill 0xB300 to 0xB310.
                    /// </summary>
                    public class SelectedBackupArea : MainBaseArea
                    {
                        public MainBaseArea SelectedBackupSourceSelectionCH1 { get; private set; }
                        public MainBaseArea SelectedBackupSourceSelectionCH2 { get; private set; }
                        public MainBaseArea SelectedBackupSourceSelectionCH3 { get; private set; }
                        public MainBaseArea SelectedBackupSourceSelectionCH4 { get; private set; }

                        public SelectedBackupArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            SelectedBackupSourceSelectionCH1 = AddField(4, Types.UInt32);
                            SelectedBackupSourceSelectionCH2 = AddField(4, Types.UInt32);
                            SelectedBackupSourceSelectionCH3 = AddField(4, Types.UInt32);
                            SelectedBackupSourceSelectionCH4 = AddField(4, Types.UInt32);
                        }
                    }

                    /// <summary>
                    /// One type shared by all four channels. Each instance holds four float values,
                    /// one per source, in 16 bytes, and the instances differ only in their bounds
                    /// and index.
                    /// </summary>
                    public class PilotToneDetectActualCH_Area : MainBaseArea
                    {
                        public MainBaseArea PilotToneDetectActualCHSource1 { get; private set; }
                        public MainBaseArea PilotToneDetectActualCHSource2 { get; private set; }
                        public MainBaseArea PilotToneDetectActualCHSource3 { get; private set; }
                        public MainBaseArea PilotToneDetectActualCHSource4 { get; private set; }

                        public PilotToneDetectActualCH_Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Source 1 to source 4 follow in call order, each 4 bytes, so source 3
                            // of the CH2 block starts at 0xB320 + 8 = 0xB328.
                            PilotToneDetectActualCHSource1 = AddField(4, Types.Float);
                            PilotToneDetectActualCHSource2 = AddField(4, Types.Float);
                            PilotToneDetectActualCHSource3 = AddField(4, Types.Float);
                            PilotToneDetectActualCHSource4 = AddField(4, Types.Float);
                        }
                    }

                    /// <summary>
                    /// Shared by all four channels: four Bool flags, one per source, in one byte
                    /// each, 4 bytes per channel.
                    /// </summary>
                    public class PilotToneDetectedActualCH_Area : MainBaseArea
                    {
                        public MainBaseArea PilotToneDetectedActualCHSource1 { get; private set; }
                        public MainBaseArea PilotToneDetectedActualCHSource2 { get; private set; }
                        public MainBaseArea PilotToneDetectedActualCHSource3 { get; private set; }
                        public MainBaseArea PilotToneDetectedActualCHSource4 { get; private set; }

                        public PilotToneDetectedActualCH_Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Each flag is a single byte, so the four calls fill the 4-byte range
                            // exactly; giving them 4 bytes each, as StandbyArea does for its
                            // Bools, would need 16.
                            PilotToneDetectedActualCHSource1 = AddField(1, Types.Bool);
                            PilotToneDetectedActualCHSource2 = AddField(1, Types.Bool);
                            PilotToneDetectedActualCHSource3 = AddField(1, Types.Bool);
                            PilotToneDetectedActualCHSource4 = AddField(1, Types.Bool);
                        }
                    }
                }

                public partial class SlowMeterWaysArea : MainBaseArea
                {
                    /// <summary>
                    /// Six pilot-tone groups for the output ways, placed inside 0xB478 to 0xB4D8.
                    /// </summary>
                    public PilotToneDetectionWaysArea PilotToneDetectionWays { get; private set; }
                    public PilotToneDetectionImpedanceWaysArea PilotToneDetectionImpedanceWays { get; private set; }
                    public PilotToneDetectedRmsWaysArea PilotToneDetectedRmsWays { get; private set; }
                    public PilotToneDetectedImpedanceWaysArea PilotToneDetectedImpedanceWays { get; private set; }
                    public PilotToneDetectionRmsIsValidWaysArea PilotToneDetectionRmsIsValidWays { get; private set; }
                    public PilotToneDetectionImpedanceRmsIsValidWaysArea PilotToneDetectionImpedanceRmsIsValidWays { get; private set; }

                    /// <summary>
                    /// Not every byte of the range belongs to a child. The stretches 0xB498 to
                    /// 0xB4A8, 0xB4B0 to 0xB4B4 and 0xB4C8 to 0xB4D8 lie between or after the
                    /// groups. Any child added later has to fit in one of those stretches to avoid
                    /// overlapping an existing group.
                    /// </summary>
                    public SlowMeterWaysArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        PilotToneDetectionWays = AddField<PilotToneDetectionWaysArea>(new PilotToneDetectionWaysArea(this, CalculateChildAddress(0xB478), CalculateChildAddress(0xB488)));
                        PilotToneDetectionImpedanceWays = AddField<PilotToneDetectionImpedanceWaysArea>(new PilotToneDetectionImpedanceWaysArea(this, CalculateChildAddress(0xB488), CalculateChildAddress(0xB498)));
                        // The Rms and Impedance detected groups are 4 bytes each and sit back to
                        // back, running 0xB4A8 to 0xB4AC and then 0xB4AC to 0xB4B0.
                        PilotToneDetectedRmsWays = AddField<PilotToneDetectedRmsWaysArea>(new PilotToneDetectedRmsWaysArea(this, CalculateChildAddress(0xB4A8), CalculateChildAddress(0xB4AC)));
                        PilotToneDetectedImpedanceWays = AddField<PilotToneDetectedImpedanceWaysArea>(new PilotToneDetectedImpedanceWaysArea(this, CalculateChildAddress(0xB4AC), CalculateChildAddress(0xB4B0)));
                        PilotToneDetectionRmsIsValidWays = AddField<PilotToneDetectionRmsIsValidWaysArea>(new PilotToneDetectionRmsIsValidWaysArea(this, CalculateChildAddress(0xB4B4), CalculateChildAddress(0xB4B8)));
                        // This group spans 16 bytes, 0xB4B8 to 0xB4C8, which is four times the
                        // width of the RmsIsValid group just before it, even though the two names
                        // differ only by Impedance.
                        PilotToneDetectionImpedanceRmsIsValidWays = AddField<PilotToneDetectionImpedanceRmsIsValidWaysArea>(new PilotToneDetectionImpedanceRmsIsValidWaysArea(this, CalculateChildAddress(0xB4B8), CalculateChildAddress(0xB4C8)));
                    }

                    /// <summary>
                    /// Four per-channel float values, 16 bytes, filling 0xB478 to 0xB488.
                    /// </summary>
                    public class PilotToneDetectionWaysArea : MainBaseArea
                    {
                        public MainBaseArea PilotToneDetectionWaysCH1 { get; private set; }
                        public MainBaseArea PilotToneDetectionWaysCH2 { get; private set; }
                        public MainBaseArea PilotToneDetectionWaysCH3 { get; private set; }
                        public MainBaseArea PilotToneDetectionWaysCH4 { get; private set; }

                        public PilotToneDetectionWaysArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                        {
                            // Channel order follows call order: CH1 at 0xB478, CH2 at 0xB47C, CH3
                            // at 0xB480, CH4 at 0xB484.
                            PilotToneDetectionWaysCH1 = AddField(4, Types.Float);
                            PilotToneDetectionWaysCH2 = AddField(4, Types.Float);
                            PilotToneDetectionWaysCH3 = AddField(4, Types.Float);
                            PilotToneDetectionWaysCH4 = AddField(4, Types.Float);
                        }
                    }

                    public partial class PilotToneDetectionImpedanceWaysArea : MainBaseArea
                    {
                        /// <summary>
                        /// Per-channel impedance values for the 16-byte group at 0xB488 to 0xB498.
                        /// Like every area property in this file, they can be set only inside the
                        /// class.
                        /// </summary>
                        public MainBaseArea PilotToneDetectionImpedanceWaysCH1 { get; private set; }
                        public MainBaseArea PilotToneDetectionImpedanceWaysCH2 { get; private set; }
                        public MainBaseArea PilotToneDetectionImpedanceWaysCH3 { get; private set; }
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
