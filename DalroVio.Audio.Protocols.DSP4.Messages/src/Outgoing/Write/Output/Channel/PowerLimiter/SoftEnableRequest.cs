using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter
{
    /// <summary>
    /// <para>DSP Output Power Limiter Soft Enable Message.</para>
    /// </summary>
    public class SoftEnableRequest : BaseOutgoingMessage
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
        /// <para>Gets if the soft limiter is enabled.</para>
        /// </summary>
        public Boolean IsEnabled { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The channel number.</param>
        /// <param name="isenabled">Soft limiter enable.</param>
        public SoftEnableRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Boolean isenabled)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300 + 0x20),
                       BitConverter.GetBytes(isenabled)
                       )
                   }) {
            // The soft limiter flag is a single byte, 1 or 0, from the bool overload, written at
            // block +0x20 (base + 0x320).
            this.Preset = preset;
            this.Channel = channel;
            this.IsEnabled = isenabled;
        }

        #endregion
    }
}
