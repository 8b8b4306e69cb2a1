using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter
{
    /// <summary>
    /// <para>DSP Output Power Limiter Enable Message.</para>
    /// </summary>
    public class EnableRequest : BaseOutgoingMessage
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
        /// <para>Gets if the processing is enabled.</para>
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
        /// <param name="isenabled">Activate the processing.</param>
        public EnableRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Boolean isenabled)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300 + 0x12),
                       ComputeValue(isenabled))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.IsEnabled = isenabled;
        }

        /// <summary>
        /// The enable flag is a 16-bit word at block +0x12. It lies between the 2-byte mode at
        /// +0x10 and the float threshold at +0x14, so it must stay two bytes wide to avoid
        /// overlapping either field.
        /// </summary>
        private static byte[] ComputeValue(bool isenabled)
        {
            return BitConverter.GetBytes((UInt16)(isenabled ? 1 : 0));
        }

        #endregion
    }
}
