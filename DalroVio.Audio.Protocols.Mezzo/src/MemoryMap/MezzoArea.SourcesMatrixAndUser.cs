/*
 * Describes part of the Mezzo device memory map as a tree of nested areas derived from
 * MainBaseArea, covering input-source selection, the input matrix and per-user line settings. Each
 * constructor passes its parent, address range, index and block index to the base, then registers
 * its fields in order through AddField. A leaf field gets a byte size, a value type and usually a
 * dotted key naming the device parameter it maps. A composite area builds child areas from
 * addresses run through CalculateChildAddress and registers them with the same AddField call. The
 * span given to each child matches the total of its leaf field sizes, so the ranges and the field
 * lists have to be changed together.
 */
using DalroVio.Audio.Protocols.Mezzo.MemoryMap;

namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap{
    public partial class MezzoArea: MainBaseArea {
        #region Sources
        public partial class SourceSelectionArea : MainBaseArea {
            public partial class SourcesArea : MainBaseArea {
                public partial class BackupThresholdArea : MainBaseArea{
                    public partial class ThresholdsCH_Area: MainBaseArea {
                        /// <summary>
                        /// Unlike the sibling areas below, which fix the input-source number in
                        /// their keys, these keys are built from BlockIndex. One instance therefore
                        /// covers the four selector sources (0 to 3) of whichever input source its
                        /// block index names. The four 4-byte floats add up to 16 bytes.
                        /// </summary>
                        public ThresholdsCH_Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                            ThresholdCHSourceSelection1 = AddField(4, Types.Float, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.0.customthresholdsignaldetect");
                            ThresholdCHSourceSelection2 = AddField(4, Types.Float, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.1.customthresholdsignaldetect");
                            ThresholdCHSourceSelection3 = AddField(4, Types.Float, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.2.customthresholdsignaldetect");
                            ThresholdCHSourceSelection4 = AddField(4, Types.Float, $"flexa.inputsource.{BlockIndex}.sourceselector.sources.3.customthresholdsignaldetect");
                        }
                    }
                }
                /// <summary>
                /// Holds one pilot-tone enable flag per input source. Property CHn maps to input
                /// source n-1 in its key, so PilotToneEnableCH3 maps to inputsource.2. The indices
                /// are written into the keys, so every instance maps the same four parameters
                /// whatever index or blockIndex it gets.
                /// </summary>
                public class PilotToneEnableArea: MainBaseArea {
                    public MainBaseArea PilotToneEnableCH1 { get; private set; }
                    public MainBaseArea PilotToneEnableCH2 { get; private set; }
                    public MainBaseArea PilotToneEnableCH3 { get; private set; }
                    public MainBaseArea PilotToneEnableCH4 { get; private set; }

                    public PilotToneEnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        // Each flag is a 1-byte Bool, so the four take 4 bytes, unlike the 4-byte
                        // Bool used by the GPO enable area.
                        PilotToneEnableCH1 = AddField(1, Types.Bool, "flexa.inputsource.0.sourceselector.pilottone.enable");
                        PilotToneEnableCH2 = AddField(1, Types.Bool, "flexa.inputsource.1.sourceselector.pilottone.enable");
                        PilotToneEnableCH3 = AddField(1, Types.Bool, "flexa.inputsource.2.sourceselector.pilottone.enable");
                        PilotToneEnableCH4 = AddField(1, Types.Bool, "flexa.inputsource.3.sourceselector.pilottone.enable");
                    }
                }
                /// <summary>
                /// Holds the pilot-tone frequency for each of the four input sources as 4-byte
                /// floats, 16 bytes in all, with the same CHn to n-1 key mapping as the enable
                /// area.
                /// </summary>
                public class PilotToneFreqArea : MainBaseArea {
                    public MainBaseArea PilotToneFreqCH1 { get; private set; }
                    public MainBaseArea PilotToneFreqCH2 { get; private set; }
                    public MainBaseArea PilotToneFreqCH3 { get; private set; }
                    public MainBaseArea PilotToneFreqCH4 { get; private set; }

                    public PilotToneFreqArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        PilotToneFreqCH1 = AddField(4, Types.Float, "flexa.inputsource.0.sourceselector.pilottone.frequency");
                        PilotToneFreqCH2 = AddField(4, Types.Float, "flexa.inputsource.1.sourceselector.pilottone.frequency");
                        PilotToneFreqCH3 = AddField(4, Types.Float, "flexa.inputsource.2.sourceselector.pilottone.frequency");
                        PilotToneFreqCH4 = AddField(4, Types.Float, "flexa.inputsource.3.sourceselector.pilottone.frequency");
                    }
                }
                /// <summary>
                /// Holds the upper pilot-tone threshold for each input source. It pairs by channel
                /// number with the lower threshold in PilotToneLowThresholdArea, where the key ends
                /// in lowth rather than highth.
                /// </summary>
                public class PilotToneHighThresholdArea : MainBaseArea {
                    public MainBaseArea PilotToneHighThresholdCH1 { get; private set; }
                    public MainBaseArea PilotToneHighThresholdCH2 { get; private set; }
                    public MainBaseArea PilotToneHighThresholdCH3 { get; private set; }
                    public MainBaseArea PilotToneHighThresholdCH4 { get; private set; }

                    public PilotToneHighThresholdArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        PilotToneHighThresholdCH1 = AddField(4, Types.Float, "flexa.inputsource.0.sourceselector.pilottone.highth");
                        PilotToneHighThresholdCH2 = AddField(4, Types.Float, "flexa.inputsource.1.sourceselector.pilottone.highth");
                        PilotToneHighThresholdCH3 = AddField(4, Types.Float, "flexa.inputsource.2.sourceselector.pilottone.highth");
                        PilotToneHighThresholdCH4 = AddField(4, Types.Float, "flexa.inputsource.3.sourceselector.pilottone.highth");
                    }
                }
                /// <summary>
                /// Holds the lower pilot-tone threshold for each of the four input sources as
                /// 4-byte floats, keyed by the fixed indices 0 to 3.
                /// </summary>
                public class PilotToneLowThresholdArea : MainBaseArea {
                    public MainBaseArea PilotToneLowThresholdCH1 { get; private set; }
                    public MainBaseArea PilotToneLowThresholdCH2 { get; private set; }
                    public MainBaseArea PilotToneLowThresholdCH3 { get; private set; }
                    public MainBaseArea PilotToneLowThresholdCH4 { get; private set; }

                    public PilotToneLowThresholdArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        PilotToneLowThresholdCH1 = AddField(4, Types.Float, "flexa.inputsource.0.sourceselector.pilottone.lowth");
                        PilotToneLowThresholdCH2 = AddField(4, Types.Float, "flexa.inputsource.1.sourceselector.pilottone.lowth");
                        PilotToneLowThresholdCH3 = AddField(4, Types.Float, "flexa.inputsource.2.sourceselector.pilottone.lowth");
                        PilotToneLowThresholdCH4 = AddField(4, Types.Float, "flexa.inputsource.3.sourceselector.pilottone.lowth");
                    }
                }
                /// <summary>
                /// Holds a GPO enable flag per input source. These Bools are given a size of 4
                /// bytes each, so the area takes 16 bytes, not the 4 bytes of the 1-byte pilot-tone
                /// enable flags. Any address range this area is built with must allow for that
                /// width.
                /// </summary>
                public class PilotToneGPOEnableArea : MainBaseArea {
                    public MainBaseArea PilotToneGPOEnableCH1 { get; private set; }
                    public MainBaseArea PilotToneGPOEnableCH2 { get; private set; }
                    public MainBaseArea PilotToneGPOEnableCH3 { get; private set; }
                    public MainBaseArea PilotToneGPOEnableCH4 { get; private set; }

                    public PilotToneGPOEnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        PilotToneGPOEnableCH1 = AddField(4, Types.Bool, "flexa.inputsource.0.sourceselector.pilottone.gpoenable");
                        PilotToneGPOEnableCH2 = AddField(4, Types.Bool, "flexa.inputsource.1.sourceselector.pilottone.gpoenable");
                        PilotToneGPOEnableCH3 = AddField(4, Types.Bool, "flexa.inputsource.2.sourceselector.pilottone.gpoenable");
                        PilotToneGPOEnableCH4 = AddField(4, Types.Bool, "flexa.inputsource.3.sourceselector.pilottone.gpoenable");
                    }
                }
                /// <summary>
                /// Holds four 4-byte unsigned integers, one per channel. Unlike every other leaf
                /// field in this file, these are added without a key string.
                /// </summary>
                public class ExternalInputArea : MainBaseArea {
                    public MainBaseArea ExternalInputCH1 { get; private set; }
                    public MainBaseArea ExternalInputCH2 { get; private set; }
                    public MainBaseArea ExternalInputCH3 { get; private set; }
                    public MainBaseArea ExternalInputCH4 { get; private set; }

                    public ExternalInputArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        // The fields are registered in channel order, CH1 first, since they are
                        // added one after another in this constructor.
                        ExternalInputCH1 = AddField(4, Types.UInt32);
                        ExternalInputCH2 = AddField(4, Types.UInt32);
                        ExternalInputCH3 = AddField(4, Types.UInt32);
                        ExternalInputCH4 = AddField(4, Types.UInt32);
                    }
                }
          
            }         
            #region MinijackAntiPopConfigurationArea
            /// <summary>
            /// Groups the noise-gate enable flags for the minijack inputs into one child area.
            /// </summary>
            public class MinijackAntiPopConfigurationArea : MainBaseArea {
                // Minijack noise gate enables
                public EnableArea Enable { get; private set; }

                public MinijackAntiPopConfigurationArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                    // The child range runs from 9472 to 9476, a 4-byte span. That is exactly four
                    // 1-byte Bool fields, so adding or widening a field in EnableArea also means
                    // changing this end address.
                    Enable = AddField(new EnableArea(this, CalculateChildAddress(9472), CalculateChildAddress(9476)));
                }

                /// <summary>
                /// Holds one noise-gate enable flag per input source, mapped to inputsource 0 to 3.
                /// </summary>
                public class EnableArea : MainBaseArea {
                    public MainBaseArea EnableCH1 { get; private set; }
                    public MainBaseArea EnableCH2 { get; private set; }
                    public MainBaseArea DeprecatedEnableCH3 { get; private set; }
                    public MainBaseArea DeprecatedEnableCH4 { get; private set; }

                    public EnableArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        EnableCH1 = AddField(1, Types.Bool, $"flexa.inputsource.0.sourceselector.noisegateenable");
                        EnableCH2 = AddField(1, Types.Bool, $"flexa.inputsource.1.sourceselector.noisegateenable");
                        // The two Deprecated-named fields are still registered with live keys for
                        // input sources 2 and 3. The 4-byte span given to this area counts them,
                        // so removing them would leave that span larger than the fields it holds.
                        DeprecatedEnableCH3 = AddField(1, Types.Bool, $"flexa.inputsource.2.sourceselector.noisegateenable");
                        DeprecatedEnableCH4 = AddField(1, Types.Bool, $"flexa.inputsource.3.sourceselector.noisegateenable");
                    }
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Describes the 4x4 input matrix: a mode flag, then a mute and gain per input, then a gain
        /// and mute for each of the 16 source/destination nodes. Counting the sizes passed to
        /// AddField, this is 4 + 4 + 16 + 64 + 16 = 104 bytes.
        /// </summary>
        public class MatrixArea : MainBaseArea {
            public MainBaseArea Type { get; private set; }
            public MainBaseArea Source1PreMute { get; private set; }
            public MainBaseArea Source2PreMute { get; private set; }
            public MainBaseArea Source3PreMute { get; private set; }
            public MainBaseArea Source4PreMute { get; private set; }
            public MainBaseArea Source1PreGain { get; private set; }
            public MainBaseArea Source2PreGain { get; private set; }
            public MainBaseArea Source3PreGain { get; private set; }
            public MainBaseArea Source4PreGain { get; private set; }
            public MainBaseArea Source1Gain1 { get; private set; }
            public MainBaseArea Source1Gain2 { get; private set; }
            public MainBaseArea Source1Gain3 { get; private set; }
            public MainBaseArea Source1Gain4 { get; private set; }
            public MainBaseArea Source2Gain1 { get; private set; }
            public MainBaseArea Source2Gain2 { get; private set; }
            public MainBaseArea Source2Gain3 { get; private set; }
            public MainBaseArea Source2Gain4 { get; private set; }
            public MainBaseArea Source3Gain1 { get; private set; }
            public MainBaseArea Source3Gain2 { get; private set; }
            public MainBaseArea Source3Gain3 { get; private set; }
            public MainBaseArea Source3Gain4 { get; private set; }
            public MainBaseArea Source4Gain1 { get; private set; }
            public MainBaseArea Source4Gain2 { get; private set; }
            public MainBaseArea Source4Gain3 { get; private set; }
            public MainBaseArea Source4Gain4 { get; private set; }
            public MainBaseArea Source1Mute1 { get; private set; }
            public MainBaseArea Source1Mute2 { get; private set; }
            public MainBaseArea Source1Mute3 { get; private set; }
            public MainBaseArea Source1Mute4 { get; private set; }
            public MainBaseArea Source2Mute1 { get; private set; }
            public MainBaseArea Source2Mute2 { get; private set; }
            public MainBaseArea Source2Mute3 { get; private set; }
            public MainBaseArea Source2Mute4 { get; private set; }
            public MainBaseArea Source3Mute1 { get; private set; }
            public MainBaseArea Source3Mute2 { get; private set; }
            public MainBaseArea Source3Mute3 { get; private set; }
            public MainBaseArea Source3Mute4 { get; private set; }
            public MainBaseArea Source4Mute1 { get; private set; }
            public MainBaseArea Source4Mute2 { get; private set; }
            public MainBaseArea Source4Mute3 { get; private set; }
            public MainBaseArea Source4Mute4 { get; private set; }

            /// <summary>
            /// The fields are added grouped by kind, not by source. All four pre-mutes come first,
            /// then all four pre-gains, then the 16 node gains, then the 16 node mutes. A new field
            /// has to go in the matching group to keep this order.
            /// </summary>
            public MatrixArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                // Type is a Bool given a 4-byte size and mapped to the advanced-mode enable key.
                // Its name and its key differ, so search by key when tracing it.
                Type = AddField(4, Types.Bool, "flexa.inputmatrix.advancedmodeenable");
                // The pre-mute and pre-gain properties are numbered from 1, while the keys index
                // inputs from 0, so Source1PreMute maps to input.0.mute.
                Source1PreMute = AddField(1, Types.Bool, "flexa.inputmatrix.input.0.mute");
                Source2PreMute = AddField(1, Types.Bool, "flexa.inputmatrix.input.1.mute");
                Source3PreMute = AddField(1, Types.Bool, "flexa.inputmatrix.input.2.mute");
                Source4PreMute = AddField(1, Types.Bool, "flexa.inputmatrix.input.3.mute");
                Source1PreGain = AddField(4, Types.Float, "flexa.inputmatrix.input.0.gain");
                Source2PreGain = AddField(4, Types.Float, "flexa.inputmatrix.input.1.gain");
                Source3PreGain = AddField(4, Types.Float, "flexa.inputmatrix.input.2.gain");
                Source4PreGain = AddField(4, Types.Float, "flexa.inputmatrix.input.3.gain");
                // The node gains are row-major by source. SourceNGainM maps to
                // matrixnode.(N-1).(M-1), so Source3Gain2 maps to matrixnode.2.1. The first key
                // index is the source and the second is the destination node.
                Source1Gain1 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.0.0.gain");
                Source1Gain2 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.0.1.gain");
                Source1Gain3 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.0.2.gain");
                Source1Gain4 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.0.3.gain");
                Source2Gain1 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.1.0.gain");
                Source2Gain2 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.1.1.gain");
                Source2Gain3 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.1.2.gain");
                Source2Gain4 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.1.3.gain");
                Source3Gain1 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.2.0.gain");
                Source3Gain2 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.2.1.gain");
                Source3Gain3 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.2.2.gain");
                Source3Gain4 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.2.3.gain");
                Source4Gain1 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.3.0.gain");
                Source4Gain2 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.3.1.gain");
                Source4Gain3 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.3.2.gain");
                Source4Gain4 = AddField(4, Types.Float, "flexa.inputmatrix.matrixnode.3.3.gain");
                // The node mutes repeat the layout of the node gains with 1-byte Bools.
                // Source4Mute1 maps to matrixnode.3.0.mute, the same node as Source4Gain1.
                Source1Mute1 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.0.0.mute");
                Source1Mute2 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.0.1.mute");
                Source1Mute3 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.0.2.mute");
                Source1Mute4 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.0.3.mute");
                Source2Mute1 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.1.0.mute");
                Source2Mute2 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.1.1.mute");
                Source2Mute3 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.1.2.mute");
                Source2Mute4 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.1.3.mute");
                Source3Mute1 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.2.0.mute");
                Source3Mute2 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.2.1.mute");
                Source3Mute3 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.2.2.mute");
                Source3Mute4 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.2.3.mute");
                Source4Mute1 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.3.0.mute");
                Source4Mute2 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.3.1.mute");
                Source4Mute3 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.3.2.mute");
                Source4Mute4 = AddField(1, Types.Bool, "flexa.inputmatrix.matrixnode.3.3.mute");
            }
        }
        #region UserArea
        public partial class UserArea : MainBaseArea {
            #region UserCommonSettings
            /// <summary>
            /// UserCommonSettings and UserEQ are the two children built by the UserArea
            /// constructor, in that order.
            /// </summary>
            public UserCommonSettingsArea UserCommonSettings { get; private set; }

            public UserArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                // The common settings span 16384 to 16440, which is 56 bytes. That equals the five
                // child areas it builds: 16 + 16 + 4 + 4 + 16. This child is also registered with
                // its own key string, passed as a second argument to AddField.
                UserCommonSettings = AddField(new UserCommonSettingsArea(this, CalculateChildAddress(16384), CalculateChildAddress(16440)), "crc.flexa.usercommon");
                // The EQ span 16640 to 17024 is 384 bytes, four channels of 96. The 200 bytes from
                // 16440 up to 16640 are not covered by either child created here.
                UserEQ = AddField(new UserEQArea(this, CalculateChildAddress(16640), CalculateChildAddress(17024)), "crc.flexa.usereq");
            }

            public class UserCommonSettingsArea : MainBaseArea {
                public UserGainArea UserGain { get; private set; }
                public UserDelayArea UserDelay { get; private set; }
                public UserPolarityArea UserPolarity { get; private set; }
                public UserMuteArea UserMute { get; private set; }
                public UserShadingArea UserShading { get; private set; }

                public UserCommonSettingsArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                    // The child ranges use the same address numbers as the parent's own range,
                    // starting at the parent start, 16384. Each child begins where the previous
                    // one ends, so the five tile 16384 to 16440 with no gap or overlap. Resizing
                    // one child means moving every child after it.
                    UserGain = AddField(new UserGainArea(this, CalculateChildAddress(16384), CalculateChildAddress(16400)));
                    UserDelay = AddField(new UserDelayArea(this, CalculateChildAddress(16400), CalculateChildAddress(16416)));
                    UserPolarity = AddField(new UserPolarityArea(this, CalculateChildAddress(16416), CalculateChildAddress(16420)));
                    UserMute = AddField(new UserMuteArea(this, CalculateChildAddress(16420), CalculateChildAddress(16424)));
                    UserShading = AddField(new UserShadingArea(this, CalculateChildAddress(16424), CalculateChildAddress(16440)));
                }

                #region UserGainArea
                /// <summary>
                /// Holds the gain for each of the four lines as 4-byte floats, 16 bytes, matching
                /// the 16384 to 16400 range its parent passes in.
                /// </summary>
                public class UserGainArea : MainBaseArea {
                    public MainBaseArea UserGain1 { get; private set; }
                    public MainBaseArea UserGain2 { get; private set; }
                    public MainBaseArea UserGain3 { get; private set; }
                    public MainBaseArea UserGain4 { get; private set; }

                    public UserGainArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        UserGain1 = AddField(4, Types.Float, "flexa.inputprocess.lines.0.gain.gain");
                        UserGain2 = AddField(4, Types.Float, "flexa.inputprocess.lines.1.gain.gain");
                        UserGain3 = AddField(4, Types.Float, "flexa.inputprocess.lines.2.gain.gain");
                        UserGain4 = AddField(4, Types.Float, "flexa.inputprocess.lines.3.gain.gain");
                    }
                }
                #endregion

                #region UserDelayArea
                /// <summary>
                /// Holds the delay for each of the four lines as 4-byte floats, 16 bytes, matching
                /// the 16400 to 16416 range its parent passes in.
                /// </summary>
                public class UserDelayArea : MainBaseArea {
                    public MainBaseArea UserDelay1 { get; private set; }
                    public MainBaseArea UserDelay2 { get; private set; }
                    public MainBaseArea UserDelay3 { get; private set; }
                    public MainBaseArea UserDelay4 { get; private set; }

                    public UserDelayArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        UserDelay1 = AddField(4, Types.Float, "flexa.inputprocess.lines.0.delay.delay");
                        UserDelay2 = AddField(4, Types.Float, "flexa.inputprocess.lines.1.delay.delay");
                        UserDelay3 = AddField(4, Types.Float, "flexa.inputprocess.lines.2.delay.delay");
                        UserDelay4 = AddField(4, Types.Float, "flexa.inputprocess.lines.3.delay.delay");
                    }
                }
                #endregion

                #region UserPolarityArea
                /// <summary>
                /// Holds the polarity flag for each of the four lines as 1-byte Bools, 4 bytes,
                /// matching the 16416 to 16420 range its parent passes in.
                /// </summary>
                public class UserPolarityArea : MainBaseArea {
                    public MainBaseArea UserPolarity1 { get; private set; }
                    public MainBaseArea UserPolarity2 { get; private set; }
                    public MainBaseArea UserPolarity3 { get; private set; }
                    public MainBaseArea UserPolarity4 { get; private set; }

                    public UserPolarityArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        UserPolarity1 = AddField(1, Types.Bool, "flexa.inputprocess.lines.0.polarity.polarity");
                        UserPolarity2 = AddField(1, Types.Bool, "flexa.inputprocess.lines.1.polarity.polarity");
                        UserPolarity3 = AddField(1, Types.Bool, "flexa.inputprocess.lines.2.polarity.polarity");
                        UserPolarity4 = AddField(1, Types.Bool, "flexa.inputprocess.lines.3.polarity.polarity");
                    }
                }
                #endregion

                #region UserMuteArea
                /// <summary>
                /// Holds the mute flag for each of the four lines as 1-byte Bools, 4 bytes,
                /// matching the 16420 to 16424 range. These are line mutes under inputprocess,
                /// separate from the input-matrix mutes in MatrixArea.
                /// </summary>
                public class UserMuteArea : MainBaseArea {
                    public MainBaseArea UserMute1 { get; private set; }
                    public MainBaseArea UserMute2 { get; private set; }
                    public MainBaseArea UserMute3 { get; private set; }
                    public MainBaseArea UserMute4 { get; private set; }

                    public UserMuteArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        UserMute1 = AddField(1, Types.Bool, "flexa.inputprocess.lines.0.mute.mute");
                        UserMute2 = AddField(1, Types.Bool, "flexa.inputprocess.lines.1.mute.mute");
                        UserMute3 = AddField(1, Types.Bool, "flexa.inputprocess.lines.2.mute.mute");
                        UserMute4 = AddField(1, Types.Bool, "flexa.inputprocess.lines.3.mute.mute");
                    }
                }
                #endregion

                #region UserShadingArea
                /// <summary>
                /// Holds the shading value for each of the four lines as 4-byte floats, 16 bytes.
                /// This fills the 16424 to 16440 range and ends the common-settings block at the
                /// parent's end address.
                /// </summary>
                public class UserShadingArea : MainBaseArea {
                    public MainBaseArea UserShading1 { get; private set; }
                    public MainBaseArea UserShading2 { get; private set; }
                    public MainBaseArea UserShading3 { get; private set; }
                    public MainBaseArea UserShading4 { get; private set; }

                    public UserShadingArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                        UserShading1 = AddField(4, Types.Float, "flexa.inputprocess.lines.0.shading.shading");
                        UserShading2 = AddField(4, Types.Float, "flexa.inputprocess.lines.1.shading.shading");
                        UserShading3 = AddField(4, Types.Float, "flexa.inputprocess.lines.2.shading.shading");
                        UserShading4 = AddField(4, Types.Float, "flexa.inputprocess.lines.3.shading.shading");
                    }
                }
                #endregion
            }
            #endregion

            #region UserEQ
            /// <summary>
            /// Assigned in the UserArea constructor above. A C# property can be declared after the
            /// constructor that sets it.
            /// </summary>
            public UserEQArea UserEQ { get; private set; }

            public partial class UserEQArea : MainBaseArea {
                /// <summary>
                /// Holds one EQ channel area per line. The four channels share a type and differ
                /// only by address range and index.
                /// </summary>
                public UserEQChannel_Area UserEQChannel1 { get; private set; }
                public UserEQChannel_Area UserEQChannel2 { get; private set; }
                public UserEQChannel_Area UserEQChannel3 { get; private set; }
                public UserEQChannel_Area UserEQChannel4 { get; private set; }

                public UserEQArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex) {
                    // Each channel gets a 96-byte range, and the ranges run end to start from
                    // 16640 to 17024. The first channel omits the index argument, so it gets the
                    // default of 0. The others pass 1, 2 and 3, so the index always equals the
                    // channel number minus one.
                    UserEQChannel1 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(16640), CalculateChildAddress(16736)));
                    // The start of channel 2 is the end of channel 1 (16736). Changing one
                    // channel's size means moving the boundaries of every later channel and the
                    // 17024 end used by UserArea.
                    UserEQChannel2 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(16736), CalculateChildAddress(16832), 1));
                    UserEQChannel3 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(16832), CalculateChildAddress(16928), 2));
                    UserEQChannel4 = AddField(new UserEQChannel_Area(this, CalculateChildAddress(16928), CalculateChildAddress(17024), 3));
                }

                #region UserEQChannel_Area
                public partial class UserEQChannel_Area : MainBaseArea {
                    /// <summary>
                    /// Each channel exposes four biquad settings areas of the same type, numbered 1
                    /// to 4. They share the 96-byte range their channel is given.
                    /// </summary>
                    public UserEqChannelBiQuad_SettingsArea UserEqChannelBiQuad1Settings { get; private set; }
                    public UserEqChannelBiQuad_SettingsArea UserEqChannelBiQuad2Settings { get; private set; }
                    public UserEqChannelBiQuad_SettingsArea UserEqChannelBiQuad3Settings { get; private set; }
                    public UserEqChannelBiQuad_SettingsArea UserEqChannelBiQuad4Settings { get; private set; }
                }
                #endregion
            }
            #endregion
        }
        #endregion
        
     }
}
