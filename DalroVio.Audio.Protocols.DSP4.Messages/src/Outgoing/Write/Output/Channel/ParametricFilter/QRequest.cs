using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter
{
    /// <summary>
    /// <para>DSP Output Parametric Filter Request Message.</para>
    /// </summary>
    public class QRequest : BaseOutgoingMessage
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
        /// Gets the q.
        /// </summary>
        public Double Q { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="index">The index.</param>
        /// <param name="q">The q.</param>
        public QRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, byte index, Double q)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + MemoryMap.DSP4MemoryMap.OutputEqSize * index + 0x0C),
                       ComputeValue(q))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.Index = index;
            this.Q = q;
        }

        /// <summary>
        /// Q is a 4-byte single at band offset +0x0C, between the frequency at +0x08 and the slope
        /// at +0x10.
        /// </summary>
        private static byte[] ComputeValue(double q)
        {
            return BitConverter.GetBytes((Single)q);

        }

        #endregion
    }
}
