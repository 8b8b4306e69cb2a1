using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter
{
    /// <summary>
    /// <para>DSP Output Power Limiter Threshold Message.</para>
    /// </summary>
    public class ThresholdRequest : BaseOutgoingMessage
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
        /// <para>Gets the threshold.</para>
        /// </summary>
        public Double Threshold { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The channel number.</param>
        /// <param name="threshold">The threshold.</param>
        public ThresholdRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Double threshold)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300 + 0x14),
                       BitConverter.GetBytes((Single)threshold))
                   }) {
            // The threshold is a 4-byte single at block +0x14 (base + 0x314), narrowed from
            // double.
            this.Preset = preset;
            this.Channel = channel;
            this.Threshold = threshold;
        }

        #endregion

    }
}
