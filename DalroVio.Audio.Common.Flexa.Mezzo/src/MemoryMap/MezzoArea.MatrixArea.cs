/*
 * Maps the input matrix block of the Mezzo memory map. The constructor registers one mode word,
 * four per-input mute and gain entries, and a 4×4 grid of node gains and node mutes, each tagged
 * with a dotted parameter key. Every entry is created through AddField in the base
 * MemoryAreaDetailed and kept in a property with a private setter, so only code in this class can
 * assign it; here only the constructor does. The widths passed to AddField add up to 104: 4 for
 * the mode word, 4×1 for input mutes, 4×4 for input gains, 16×4 for node gains and 16×1 for node
 * mutes.
 */
using System;

namespace DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap
{
    public partial class MezzoArea
    {
        
        #region Area Class: MatrixArea

        /// <summary>
        /// Describes the Matrix
        /// </summary>
        public class MatrixArea : MemoryAreaDetailed
        {
            #region Fields
            /// <summary>
            /// Registered with width 4 and UIntType under the key ending in advancedmodeenable, and
            /// it is the first entry the constructor adds.
            /// </summary>
            public MemoryAreaDetailed Type { get; private set; }
            /// <summary>
            /// Per-input mute entries where SourceN maps to key index N−1, so Source1PreMute uses
            /// input.0.mute and Source4PreMute uses input.3.mute.
            /// </summary>
            public MemoryAreaDetailed Source1PreMute { get; private set; }
            public MemoryAreaDetailed Source2PreMute { get; private set; }
            public MemoryAreaDetailed Source3PreMute { get; private set; }
            public MemoryAreaDetailed Source4PreMute { get; private set; }
            /// <summary>
            /// Per-input gain entries that use the same SourceN to index N−1 mapping and are
            /// registered as width-4 FloatingType values under input.N−1.gain.
            /// </summary>
            public MemoryAreaDetailed Source1PreGain { get; private set; }
            public MemoryAreaDetailed Source2PreGain { get; private set; }
            public MemoryAreaDetailed Source3PreGain { get; private set; }
            public MemoryAreaDetailed Source4PreGain { get; private set; }
            /// <summary>
            /// Node gains for the 4×4 grid: SourceNGainM maps to matrixnode.(N−1).(M−1).gain, so
            /// Source3Gain2 uses matrixnode.2.1.gain. The first key index comes from the source
            /// number in the property name and the second from the trailing number.
            /// </summary>
            public MemoryAreaDetailed Source1Gain1 { get; private set; }
            public MemoryAreaDetailed Source1Gain2 { get; private set; }
            public MemoryAreaDetailed Source1Gain3 { get; private set; }
            public MemoryAreaDetailed Source1Gain4 { get; private set; }
            public MemoryAreaDetailed Source2Gain1 { get; private set; }
            public MemoryAreaDetailed Source2Gain2 { get; private set; }
            public MemoryAreaDetailed Source2Gain3 { get; private set; }
            public MemoryAreaDetailed Source2Gain4 { get; private set; }
            public MemoryAreaDetailed Source3Gain1 { get; private set; }
            public MemoryAreaDetailed Source3Gain2 { get; private set; }
            public MemoryAreaDetailed Source3Gain3 { get; private set; }
            public MemoryAreaDetailed Source3Gain4 { get; private set; }
            public MemoryAreaDetailed Source4Gain1 { get; private set; }
            public MemoryAreaDetailed Source4Gain2 { get; private set; }
            public MemoryAreaDetailed Source4Gain3 { get; private set; }
            public MemoryAreaDetailed Source4Gain4 { get; private set; }
            /// <summary>
            /// Node mutes follow the same grid mapping as the node gains but use width 1 and
            /// UIntType; for example, Source2Mute4 uses matrixnode.1.3.mute.
            /// </summary>
            public MemoryAreaDetailed Source1Mute1 { get; private set; }
            public MemoryAreaDetailed Source1Mute2 { get; private set; }
            public MemoryAreaDetailed Source1Mute3 { get; private set; }
            public MemoryAreaDetailed Source1Mute4 { get; private set; }
            public MemoryAreaDetailed Source2Mute1 { get; private set; }
            public MemoryAreaDetailed Source2Mute2 { get; private set; }
            public MemoryAreaDetailed Source2Mute3 { get; private set; }
            public MemoryAreaDetailed Source2Mute4 { get; private set; }
            public MemoryAreaDetailed Source3Mute1 { get; private set; }
            public MemoryAreaDetailed Source3Mute2 { get; private set; }
            public MemoryAreaDetailed Source3Mute3 { get; private set; }
            public MemoryAreaDetailed Source3Mute4 { get; private set; }
            public MemoryAreaDetailed Source4Mute1 { get; private set; }
            public MemoryAreaDetailed Source4Mute2 { get; private set; }
            public MemoryAreaDetailed Source4Mute3 { get; private set; }
            public MemoryAreaDetailed Source4Mute4 { get; private set; }
            #endregion
             
