using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PeakLimiter
{
    /// <summary>
    /// <para>DSP Output Peak Limiter AttackTime Request Message.</para>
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
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300 + 8),
                       BitConverter.GetBytes((Single) attacktime))
                   }) {
            // The peak limiter uses the start of the same +0x300 block: enable word at +0,
            // threshold +4, attack +8, decay +12, each four bytes. Attack time is a single at +8.
            this.Preset = preset;
            this.Channel = channel;
            this.AttackTime = attacktime;
        }

        #endregion
    }
}
