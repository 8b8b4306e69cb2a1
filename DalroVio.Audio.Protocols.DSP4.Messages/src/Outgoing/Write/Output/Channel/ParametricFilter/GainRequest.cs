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
    public class GainRequest : BaseOutgoingMessage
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
        /// Gets the gain.
        /// </summary>
        public Double Gain { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="index">The index.</param>
        /// <param name="gain">The gain.</param>
        public GainRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, byte index, Double gain)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + MemoryMap.DSP4MemoryMap.OutputEqSize * index + 0x04),
                       ComputeValue(gain))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.Index = index;
            this.Gain = gain;
        }

        /// <summary>
        /// Band gain is a 4-byte single at offset +0x04, between the 2-byte type at +0x02 and the
        /// frequency at +0x08.
        /// </summary>
        private static byte[] ComputeValue(double gain)
        {
            return BitConverter.GetBytes((Single)gain);
        }

        #endregion
    }
}
