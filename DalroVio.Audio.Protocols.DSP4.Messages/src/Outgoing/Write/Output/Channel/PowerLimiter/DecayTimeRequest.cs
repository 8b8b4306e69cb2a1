using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter
{
    /// <summary>
    /// <para>DSP Output Power Limiter DecayTime Request Message.</para>
    /// </summary>
    public class DecayTimeRequest : BaseOutgoingMessage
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
        /// <para>Gets the decay time.</para>
        /// </summary>
        public Double DecayTime { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The channel number.</param>
        /// <param name="decaytime">The decay time.</param>
        public DecayTimeRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Double decaytime)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300 + 0x1C),
                       BitConverter.GetBytes((Single)decaytime))
                   }) {
            // Decay time sits at power limiter block +0x1C, which is base + 0x31C. It is a 4-byte
            // single, so it ends just before the soft-enable byte at +0x20.
            this.Preset = preset;
            this.Channel = channel;
            this.DecayTime = decaytime;
        }

        #endregion

    }
}
