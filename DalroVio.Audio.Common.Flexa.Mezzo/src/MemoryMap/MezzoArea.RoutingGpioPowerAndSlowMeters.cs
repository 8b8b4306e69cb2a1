/*
 * Builds part of a memory-map tree: the Dante routing, GPI, GPO relay, power standby and
 * slow-meter readings areas, plus the body of a per-way load monitor area, each as a nested
 * MemoryAreaDetailed subclass. Every constructor passes its parent, start and end addresses,
 * index, block index and optional firmware version to the base. It then registers children in
 * increasing address order. AddField is used either with a byte size, a type and sometimes a
 * dotted key string and version string, or with a nested area built with this as parent and bounds
 * from CalculateChildAddress. AddSpace fills the gaps, and the call order matters because the byte
 * counts add up exactly to the hex bounds between neighbours.
 */
using System;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class WaysArea : MemoryAreaDetailed
        {
            public partial class WayLoadMonitorSensibilitySettingsArea : MemoryAreaDetailed
            {
                public partial class VrmsLoadMonitorSensibilityArea : MemoryAreaDetailed
                {
                    #region fields
                    #endregion

                    /// <summary>
                    /// Registers four 4-byte float fields, one per way, for 16 bytes in total.
                    /// Unlike the Dante routing and GPI fields below, none of them gets a key
                    /// string.
                    /// </summary>
                    public VrmsLoadMonitorSensibilityArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        VrmsLoadMonitorSensibilityWay1 = AddField(4,Types.Float);
                        VrmsLoadMonitorSensibilityWay2 = AddField(4,Types.Float);
                        VrmsLoadMonitorSensibilityWay3 = AddField(4,Types.Float);
                        VrmsLoadMonitorSensibilityWay4 = AddField(4,Types.Float);
                    }
                }
            }
        }

        /// <summary>
        /// Groups four per-output routing sub-areas packed back to back from 0x8500 to 0x851C: 16
        /// bytes of float gains, then three 4-byte blocks of 1-byte enums.
        /// </summary>
        public class DanteRoutingArea : MemoryAreaDetailed
        {
            #region fields
            /// <summary>
            /// Each sub-area property is assigned once in the constructor, and the private setter
            /// keeps it fixed for callers afterwards.
            /// </summary>
            public GainArea Gain { get; private set; }
            public DspTapTypeArea DspTapType { get; private set; }
            public ChannelArea Channel { get; private set; }
            public MonomixSecondSourceArea MonomixSecondSource { get; private set; }
            #endregion

            public DanteRoutingArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // Each child's end address is the next child's start, so the four areas tile
                // 0x8500–0x851C with no AddSpace call. For example, Gain spans 0x8510 - 0x8500 =
                // 0x10 = 16 bytes, exactly four 4-byte floats.
                Gain = AddField<GainArea>(new GainArea(this, CalculateChildAddress(0x8500), CalculateChildAddress(0x8510), 0));
                DspTapType = AddField<DspTapTypeArea>(new DspTapTypeArea(this, CalculateChildAddress(0x8510), CalculateChildAddress(0x8514), 0));
                Channel = AddField<ChannelArea>(new ChannelArea(this, CalculateChildAddress(0x8514), CalculateChildAddress(0x8518), 0));
                // This is the only sub-area of DanteRoutingArea given a minimum firmware version
                // string. It goes in the last constructor argument, after index 0 and a null block
                // index.
                MonomixSecondSource = AddField<MonomixSecondSourceArea>(new MonomixSecondSourceArea(this, CalculateChildAddress(0x8518), CalculateChildAddress(0x851C), 0, null, "1.4.0.1"));
            }


            /// <summary>
            /// Holds four 4-byte floats, one per output, filling the 16-byte range 0x8500–0x8510
            /// that DanteRoutingArea hands it.
            /// </summary>
            public class GainArea : MemoryAreaDetailed
            {
                #region fields
                /// <summary>
                /// Leaf entries are typed as MemoryAreaDetailed, the same type AddField returns
                /// here for a sized, typed value.
                /// </summary>
                public MemoryAreaDetailed Out1DanteRouteGain { get; private set; }
                public MemoryAreaDetailed Out2DanteRouteGain { get; private set; }
                public MemoryAreaDetailed Out3DanteRouteGain { get; private set; }
                public MemoryAreaDetailed Out4DanteRouteGain { get; private set; }
                #endregion

                public GainArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Key strings use zero-based indices while property names are one-based. Out1
                    // maps to "danterouting.0", and Out4 maps to "danterouting.3".
                    Out1DanteRouteGain = AddField(4, Types.Float, "flexa.inputsource.danterouting.0.gain");
                    Out2DanteRouteGain = AddField(4, Types.Float, "flexa.inputsource.danterouting.1.gain");
                    Out3DanteRouteGain = AddField(4, Types.Float, "flexa.inputsource.danterouting.2.gain");
                    Out4DanteRouteGain = AddField(4, Types.Float, "flexa.inputsource.danterouting.3.gain");
                }
            }

            /// <summary>
            /// Holds four 1-byte enum fields, 4 bytes in total, matching the 0x8510–0x8514 range
            /// set by DanteRoutingArea.
            /// </summary>
            public class DspTapTypeArea : MemoryAreaDetailed
            {
                #region fields

                public MemoryAreaDetailed Out1DanteRouteDspTapType { get; private set; }
                public MemoryAreaDetailed Out2DanteRouteDspTapType { get; private set; }
                public MemoryAreaDetailed Out3DanteRouteDspTapType { get; private set; }
                public MemoryAreaDetailed Out4DanteRouteDspTapType { get; private set; }
                #endregion
                public DspTapTypeArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // One byte per output. Enlarging any size here would shift the later outputs
                    // and no longer fit the 4-byte span fixed by the parent's bounds.
                    Out1DanteRouteDspTapType = AddField(1, Types.Enum, "flexa.inputsource.danterouting.0.dsptap");
                    Out2DanteRouteDspTapType = AddField(1, Types.Enum, "flexa.inputsource.danterouting.1.dsptap");
                    Out3DanteRouteDspTapType = AddField(1, Types.Enum, "flexa.inputsource.danterouting.2.dsptap");
                    Out4DanteRouteDspTapType = AddField(1, Types.Enum, "flexa.inputsource.danterouting.3.dsptap");
                }
            }

            /// <summary>
            /// Uses the same 1-byte enum layout as DspTapTypeArea, at 0x8514–0x8518, with keys
            /// ending in ".channel".
            /// </summary>
            public class ChannelArea : MemoryAreaDetailed
            {
                #region fields

                public MemoryAreaDetailed Out1DanteRouteChannel { get; private set; }
                public MemoryAreaDetailed Out2DanteRouteChannel { get; private set; }
                public MemoryAreaDetailed Out3DanteRouteChannel { get; private set; }
                public MemoryAreaDetailed Out4DanteRouteChannel { get; private set; }
                #endregion
                public ChannelArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null,string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    Out1DanteRouteChannel = AddField(1, Types.Enum, "flexa.inputsource.danterouting.0.channel");
                    Out2DanteRouteChannel = AddField(1, Types.Enum, "flexa.inputsource.danterouting.1.channel");
                    Out3DanteRouteChannel = AddField(1, Types.Enum, "flexa.inputsource.danterouting.2.channel");
                    Out4DanteRouteChannel = AddField(1, Types.Enum, "flexa.inputsource.danterouting.3.channel");
                }
            }

            /// <summary>
            /// Holds four 1-byte enums at 0x8518–0x851C. Its fields carry no version of their own;
            /// the version string is given for the whole area by DanteRoutingArea.
            /// </summary>
            public class MonomixSecondSourceArea : MemoryAreaDetailed
            {
                #region fields

                public MemoryAreaDetailed Out1DanteRouteMonomixSecondSource { get; private set; }
                public MemoryAreaDetailed Out2DanteRouteMonomixSecondSource { get; private set; }
                public MemoryAreaDetailed Out3DanteRouteMonomixSecondSource { get; private set; }
                public MemoryAreaDetailed Out4DanteRouteMonomixSecondSource { get; private set; }
                #endregion
                public MonomixSecondSourceArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    Out1DanteRouteMonomixSecondSource = AddField(1, Types.Enum, "flexa.inputsource.danterouting.0.monomixsecondsource");
                    Out2DanteRouteMonomixSecondSource = AddField(1, Types.Enum, "flexa.inputsource.danterouting.1.monomixsecondsource");
                    Out3DanteRouteMonomixSecondSource = AddField(1, Types.Enum, "flexa.inputsource.danterouting.2.monomixsecondsource");
                    Out4DanteRouteMonomixSecondSource = AddField(1, Types.Enum, "flexa.inputsource.danterouting.3.monomixsecondsource");
                }
            }
        }

        /// <summary>
        /// Holds a single Mode sub-area covering the 4 bytes 0x9000–0x9004.
        /// </summary>
        public class GPIConfigurationArea : MemoryAreaDetailed
        {
            #region fields
            public ModeArea Mode { get; private set; }
            #endregion

            public GPIConfigurationArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                Mode = AddField<ModeArea>(new ModeArea(this, CalculateChildAddress(0x9000), CalculateChildAddress(0x9004), 0));
            }

            /// <summary>
            /// Holds one 1-byte enum per input, so four inputs take 4 bytes.
            /// </summary>
            public class ModeArea : MemoryAreaDetailed
            {
                #region fields
                public MemoryAreaDetailed GPI1Mode { get; private set; }
                public MemoryAreaDetailed GPI2Mode { get; private set; }
                public MemoryAreaDetailed GPI3Mode { get; private set; }
                public MemoryAreaDetailed GPI4Mode { get; private set; }
                #endregion

                public ModeArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    // Keys follow "flexa.gpis.mode.N", with N running from 0 for GPI1 to 3 for
                    // GPI4.
                    GPI1Mode = AddField(1, Types.Enum, "flexa.gpis.mode.0");
                    GPI2Mode = AddField(1, Types.Enum, "flexa.gpis.mode.1");
                    GPI3Mode = AddField(1, Types.Enum, "flexa.gpis.mode.2");
                    GPI4Mode = AddField(1, Types.Enum, "flexa.gpis.mode.3");
                }
            }
        }

        /// <summary>
        /// Holds a single Relay sub-area covering the 12 bytes 0x9E00–0x9E0C.
        /// </summary>
        public class GPOConfigurationArea : MemoryAreaDetailed
        {
            #region fields
            public RelayArea Relay { get; private set; }
            #endregion

            public GPOConfigurationArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                Relay = AddField<RelayArea>(new RelayArea(this, CalculateChildAddress(0x9E00), CalculateChildAddress(0x9E0C), 0));
            }

            public class RelayArea : MemoryAreaDetailed
            {
                #region fields
                public MemoryAreaDetailed RelayMode { get; private set; }
                public MemoryAreaDetailed RelaySetState { get; private set; }

                #endregion

                /// <summary>
                /// RelayMode takes bytes 0–3, AddSpace(4) covers bytes 4–7, and RelaySetState takes
                /// bytes 8–11. That gives 4 + 4 + 4 = 12 = 0x0C, the full span.
                /// </summary>
                public RelayArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    RelayMode = AddField(4, Types.Int32);
                    // Without this gap RelaySetState would move onto bytes 4–7, and the area would
                    // end 4 bytes short of 0x9E0C.
                    AddSpace(4);
                    RelaySetState = AddField(4, Types.Int32);
                }
            }
        }

        /// <summary>
        /// Holds a single Standby sub-area covering the 12 bytes 0xA000–0xA00C.
        /// </summary>
        public class PowerConfigArea : MemoryAreaDetailed
        {
            #region fields
            public StandbyArea Standby { get; private set; }
            #endregion

            public PowerConfigArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                Standby = AddField<StandbyArea>(new StandbyArea(this, CalculateChildAddress(0xA000), CalculateChildAddress(0xA00C), 0));
            }

            /// <summary>
            /// Uses the same 4-byte field, 4-byte gap, 4-byte field layout as RelayArea, but with
            /// EnumInt32 fields in place of Int32.
            /// </summary>
            public class StandbyArea : MemoryAreaDetailed
            {
                #region fields

                public MemoryAreaDetailed StandbyTrigger { get; private set; }
                public MemoryAreaDetailed AutoPowerDownEnable { get; private set; }
                #endregion

                public StandbyArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    StandbyTrigger = AddField(4, Types.EnumInt32);
                    AddSpace(4);
                    // This is the only field in this class given both a key string and a minimum
                    // firmware version, passed as AddField's third and fourth arguments.
                    // StandbyTrigger gets neither.
                    AutoPowerDownEnable = AddField(4, Types.EnumInt32, "flexa.general.autostandbyenable", "1.1.1.0");
                }
            }
        }

        public partial class ReadingsArea : MemoryAreaDetailed
        {
            #region fields

            public SlowMetersArea SlowMeters { get; private set; }
            public FastMetersArea FastMeters { get; private set; }
            #endregion

            public ReadingsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
            {
                // SlowMeters spans 0xB000–0xB710, which is 0x710 = 1808 bytes. AddSpace(240)
                // covers 0xB710 up to 0xB800 (0xB710 + 0xF0), where FastMeters begins and runs to
                // 0xBBF0.
                SlowMeters = AddField<SlowMetersArea>(new SlowMetersArea(this, CalculateChildAddress(0xB000), CalculateChildAddress(0xB710), 0));
                AddSpace(240);
                FastMeters = AddField<FastMetersArea>(new FastMetersArea(this, CalculateChildAddress(0xB800), CalculateChildAddress(0xBbf0), 0));
            }

            public partial class SlowMetersArea : MemoryAreaDetailed
            {
                #region fields

                public SlowMeterAliArea SlowMeterAli { get; private set; }
                public SlowMeterAmpliChannelsArea SlowMeterAmpliChannels { get; private set; }
                public SlowMeterExternalArea SlowMeterExternal { get; private set; }
                public SlowMeterSystemArea SlowMeterSystem { get; private set; }
                public SlowMeterSourceSelectionArea SlowMeterSourceSelection { get; private set; }
                public SlowMeterWaysArea SlowMeterWays { get; private set; }
                public SlowMeterPreWaysArea SlowMeterPreWays { get; private set; }
                public SlowMeterStandbyStateArea SlowMeterStandbyState { get; private set; }
                public SlowMeterChannelAlarmStatusesArea SlowMeterChannelAlarmStatuses { get; private set; }
                public SlowMeterAlarmStatusArea SlowMeterAlarmStatus { get; private set; }
                public SlowMeterMuteCodesArea SlowMeterMuteCodes { get; private set; }
                #endregion

                /// <summary>
                /// Registers eleven sub-areas in increasing address order, with an AddSpace after
                /// each one that is followed by a gap. After each AddSpace, the end of the last
                /// area plus the gap equals the start of the next area.
                /// </summary>
                public SlowMetersArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                    : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    SlowMeterAli = AddField<SlowMeterAliArea>(new SlowMeterAliArea(this, CalculateChildAddress(0xB000), CalculateChildAddress(0xB028), 0));
                    // SlowMeterAli ends at 0xB028, and 0xB028 + 204 (0xCC) = 0xB0F4, the start of
                    // SlowMeterAmpliChannels.
                    AddSpace(204);

                    SlowMeterAmpliChannels = AddField<SlowMeterAmpliChannelsArea>(new SlowMeterAmpliChannelsArea(this, CalculateChildAddress(0xb0f4), CalculateChildAddress(0xb108), 0));
                    // 0xB108 + 280 (0x118) = 0xB220, the start of SlowMeterExternal.
                    AddSpace(280);

                    SlowMeterExternal = AddField<SlowMeterExternalArea>(new SlowMeterExternalArea(this, CalculateChildAddress(0xb220), CalculateChildAddress(0xb224), 0));
                    // 0xB224 + 92 (0x5C) = 0xB280, the start of SlowMeterSystem.
                    AddSpace(92);

                    SlowMeterSystem = AddField<SlowMeterSystemArea>(new SlowMeterSystemArea(this, CalculateChildAddress(0xb280), CalculateChildAddress(0xB284), 0));
                    // 0xB284 + 124 (0x7C) = 0xB300, the start of SlowMeterSourceSelection, which
                    // spans 96 bytes to 0xB360.
                    AddSpace(124);

                    SlowMeterSourceSelection = AddField<SlowMeterSourceSelectionArea>(new SlowMeterSourceSelectionArea(this, CalculateChildAddress(0xb300), CalculateChildAddress(0xb360), 0));
                    // 0xB360 + 280 (0x118) = 0xB478, the start of SlowMeterWays, which also spans
                    // 96 bytes, to 0xB4D8.
                    AddSpace(280);

                    SlowMeterWays = AddField<SlowMeterWaysArea>(new SlowMeterWaysArea(this, CalculateChildAddress(0xb478), CalculateChildAddress(0xb4d8), 0));
                    // 0xB4D8 + 272 (0x110) = 0xB5E8, the start of SlowMeterPreWays, which spans 32
                    // bytes, to 0xB608.
                    AddSpace(272);

                    SlowMeterPreWays = AddField<SlowMeterPreWaysArea>(new SlowMeterPreWaysArea(this, CalculateChildAddress(0xb5e8), CalculateChildAddress(0xb608), 0));
                    // 0xB608 + 48 (0x30) = 0xB638, the start of SlowMeterStandbyState.
                    AddSpace(48);

                    // The three status areas are contiguous: 0xB638–0xB63C, 0xB63C–0xB650 (20
                    // bytes) and 0xB650–0xB65C (12 bytes). So no AddSpace sits between them.
                    SlowMeterStandbyState = AddField<SlowMeterStandbyStateArea>(new SlowMeterStandbyStateArea(this, CalculateChildAddress(0xb638), CalculateChildAddress(0xb63C), 0));
                    SlowMeterChannelAlarmStatuses = AddField<SlowMeterChannelAlarmStatusesArea>(new SlowMeterChannelAlarmStatusesArea(this, CalculateChildAddress(0xb63C), CalculateChildAddress(0xb650), 0));
                    SlowMeterAlarmStatus = AddField<SlowMeterAlarmStatusArea>(new SlowMeterAlarmStatusArea(this, CalculateChildAddress(0xb650), CalculateChildAddress(0xb65C), 0));
                    // 0xB65C + 164 (0xA4) = 0xB700, the start of SlowMeterMuteCodes.
                    AddSpace(164);

                    // MuteCodes ends at 0xB710, exactly the end address of SlowMetersArea, so the
                    // last child closes the range with no trailing gap.
                    SlowMeterMuteCodes = AddField<SlowMeterMuteCodesArea>(new SlowMeterMuteCodesArea(this, CalculateChildAddress(0xB700), CalculateChildAddress(0xB710), 0));
                }

                /// <summary>
                /// Holds ten 4-byte floats back to back, 40 bytes in total, matching 0xB000–0xB028.
                /// </summary>
                public class SlowMeterAliArea : MemoryAreaDetailed
                {
                    #region fields
                    public MemoryAreaDetailed TempTrasf { get; private set; }
                    public MemoryAreaDetailed TempHeatSink { get; private set; }
                    public MemoryAreaDetailed VMainsRms { get; private set; }
                    public MemoryAreaDetailed VccP { get; private set; }
                    public MemoryAreaDetailed VccN { get; private set; }
                    public MemoryAreaDetailed FanCurrent { get; private set; }
                    public MemoryAreaDetailed VAuxP { get; private set; }
                    public MemoryAreaDetailed VAuxN { get; private set; }
                    public MemoryAreaDetailed IMains { get; private set; }
                    public MemoryAreaDetailed PMains { get; private set; }
                    #endregion

                    public SlowMeterAliArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        TempTrasf = AddField(4, Types.Float);
                        TempHeatSink = AddField(4, Types.Float);
                        VMainsRms = AddField(4, Types.Float);
                        VccP = AddField(4, Types.Float);
                        VccN = AddField(4, Types.Float);
                        FanCurrent = AddField(4, Types.Float);
                        VAuxP = AddField(4, Types.Float);
                        VAuxN = AddField(4, Types.Float);
                        IMains = AddField(4, Types.Float);
                        PMains = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Wraps one SlowMeterAmpliArea that is given the same bounds as this area,
                /// 0xB0F4–0xB108, so the child covers the parent's whole 20-byte range.
                /// </summary>
                public class SlowMeterAmpliChannelsArea : MemoryAreaDetailed
                {
                    #region fields
                    public SlowMeterAmpliArea SlowMeterAmpli { get; private set; }
                    #endregion

                    public SlowMeterAmpliChannelsArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        SlowMeterAmpli = AddField<SlowMeterAmpliArea>(new SlowMeterAmpliArea(this, CalculateChildAddress(0xb0f4), CalculateChildAddress(0xb108), 0));
                    }

                    public class SlowMeterAmpliArea : MemoryAreaDetailed
                    {
                        #region fields
                        public MemoryAreaDetailed TempCh1 { get; private set; }
                        public MemoryAreaDetailed TempCh2 { get; private set; }
                        public MemoryAreaDetailed TempCh3 { get; private set; }
                        public MemoryAreaDetailed TempCh4 { get; private set; }
                        public MemoryAreaDetailed POutSum { get; private set; }
                        #endregion

                        public SlowMeterAmpliArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                            : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // Five 4-byte floats give 5 × 4 = 20 = 0x14 bytes, the full
                            // 0xB0F4–0xB108 range. Adding a field would run past the end address.
                            TempCh1 = AddField(4, Types.Float);
                            TempCh2 = AddField(4, Types.Float);
                            TempCh3 = AddField(4, Types.Float);
                            TempCh4 = AddField(4, Types.Float);
                            POutSum = AddField(4, Types.Float);
                        }
                    }
                }

                /// <summary>
                /// Holds a single 4-byte float that fills the range 0xB220–0xB224.
                /// </summary>
                public class SlowMeterExternalArea : MemoryAreaDetailed
                {
                    #region fields
                    public MemoryAreaDetailed TempAmbPeak { get; private set; }
                    #endregion

                    public SlowMeterExternalArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        TempAmbPeak = AddField(4, Types.Float);
                    }
                }

                /// <summary>
                /// Holds a single 4-byte Int32 that fills the range 0xB280–0xB284.
                /// </summary>
                public class SlowMeterSystemArea : MemoryAreaDetailed
                {
                    #region fields
                    public MemoryAreaDetailed Uptime { get; private set; }
                    #endregion

                    public SlowMeterSystemArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null)
                        : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        Uptime = AddField(4, Types.Int32);
                    }
                }

                public partial class SlowMeterSourceSelectionArea : MemoryAreaDetailed
                {
                    #region fields

                    /// <summary>
                    /// Two distinct area types are used here. PilotToneDetectActualCH_Area backs
                    /// the first four channel properties, and PilotToneDetectedActualCH_Area backs
                    /// the next four, so the names differ only by "Detect" versus "Detected".
                    /// </summary>
                    public SelectedBackupArea SelectedBackup { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH1 { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH2 { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH3 { get; private set; }
                    public PilotToneDetectActualCH_Area PilotToneDetectActualCH4 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH1 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH2 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH3 { get; private set; }
                    public PilotToneDetectedActualCH_Area PilotToneDetectedActualCH4 { get; private set; }
                    #endregion
                }
            }

        }
    }
}
