/*
 * Describes the auto-setup region of the memory map as a tree of MainBaseArea nodes, each built
 * from a parent, a start and end address and an index. AutoSetupArea's constructor creates four
 * 12-byte parameter blocks bounded by CalculateChildAddress of 0xC000 to 0xC030. It also creates
 * four 0x69C-byte result blocks from 0xC100 to 0xDB70 and a 4-byte start block at 0xEF00. Each
 * block is registered through AddField, and each nested constructor calls AddField for its own
 * fields, so building AutoSetupArea builds the whole subtree. In every area shown, the sizes a
 * constructor registers add up to exactly the span between the start and end addresses its parent
 * passed in.
 */
using System;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Protocols.Mezzo.MemoryMap
{
    public partial class MezzoArea
    {
        public class AutoSetupArea : MainBaseArea
        {
            /// <summary>
            /// Like every child property here, it is assigned once in the constructor, and the
            /// private setter keeps callers from replacing the node afterwards.
            /// </summary>
            public AutoSetupParametersWay_Area AutoSetupParametersWay1
            {
                get; private set;
            }
            public AutoSetupParametersWay_Area AutoSetupParametersWay2
            {
                get; private set;
            }
            public AutoSetupParametersWay_Area AutoSetupParametersWay3
            {
                get; private set;
            }
            public AutoSetupParametersWay_Area AutoSetupParametersWay4
            {
                get; private set;
            }
            public AutoSetupResultsWay_Area AutoSetupResultsWay1
            {
                get; private set;
            }
            public AutoSetupResultsWay_Area AutoSetupResultsWay2
            {
                get; private set;
            }
            public AutoSetupResultsWay_Area AutoSetupResultsWay3
            {
                get; private set;
            }
            public AutoSetupResultsWay_Area AutoSetupResultsWay4
            {
                get; private set;
            }
            public AutoSetupStartArea AutoSetupStart
            {
                get; private set;
            }

            /// <summary>
            /// Each block's end address is the next block's start, so the parameter blocks tile
            /// 0xC000–0xC030 and the result blocks tile 0xC100–0xDB70 with no gaps or overlaps.
            /// Changing one boundary means moving its neighbour too.
            /// </summary>
            public AutoSetupArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
            {

                // Parameter blocks are the only ones here given a string key. The key suffix and
                // the index run 0–3, so Way1 pairs with way.0 and index 0.
                AutoSetupParametersWay1 = AddField<AutoSetupParametersWay_Area>(new AutoSetupParametersWay_Area(this,
                    CalculateChildAddress(0xC000), CalculateChildAddress(0xC00C), 0), "crc.flexa.autosetupparams.way.0");

                AutoSetupParametersWay2 = AddField<AutoSetupParametersWay_Area>(new AutoSetupParametersWay_Area(this,
                    CalculateChildAddress(0xC00C), CalculateChildAddress(0xC018), 1), "crc.flexa.autosetupparams.way.1");

                AutoSetupParametersWay3 = AddField<AutoSetupParametersWay_Area>(new AutoSetupParametersWay_Area(this,
                    CalculateChildAddress(0xC018), CalculateChildAddress(0xC024), 2), "crc.flexa.autosetupparams.way.2");

                AutoSetupParametersWay4 = AddField<AutoSetupParametersWay_Area>(new AutoSetupParametersWay_Area(this,
                    CalculateChildAddress(0xC024), CalculateChildAddress(0xC030), 3), "crc.flexa.autosetupparams.way.3");

                // Result blocks step by 0x69C (1692 bytes): 0xC100 + 0x69C = 0xC79C, + 0x69C =
                // 0xCE38, + 0x69C = 0xD4D4, + 0x69C = 0xDB70. Each span must stay 1692 bytes to
                // hold the 52-byte settings part plus the 1640-byte impedance part.
                AutoSetupResultsWay1 = AddField<AutoSetupResultsWay_Area>(new AutoSetupResultsWay_Area(this,
                    CalculateChildAddress(0xC100), CalculateChildAddress(0xC79C), 0));

                AutoSetupResultsWay2 = AddField<AutoSetupResultsWay_Area>(new AutoSetupResultsWay_Area(this,
                    CalculateChildAddress(0xC79C), CalculateChildAddress(0xCE38), 1));

                AutoSetupResultsWay3 = AddField<AutoSetupResultsWay_Area>(new AutoSetupResultsWay_Area(this,
                    CalculateChildAddress(0xCE38), CalculateChildAddress(0xD4D4), 2));

                AutoSetupResultsWay4 = AddField<AutoSetupResultsWay_Area>(new AutoSetupResultsWay_Area(this,
                    CalculateChildAddress(0xD4D4), CalculateChildAddress(0xDB70), 3));

                // The span 0xEF00–0xEF04 is 4 bytes, exactly the one UInt32 that
                // AutoSetupStartArea registers.
                AutoSetupStart = AddField<AutoSetupStartArea>(new AutoSetupStartArea(this,
                    CalculateChildAddress(0xEF00), CalculateChildAddress(0xEF04), 0));
            }

            /// <summary>
            /// Three 4-byte fields give 12 bytes, matching the 0xC00C − 0xC000 span each parameter
            /// block receives.
            /// </summary>
            public class AutoSetupParametersWay_Area : MainBaseArea
            {
                public MainBaseArea AutoSetupFlagParameterWay { get; private set; }
                public MainBaseArea SpeakerVoltageWay { get; private set; }
                public MainBaseArea Sensitivity { get; private set; }

                public AutoSetupParametersWay_Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    // Keys are interpolated from BlockIndex while this constructor runs, so the
                    // value is whatever the base constructor has set by then. Later changes do not
                    // rename the fields.
                    AutoSetupFlagParameterWay = AddField(0x04, Types.UInt32, $"flexa.ways.{BlockIndex}.autosetup.parameters.flag");
                    SpeakerVoltageWay = AddField(0x04, Types.UInt32, $"flexa.ways.{BlockIndex}.autosetup.parameters.voltage");
                    Sensitivity = AddField(0x04, Types.Float, $"flexa.ways.{BlockIndex}.autosetup.parameters.sensitivity");
                }
            }

            public class AutoSetupResultsWay_Area : MainBaseArea
            {
                /// <summary>
                /// Thirteen 4-byte fields (UInt32 and Float) total 52 bytes = 0x34, which is the
                /// 0xC100–0xC134 span its parent assigns. No field here carries a key.
                /// </summary>
                public class AutoSetupSettingsResultArea : MainBaseArea
                {
                    public MainBaseArea AutoSetupImpMeasChannelDone { get; private set; }
                    public MainBaseArea AutoSetupStateResult { get; private set; }
                    public MainBaseArea AutoSetupGain { get; private set; }
                    public MainBaseArea AutoSetupHiPassFc { get; private set; }
                    public MainBaseArea AutoSetupHiPassSlope { get; private set; }
                    public MainBaseArea AutoSetupHiPassType { get; private set; }
                    public MainBaseArea AutoSetupZNom { get; private set; }
                    public MainBaseArea AutoSetupPeakLimiterThr { get; private set; }
                    public MainBaseArea AutoSetupPeakLimiterAttackTime { get; private set; }
                    public MainBaseArea AutoSetupPeakLimiterReleaseTime { get; private set; }
                    public MainBaseArea AutoSetupRmsLimiterThr { get; private set; }
                    public MainBaseArea AutoSetupRmsLimiterAttackTime { get; private set; }
                    public MainBaseArea AutoSetupRmsLimiterReleaseTime { get; private set; }

                    public AutoSetupSettingsResultArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        // Fields follow the order of these calls, so inserting one between others
                        // shifts every later field by its size.
                        AutoSetupImpMeasChannelDone = AddField(0x04, Types.UInt32);
                        AutoSetupStateResult = AddField(0x04, Types.UInt32);
                        AutoSetupGain = AddField(0x04, Types.Float);
                        AutoSetupHiPassFc = AddField(0x04, Types.Float);
                        AutoSetupHiPassSlope = AddField(0x04, Types.UInt32);
                        AutoSetupHiPassType = AddField(0x04, Types.UInt32);
                        AutoSetupZNom = AddField(0x04, Types.Float);

                        AutoSetupPeakLimiterThr = AddField(0x04, Types.Float);
                        AutoSetupPeakLimiterAttackTime = AddField(0x04, Types.Float);
                        AutoSetupPeakLimiterReleaseTime = AddField(0x04, Types.Float);

                        AutoSetupRmsLimiterThr = AddField(0x04, Types.Float);
                        AutoSetupRmsLimiterAttackTime = AddField(0x04, Types.Float);
                        AutoSetupRmsLimiterReleaseTime = AddField(0x04, Types.Float);
                    }
                }

                /// <summary>
                /// Two UInt32 headers followed by a 136-entry float array and a 136-entry complex
                /// array: 4 + 4 + 136×4 + 136×8 = 1640 bytes = 0x668, exactly 0xC79C − 0xC134.
                /// </summary>
                public class AutoSetupImpedanceResultArea : MainBaseArea
                {
                    public MainBaseArea AutoSetupImpedanceChannel { get; private set; }
                    public MainBaseArea AutoSetupImpedanceNumFreq { get; private set; }

                    public MainBaseArea AutoSetupImpedanceFreq { get; private set; } // is a float array of 136 elements
                    public MainBaseArea AutoSetupImpedanceZ { get; private set; } // is a complex array of 136 elements

                    public AutoSetupImpedanceResultArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                    {
                        AutoSetupImpedanceChannel = AddField(0x04, Types.UInt32);
                        AutoSetupImpedanceNumFreq = AddField(0x04, Types.UInt32);
                        // The array length is fixed at 136 elements in the layout, whatever count
                        // the AutoSetupImpedanceNumFreq field holds.
                        AutoSetupImpedanceFreq = AddField(136 * 4, Types.FloatArray);
                        // Complex entries take 8 bytes each, twice a float entry, giving 1088
                        // bytes for 136 of them.
                        AutoSetupImpedanceZ = AddField(136 * 8, Types.ComplexArray);

                    }
                }

                public AutoSetupSettingsResultArea AutoSetupSettingsResult
                {
                    get; private set;
                }
                public AutoSetupImpedanceResultArea AutoSetupImpedanceResult
                {
                    get; private set;
                }

                /// <summary>
                /// Every way passes the same constants 0xC100, 0xC134 and 0xC79C to
                /// CalculateChildAddress. The settings part ends where the impedance part begins,
                /// and together they fill 0x69C bytes, the size of each way's own span.
                /// </summary>
                public AutoSetupResultsWay_Area(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    AutoSetupSettingsResult = AddField<AutoSetupSettingsResultArea>(new AutoSetupSettingsResultArea(this, CalculateChildAddress(0xC100), CalculateChildAddress(0xC134) ));

                    AutoSetupImpedanceResult = AddField<AutoSetupImpedanceResultArea>(new AutoSetupImpedanceResultArea(this, CalculateChildAddress(0xC134), CalculateChildAddress(0xC79C) ));
                }
            }

            /// <summary>
            /// One UInt32 field of 4 bytes fills the whole 0xEF00–0xEF04 span given by
            /// AutoSetupArea.
            /// </summary>
            public class AutoSetupStartArea : MainBaseArea
            {
                public MainBaseArea AutoSetupStartOnChannel { get; private set; }

                public AutoSetupStartArea(MainBaseArea parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null) : base(parent, startAddress, endAddress, index, blockIndex)
                {
                    AutoSetupStartOnChannel = AddField(0x04, Types.UInt32);
                }
            }

        }
    }
}
