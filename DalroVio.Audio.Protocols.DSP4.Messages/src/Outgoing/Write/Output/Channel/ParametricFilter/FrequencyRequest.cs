using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter
{
    /// <summary>
    /// <para>DSP Output Parametric Filter Request Messages.</para>
    /// </summary>
    public class FrequencyRequest : BaseOutgoingMessage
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
        /// Gets the frequency.
        /// </summary>
        public Double Frequency { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="index">The index.</param>
        /// <param name="frequency">The frequency.</param>
        public FrequencyRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, byte index, Double frequency)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + MemoryMap.DSP4MemoryMap.OutputEqSize * index + 0x08),
                       ComputeValue(frequency))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.Index = index;
            this.Frequency = frequency;
        }

        /// <summary>
        /// The frequency is stored as a fraction of 48000, not in hertz. For example, 1000 Hz
        /// becomes 1000 / 48000 ≈ 0.020833. The division happens in float after narrowing, and the
        /// result is written at band offset +0x08.
        /// </summary>
        private static byte[] ComputeValue(double frequency)
        {
            return BitConverter.GetBytes(((Single)frequency) / 48000.0f);

        }

        #endregion
    }
}
