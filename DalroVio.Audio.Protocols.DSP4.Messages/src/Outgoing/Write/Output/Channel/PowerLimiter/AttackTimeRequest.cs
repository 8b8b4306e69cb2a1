using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter
{
    /// <summary>
    /// <para>DSP Output Power Limiter AttackTime Request Message.</para>
    /// </summary>
    public class AttackTimeRequest : BaseOutgoingMessage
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
        /// <para>Gets the attack time.</para>
        /// </summary>
        public Double AttackTime { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The channel number.</param>
        /// <param name="attacktime">The attack time.</param>
        public AttackTimeRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Double attacktime)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300 + 0x18),
                       BitConverter.GetBytes((Single) attacktime))
                   }) {
            // The power limiter block starts at channel base + 0x300. Attack time sits at +0x18 as
            // a 4-byte single, between the threshold at +0x14 and the decay time at +0x1C. The
            // double is narrowed to float.
            this.Preset = preset;
            this.Channel = channel;
            this.AttackTime = attacktime;
        }

        #endregion
    }
}