            /// <summary>
            /// Area constructor
            /// </summary>
            /// <param name="parent">Parent Node</param>
            /// <param name="startAddress">Start address of the area</param>
            /// <param name="endAddress">End address of the area</param>
            /// <param name="index">Index on field</param>
            /// <param name="blockIndex">Index on block</param>
            /// <param name="minFwVersion">Min FW version supporting this area</param>
            public MatrixArea(MemoryAreaDetailed parent, uint startAddress, uint endAddress, int index = 0, int? blockIndex = null, string minFwVersion = null) : base(parent, startAddress, endAddress, index, blockIndex: blockIndex, minFwVersion: minFwVersion)
            {
                // The body runs after the base constructor has received parent, bounds, index,
                // blockIndex and minFwVersion. The AddField calls that follow are made in a fixed
                // sequence that keeps the property groups in their declared order, so inserting or
                // reordering a call changes the order in which entries are registered.
                Type = AddField(4, Types.UIntType, "flexa.inputmatrix.advancedmodeenable");
                // Mutes are registered with width 1 and UIntType, while the gains below use width
                // 4 and FloatingType, and each new source needs the same pairing.
                Source1PreMute = AddField(1, Types.UIntType, "flexa.inputmatrix.input.0.mute");
                Source2PreMute = AddField(1, Types.UIntType, "flexa.inputmatrix.input.1.mute");
                Source3PreMute = AddField(1, Types.UIntType, "flexa.inputmatrix.input.2.mute");
                Source4PreMute = AddField(1, Types.UIntType, "flexa.inputmatrix.input.3.mute");
                Source1PreGain = AddField(4, Types.FloatingType, "flexa.inputmatrix.input.0.gain");
                Source2PreGain = AddField(4, Types.FloatingType, "flexa.inputmatrix.input.1.gain");
                Source3PreGain = AddField(4, Types.FloatingType, "flexa.inputmatrix.input.2.gain");
                Source4PreGain = AddField(4, Types.FloatingType, "flexa.inputmatrix.input.3.gain");
                // Sixteen node gains are registered source by source, with all four columns for
                // Source1 before any for Source2, so the key indices run 0.0, 0.1, 0.2, 0.3, 1.0
                // and so on.
                Source1Gain1 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.0.0.gain");
                Source1Gain2 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.0.1.gain");
                Source1Gain3 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.0.2.gain");
                Source1Gain4 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.0.3.gain");
                Source2Gain1 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.1.0.gain");
                Source2Gain2 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.1.1.gain");
                Source2Gain3 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.1.2.gain");
                Source2Gain4 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.1.3.gain");
                Source3Gain1 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.2.0.gain");
                Source3Gain2 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.2.1.gain");
                Source3Gain3 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.2.2.gain");
                Source3Gain4 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.2.3.gain");
                Source4Gain1 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.3.0.gain");
                Source4Gain2 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.3.1.gain");
                Source4Gain3 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.3.2.gain");
                Source4Gain4 = AddField(4, Types.FloatingType, "flexa.inputmatrix.matrixnode.3.3.gain");
                // The sixteen node mutes are registered after all node gains rather than
                // interleaved with them, in the same source-major order from 0.0 through 3.3.
                Source1Mute1 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.0.0.mute");
                Source1Mute2 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.0.1.mute");
                Source1Mute3 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.0.2.mute");
                Source1Mute4 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.0.3.mute");
                Source2Mute1 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.1.0.mute");
                Source2Mute2 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.1.1.mute");
                Source2Mute3 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.1.2.mute");
                Source2Mute4 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.1.3.mute");
                Source3Mute1 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.2.0.mute");
                Source3Mute2 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.2.1.mute");
                Source3Mute3 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.2.2.mute");
                Source3Mute4 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.2.3.mute");
                Source4Mute1 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.3.0.mute");
                Source4Mute2 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.3.1.mute");
                Source4Mute3 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.3.2.mute");
                Source4Mute4 = AddField(1, Types.UIntType, "flexa.inputmatrix.matrixnode.3.3.mute");
            }
        }

        #endregion
    }
}
