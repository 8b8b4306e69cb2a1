using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.CrossoverFilter
{
    /// <summary>
    /// <para>DSP Output Crossover Filter Request Message.</para>
    /// </summary>
    public class AlignmentRequest : BaseOutgoingMessage
    {
        #region Fields

        private const UInt16 insertSize = 0;

        #endregion

        #region Properties

        /// <summary>
        /// <para>Gets the preset.</para>
        /// </summary>
        public PresetNumberEnum Preset { get; private set; }

        /// <summary>
        /// <para>Gets the channel.</para>
        /// </summary>
        public DSPChannelIdentifier Channel { get; private set; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        public byte Index { get; private set; }

        /// <summary>
        /// Gets the alignment.
        /// </summary>
        public CrossoverFilterAlignment Alignment { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="index">The index.</param>
        /// <param name="alignment">The alignment.</param>
        public AlignmentRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, byte index, CrossoverFilterAlignment alignment)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + XOver1Or2Offset(index) + 0x02),
                       ComputeValue(alignment, index))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.Index = index;
            this.Alignment = alignment;
        }

        /// <summary>
        /// Only the low byte of the alignment value is written, one byte at offset +0x02 inside the
        /// crossover block that XOver1Or2Offset chooses for the index. Alignment values above 255
        /// wrap when cast to Byte.
        /// </summary>
        private static byte[] ComputeValue(CrossoverFilterAlignment alignment, byte index)
        {
            return new Byte[1] { (Byte)alignment };
        }


        #endregion
    }
}
