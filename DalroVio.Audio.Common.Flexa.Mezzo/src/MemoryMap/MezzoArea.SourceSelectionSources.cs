/*
 * Describes how the sources block of the source-selection part of the memory map is laid out, as a
 * tree of MemoryAreaDetailed nodes. The SourcesArea constructor builds the tree in one pass. It
 * creates each nested area with start and end addresses from CalculateChildAddress, using offsets
 * that run from 0x2200 to 0x22C8, and each area ends where the next one begins. Each nested
 * constructor then registers its leaf fields through AddField with a width, a value type and, for
 * all but one area, a dotted key that names the input-source channel and the setting. Two layouts
 * are used: a per-channel area holds four entries of one channel, and a per-setting area holds one
 * entry for each of the four channels.
 */
using System;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    /// <summary>
    /// Class that represent the Memory Map Mezzo Area
    /// </summary>
    public partial class MezzoArea : MemoryAreaMain
    {
        public partial class SourceSelectionArea : MemoryAreaDetailed
        {
            public partial class SourcesArea : MemoryAreaDetailed
            {
                #region memory addresses
                /// <summary>
                /// Per-channel layout: holds one channel's list of four source identifiers.
                /// SourcesArea creates four instances, passing index 0 to 3, and each covers a
                /// 4-byte span, for example 0x2200 to 0x2204 for the first channel.
                /// </summary>
                public class SourceIdCH_Area : MemoryAreaDetailed
                {
                    #region public properties
                    /// <summary>
                    /// The number in each property name is one higher than the list position in its
                    /// key, so Source1IdCH maps to sources.0 and Source4IdCH maps to sources.3.
                    /// </summary>
                    public MemoryAreaDetailed Source1IdCH { get; private set; }
                    public MemoryAreaDetailed Source2IdCH { get; private set; }
                    public MemoryAreaDetailed Source3IdCH { get; private set; }
                    public MemoryAreaDetailed Source4IdCH { get; private set; }
                    #endregion
                    /// <summary>
                    /// Every argument goes unchanged to the base constructor, so the BlockIndex
                    /// used in the keys below is whatever the base derives from them; the body only
                    /// registers fields.
                    /// </summary>
                    public SourceIdCH_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Four fields of width 1 add up to 4 bytes, which matches the 4-byte span
                        // SourcesArea gives each channel. The key takes its channel segment from
                        // the inherited BlockIndex and its list position from a literal 0 to 3.
                        Source1IdCH = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.0.source");
                        Source2IdCH = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.1.source");
                        Source3IdCH = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.2.source");
                        Source4IdCH = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.3.source");


                    }
                }
                /// <summary>
                /// Per-channel priority list with the same shape and key scheme as SourceIdCH_Area:
                /// four one-byte entries per channel. The priority slots 0 to 3 take the place of
                /// the source positions, and each key ends in sourceindex.
                /// </summary>
                public class PrioritySourceIndexCH_Area : MemoryAreaDetailed
                {
                    #region public properties
                    /// <summary>
                    /// Slot numbering follows the same rule as the source list:
                    /// Priority1SourceIndexCH maps to priorities.0 in its key.
                    /// </summary>
                    public MemoryAreaDetailed Priority1SourceIndexCH { get; private set; }
                    public MemoryAreaDetailed Priority2SourceIndexCH { get; private set; }
                    public MemoryAreaDetailed Priority3SourceIndexCH { get; private set; }
                    public MemoryAreaDetailed Priority4SourceIndexCH { get; private set; }
                    #endregion
                    public PrioritySourceIndexCH_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Width 1 is passed together with a UINT32 type, and the four fields still
                        // add up to the 4 bytes from 0x2210 to 0x2214 for the first channel, so
                        // the first argument, not the type name, matches the span.
                        Priority1SourceIndexCH = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.{BlockIndex}.sourceselector.priorities.0.sourceindex");
                        Priority2SourceIndexCH = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.{BlockIndex}.sourceselector.priorities.1.sourceindex");
                        Priority3SourceIndexCH = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.{BlockIndex}.sourceselector.priorities.2.sourceindex");
                        Priority4SourceIndexCH = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.{BlockIndex}.sourceselector.priorities.3.sourceindex");
                    }
                }
                /// <summary>
                /// Per-setting layout: one single-byte entry for each of the four channels, with
                /// the channel number written as 0 to 3 inside the key instead of taken from
                /// BlockIndex. For that reason SourcesArea creates just one instance, at 0x2220 to
                /// 0x2224, and passes no index.
                /// </summary>
                public class DefaultPriorityIndexArea : MemoryAreaDetailed
                {
                    #region public properties
                    public MemoryAreaDetailed DefaultPriorityIndexCH1 { get; private set; }
                    public MemoryAreaDetailed DefaultPriorityIndexCH2 { get; private set; }
                    public MemoryAreaDetailed DefaultPriorityIndexCH3 { get; private set; }
                    public MemoryAreaDetailed DefaultPriorityIndexCH4 { get; private set; }
                    #endregion
                    public DefaultPriorityIndexArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // The CH1 property maps to inputsource.0. Property suffixes count from 1
                        // and key indices count from 0, and every area with hard-coded channel
                        // numbers below keeps the same offset.
                        DefaultPriorityIndexCH1 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.0.sourceselector.defaultpriority");
                        DefaultPriorityIndexCH2 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.1.sourceselector.defaultpriority");
                        DefaultPriorityIndexCH3 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.2.sourceselector.defaultpriority");
                        DefaultPriorityIndexCH4 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.3.sourceselector.defaultpriority");
                    }
                }
                /// <summary>
                /// One ENUM_SINGLE byte per channel, filling the four bytes from 0x2224 to 0x2228.
                /// It follows the same per-setting layout and key scheme as
                /// DefaultPriorityIndexArea, with keys ending in manualsource.
                /// </summary>
                public class ManualPhysicalSourceSelectionArea : MemoryAreaDetailed
                {
                    #region public properties
                    public MemoryAreaDetailed ManualSourceSelectionCH1 { get; private set; }
                    public MemoryAreaDetailed ManualSourceSelectionCH2 { get; private set; }
                    public MemoryAreaDetailed ManualSourceSelectionCH3 { get; private set; }
                    public MemoryAreaDetailed ManualSourceSelectionCH4 { get; private set; }
                    #endregion
                    public ManualPhysicalSourceSelectionArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        ManualSourceSelectionCH1 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.0.sourceselector.manualsource");
                        ManualSourceSelectionCH2 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.1.sourceselector.manualsource");
                        ManualSourceSelectionCH3 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.2.sourceselector.manualsource");
                        ManualSourceSelectionCH4 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.3.sourceselector.manualsource");
                    }
                }
                /// <summary>
                /// Four one-byte BOOLEAN fields, one per channel, filling 0x2228 to 0x222C. This is
                /// the first of the backup-strategy areas, and the backup group then runs on to
                /// 0x2270.
                /// </summary>
                public class BackupStrategyEnableArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed BackupStrategyEnableCH1 { get; private set; }
                    public MemoryAreaDetailed BackupStrategyEnableCH2 { get; private set; }
                    public MemoryAreaDetailed BackupStrategyEnableCH3 { get; private set; }
                    public MemoryAreaDetailed BackupStrategyEnableCH4 { get; private set; }
                    #endregion
                    public BackupStrategyEnableArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        BackupStrategyEnableCH1 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.0.sourceselector.backupstrategyenable");
                        BackupStrategyEnableCH2 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.1.sourceselector.backupstrategyenable");
                        BackupStrategyEnableCH3 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.2.sourceselector.backupstrategyenable");
                        BackupStrategyEnableCH4 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.3.sourceselector.backupstrategyenable");
                    }
                }
                /// <summary>
                /// One byte per channel, filling 0x222C to 0x2230. These fields use UINT32_BASE_10
                /// rather than BOOLEAN even though their keys end in
                /// customthresholdsignaldetectenable, so their values are handled as numbers.
                /// </summary>
                public class BackupThresholdModeArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed BackupThresholdModeCH1 { get; private set; }
                    public MemoryAreaDetailed BackupThresholdModeCH2 { get; private set; }
                    public MemoryAreaDetailed BackupThresholdModeCH3 { get; private set; }
                    public MemoryAreaDetailed BackupThresholdModeCH4 { get; private set; }
                    #endregion
                    public BackupThresholdModeArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        BackupThresholdModeCH1 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.0.sourceselector.customthresholdsignaldetectenable");
                        BackupThresholdModeCH2 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.1.sourceselector.customthresholdsignaldetectenable");
                        BackupThresholdModeCH3 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.2.sourceselector.customthresholdsignaldetectenable");
                        BackupThresholdModeCH4 = AddField(1, Types.UINT32_BASE_10, $"flexa.inputsource.3.sourceselector.customthresholdsignaldetectenable");
                    }
                }
                /// <summary>
                /// The only area in this block that nests further. Its 64 bytes, from 0x2230 to
                /// 0x2270, are split into four 16-byte ThresholdsCH_Area children, one per channel,
                /// and each child holds that channel's four per-source thresholds.
                /// </summary>
                public class BackupThresholdArea : MemoryAreaDetailed
                {
                    #region public properties
                    /// <summary>
                    /// A per-channel block like SourceIdCH_Area, but with wider entries: four
                    /// fields of width 4 give 16 bytes. The first channel's child, for example,
                    /// spans 0x2230 to 0x2240, and the fourth ends at 0x2270.
                    /// </summary>
                    public class ThresholdsCH_Area : MemoryAreaDetailed
                    {
                        #region public variables
                        public MemoryAreaDetailed ThresholdCHSourceSelection1 { get; private set; }
                        public MemoryAreaDetailed ThresholdCHSourceSelection2 { get; private set; }
                        public MemoryAreaDetailed ThresholdCHSourceSelection3 { get; private set; }
                        public MemoryAreaDetailed ThresholdCHSourceSelection4 { get; private set; }
                        #endregion
                        public ThresholdsCH_Area(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                        {
                            // The channel segment comes from BlockIndex and the source slot is a
                            // literal. The key therefore shares its
                            // inputsource.N.sourceselector.sources.M prefix with the matching
                            // entry of the same channel's SourceIdCH_Area, and threshold slot M
                            // sits beside source slot M.
                            ThresholdCHSourceSelection1 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.0.customthresholdsignaldetect");
                            ThresholdCHSourceSelection2 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.1.customthresholdsignaldetect");
                            ThresholdCHSourceSelection3 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.2.customthresholdsignaldetect");
                            ThresholdCHSourceSelection4 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.3.customthresholdsignaldetect");
                        }
                    }
                    /// <summary>
                    /// These properties are typed as ThresholdsCH_Area rather than
                    /// MemoryAreaDetailed, so callers can reach each channel's four threshold
                    /// fields through them.
                    /// </summary>
                    public ThresholdsCH_Area ThresholdsCH1 { get; private set; }
                    public ThresholdsCH_Area ThresholdsCH2 { get; private set; }
                    public ThresholdsCH_Area ThresholdsCH3 { get; private set; }
                    public ThresholdsCH_Area ThresholdsCH4 { get; private set; }

                    #endregion
                    /// <summary>
                    /// The children use the same constants, 0x2230 and 0x2270, that SourcesArea
                    /// uses for this area's own bounds, so the four children cover it exactly with
                    /// no gap or overlap. If either set of constants changes, the other has to
                    /// change with it.
                    /// </summary>
                    public BackupThresholdArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        // Each child gets this area as its parent and an index from 0 to 3 for
                        // channels 1 to 4. The generic AddField returns the child as
                        // ThresholdsCH_Area, which lets it be stored in the typed property.
                        ThresholdsCH1 = AddField<ThresholdsCH_Area>(new ThresholdsCH_Area(this, CalculateChildAddress(0x2230) /*0x2230 = 8752*/, CalculateChildAddress(0x2240) /*0x2240 = 8768*/, 0));
                        ThresholdsCH2 = AddField<ThresholdsCH_Area>(new ThresholdsCH_Area(this, CalculateChildAddress(0x2240)/*0x2240 = 8768*/, CalculateChildAddress(0x2250) /*0x2250 = 8784*/, 1));
                        ThresholdsCH3 = AddField<ThresholdsCH_Area>(new ThresholdsCH_Area(this, CalculateChildAddress(0x2250)/*0x2250 = 8784*/, CalculateChildAddress(0x2260) /*0x2260 = 8800*/, 2));
                        ThresholdsCH4 = AddField<ThresholdsCH_Area>(new ThresholdsCH_Area(this, CalculateChildAddress(0x2260)/*0x2260 = 8800*/, CalculateChildAddress(0x2270) /*0x2270 = 8816*/, 3));
                    }
                }
                /// <summary>
                /// Four one-byte BOOLEAN flags, one per channel, at 0x2270 to 0x2274. This opens
                /// the pilot-tone group, which runs up to 0x22B4.
                /// </summary>
                public class PilotToneEnableArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed PilotToneEnableCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneEnableCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneEnableCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneEnableCH4 { get; private set; }
                    #endregion
                    public PilotToneEnableArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PilotToneEnableCH1 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.0.sourceselector.pilottone.enable");
                        PilotToneEnableCH2 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.1.sourceselector.pilottone.enable");
                        PilotToneEnableCH3 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.2.sourceselector.pilottone.enable");
                        PilotToneEnableCH4 = AddField(1, Types.BOOLEAN, $"flexa.inputsource.3.sourceselector.pilottone.enable");
                    }
                }
                /// <summary>
                /// Four-byte entries, one per channel. Four times 4 gives 16 bytes, which is why
                /// this span is 0x10 long, from 0x2274 to 0x2284, instead of the 4-byte spans used
                /// by the byte-wide areas.
                /// </summary>
                public class PilotToneFreqArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed PilotToneFreqCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneFreqCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneFreqCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneFreqCH4 { get; private set; }
                    #endregion
                    public PilotToneFreqArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PilotToneFreqCH1 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.0.sourceselector.pilottone.frequency");
                        PilotToneFreqCH2 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.1.sourceselector.pilottone.frequency");
                        PilotToneFreqCH3 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.2.sourceselector.pilottone.frequency");
                        PilotToneFreqCH4 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.3.sourceselector.pilottone.frequency");
                    }
                }
                /// <summary>
                /// Same shape as PilotToneFreqArea: four 4-byte double-precision entries, one per
                /// channel, filling 0x2284 to 0x2294. Keys end in pilottone.highth.
                /// </summary>
                public class PilotToneHighThresholdArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed PilotToneHighThresholdCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneHighThresholdCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneHighThresholdCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneHighThresholdCH4 { get; private set; }
                    #endregion
                    public PilotToneHighThresholdArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PilotToneHighThresholdCH1 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.0.sourceselector.pilottone.highth");
                        PilotToneHighThresholdCH2 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.1.sourceselector.pilottone.highth");
                        PilotToneHighThresholdCH3 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.2.sourceselector.pilottone.highth");
                        PilotToneHighThresholdCH4 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.3.sourceselector.pilottone.highth");
                    }
                }
                /// <summary>
                /// Same shape again, filling 0x2294 to 0x22A4, with keys ending in pilottone.lowth.
                /// It follows the high-threshold area directly in the address chain.
                /// </summary>
                public class PilotToneLowThresholdArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed PilotToneLowThresholdCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneLowThresholdCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneLowThresholdCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneLowThresholdCH4 { get; private set; }
                    #endregion
                    public PilotToneLowThresholdArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PilotToneLowThresholdCH1 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.0.sourceselector.pilottone.lowth");
                        PilotToneLowThresholdCH2 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.1.sourceselector.pilottone.lowth");
                        PilotToneLowThresholdCH3 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.2.sourceselector.pilottone.lowth");
                        PilotToneLowThresholdCH4 = AddField(4, Types.DoublePrecisionFloatingPoint, $"flexa.inputsource.3.sourceselector.pilottone.lowth");
                    }
                }
                /// <summary>
                /// Unlike the other BOOLEAN areas, these fields take width 4 rather than 1, so the
                /// area spans 16 bytes, from 0x22A4 to 0x22B4. Changing the width would also mean
                /// changing that range in SourcesArea and every start address after it.
                /// </summary>
                public class PilotToneGPOEnableArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed PilotToneGPOEnableCH1 { get; private set; }
                    public MemoryAreaDetailed PilotToneGPOEnableCH2 { get; private set; }
                    public MemoryAreaDetailed PilotToneGPOEnableCH3 { get; private set; }
                    public MemoryAreaDetailed PilotToneGPOEnableCH4 { get; private set; }
                    #endregion
                    public PilotToneGPOEnableArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        PilotToneGPOEnableCH1 = AddField(4, Types.BOOLEAN, $"flexa.inputsource.0.sourceselector.pilottone.gpoenable");
                        PilotToneGPOEnableCH2 = AddField(4, Types.BOOLEAN, $"flexa.inputsource.1.sourceselector.pilottone.gpoenable");
                        PilotToneGPOEnableCH3 = AddField(4, Types.BOOLEAN, $"flexa.inputsource.2.sourceselector.pilottone.gpoenable");
                        PilotToneGPOEnableCH4 = AddField(4, Types.BOOLEAN, $"flexa.inputsource.3.sourceselector.pilottone.gpoenable");
                    }
                }

                /// <summary>
                /// The only area whose fields get no key string and whose type is single-precision
                /// floating point. Four fields of width 4 give 16 bytes, from 0x22B4 to 0x22C4.
                /// </summary>
                public class ExternalInputArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed ExternalInputCH1 { get; private set; }
                    public MemoryAreaDetailed ExternalInputCH2 { get; private set; }
                    public MemoryAreaDetailed ExternalInputCH3 { get; private set; }
                    public MemoryAreaDetailed ExternalInputCH4 { get; private set; }
                    #endregion
                    public ExternalInputArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        ExternalInputCH1 = AddField(4, Types.SINGLE_PRECISION_FLOATING_POINT);
                        ExternalInputCH2 = AddField(4, Types.SINGLE_PRECISION_FLOATING_POINT);
                        ExternalInputCH3 = AddField(4, Types.SINGLE_PRECISION_FLOATING_POINT);
                        ExternalInputCH4 = AddField(4, Types.SINGLE_PRECISION_FLOATING_POINT);
                    }
                }
                public class SecondaryManualSourceToMonomixArea : MemoryAreaDetailed
                {
                    #region public variables
                    public MemoryAreaDetailed ManualSourceToMonomixCH1 { get; private set; }
                    public MemoryAreaDetailed ManualSourceToMonomixCH2 { get; private set; }
                    public MemoryAreaDetailed ManualSourceToMonomixCH3 { get; private set; }
                    public MemoryAreaDetailed ManualSourceToMonomixCH4 { get; private set; }
                    #endregion
                    public SecondaryManualSourceToMonomixArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                    {
                        ManualSourceToMonomixCH1 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.0.sourceselector.manualsourcetomonomix");
                        ManualSourceToMonomixCH2 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.1.sourceselector.manualsourcetomonomix");
                        ManualSourceToMonomixCH3 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.2.sourceselector.manualsourcetomonomix");
                        ManualSourceToMonomixCH4 = AddField(1, Types.ENUM_SINGLE, $"flexa.inputsource.3.sourceselector.manualsourcetomonomix");

                    }
                }
                #endregion
                /// <summary>
                /// Builds every child in address order. Each call passes CalculateChildAddress of a
                /// start offset and an end offset, and each end is the next call's start, so the
                /// chain from 0x2200 to 0x22C8, 200 bytes in all, has no gaps. The per-channel
                /// lists come first, followed by the per-setting areas.
                /// </summary>
                public SourcesArea(MemoryAreaDetailed parent, UInt32 startAddress, UInt32 endAddress, int index = 0, Int32? blockIndex = null, String? minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex, minFwVersion)
                {
                    #region Source selector memory addresses
                    //Sources List
                    SourceIdCH1 = AddField(new SourceIdCH_Area(this, CalculateChildAddress(0x2200) /*0x2200 = 8704*/, CalculateChildAddress(0x2204) /*0x2204 = 8708*/, 0));
                    // The second channel gets index 1. Each channel's source list starts 4 bytes
                    // after the previous one: 0x2200 + 4 × 1 = 0x2204.
                    SourceIdCH2 = AddField(new SourceIdCH_Area(this, CalculateChildAddress(0x2204) /*0x2204 = 8708*/, CalculateChildAddress(0x2208) /*0x2208 = 8712*/, 1));
                    SourceIdCH3 = AddField(new SourceIdCH_Area(this, CalculateChildAddress(0x2208) /*0x2208 = 8712*/, CalculateChildAddress(0x220C) /*0x220C = 8716*/, 2));
                    SourceIdCH4 = AddField(new SourceIdCH_Area(this, CalculateChildAddress(0x220C) /*0x220C = 8716*/, CalculateChildAddress(0x2210) /*0x2210 = 8720*/, 3));

                    //Priority lists
                    PrioritySourceIndexCH1 = AddField(new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x2210) /*0x2210 = 8720*/, CalculateChildAddress(0x2214) /*0x2214 = 8724*/, 0));
                    // The priority lists start right where the last source list ends, at 0x2210,
                    // again at 4 bytes per channel, so the second channel starts at 0x2210 + 4 × 1
                    // = 0x2214.
                    PrioritySourceIndexCH2 = AddField(new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x2214) /*0x2214 = 8724*/, CalculateChildAddress(0x2218) /*0x2218 = 8728*/, 1));
                    PrioritySourceIndexCH3 = AddField(new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x2218) /*0x2218 = 8728*/, CalculateChildAddress(0x221C) /*0x221C = 8732*/, 2));
                    // Ends at 0x2220, where the single DefaultPriorityIndexArea begins. From there
                    // on each area covers all four channels and passes no index, so the default
                    // index of 0 applies.
                    PrioritySourceIndexCH4 = AddField(new PrioritySourceIndexCH_Area(this, CalculateChildAddress(0x221C) /*0x221C = 8732*/, CalculateChildAddress(0x2220) /*0x2220 = 8736*/, 3));


                    //Default Priority
                    DefaultPriorityIndex = AddField(new DefaultPriorityIndexArea(this, CalculateChildAddress(0x2220) /*0x2220 = 8736*/, CalculateChildAddress(0x2224) /*0x2224 = 8740*/));

                    // ManualSource
                    ManualPhysicalSourceSelection = AddField(new ManualPhysicalSourceSelectionArea(this, CalculateChildAddress(0x2224) /*0x2224 = 8740*/, CalculateChildAddress(0x2228) /*0x2228 = 8744*/));

                    //Backup strategy
                    //Backup strategy enable
                    BackupStrategyEnable = AddField(new BackupStrategyEnableArea(this, CalculateChildAddress(0x2228) /*0x2228 = 8744*/, CalculateChildAddress(0x222C) /*0x222C = 8748*/));

                    //Backup Threshold mode 
                    BackupThresholdMode = AddField(new BackupThresholdModeArea(this, CalculateChildAddress(0x222C) /*0x222C = 8748*/, CalculateChildAddress(0x2230) /*0x2230 = 8752*/));

                    //Backup Thresholds
                    BackupThreshold = AddField(new BackupThresholdArea(this, CalculateChildAddress(0x2230) /*0x2230 = 8752*/, CalculateChildAddress(0x2270) /*0x2270 = 8816*/));

                    //PilotTone

                    //Pilot Tone Enable
                    PilotToneEnable = AddField(new PilotToneEnableArea(this, CalculateChildAddress(0x2270) /*0x2270 = 8816*/, CalculateChildAddress(0x2274) /*0x2274 = 8820*/));

                    // Pilot Tone Freq
                    PilotToneFreq = AddField(new PilotToneFreqArea(this, CalculateChildAddress(0x2274) /*0x2274 = 8820*/, CalculateChildAddress(0x2284) /*0x2284 = 8836*/));

                    // Pilot Tone High Threshold
                    PilotToneHighThreshold = AddField(new PilotToneHighThresholdArea(this, CalculateChildAddress(0x2284) /*0x2284 = 8836*/, CalculateChildAddress(0x2294) /*0x2294 = 8852*/));

                    // Pilot Tone Low Threshold
                    PilotToneLowThreshold = AddField(new PilotToneLowThresholdArea(this, CalculateChildAddress(0x2294) /*0x2294 = 8852*/, CalculateChildAddress(0x22A4) /*0x22A4 = 8868*/));

                    // Pilot Tone GPO enable
                    PilotToneGPOEnable = AddField(new PilotToneGPOEnableArea(this, CalculateChildAddress(0x22A4) /*0x22A4 = 8868*/, CalculateChildAddress(0x22B4) /*0x22B4 = 8884*/));

                    // External input
                    ExternalInput = AddField(new ExternalInputArea(this, CalculateChildAddress(0x22B4) /*0x22B4 = 8884*/, CalculateChildAddress(0x22C4) /*0x22C4 = 8900*/));

                    // Secondary manual source
                    SecondaryManualSourceToMonomix = AddField(new SecondaryManualSourceToMonomixArea(this, CalculateChildAddress(0x22C4) /*0x22C4 = 8900*/, CalculateChildAddress(0x22C8) /*0x22C8 = 8904*/, 0, null, "1.4.0.1"));
                    #endregion

                }
            }

            public partial class MinijackAntiPopConfigurationArea: MemoryAreaDetailed
            {
                #region public variables
                /// <summary>
                /// The private setter means only code inside MinijackAntiPopConfigurationArea can
                /// assign this property; outside code can only read it.
                /// </summary>
                public EnableArea Enable { get; private set; }
                #endregion

            }
        }
    }
}
