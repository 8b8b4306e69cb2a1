using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Enum;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PeakLimiter
{
    /// <summary>
    /// <para>DSP Output Peak Limiter EnableMessage.</para>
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
        /// <param name="mode">The peak limiter mode.</param>
        public EnableRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Boolean isenabled, Dsp4PeakLimiterMode mode)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300),
                       ComputeValue(isenabled, mode))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.IsEnabled = isenabled;
        }

        /// <summary>
        /// Packs the enable flag and the mode into one 32-bit word at block +0. Bit 0 is the enable
        /// flag, and bit 1 is set only when the mode is RMS; every other mode leaves bit 1 clear.
        /// For example, enabled with RMS gives 3, and disabled with RMS gives 2.
        /// </summary>
        private static byte[] ComputeValue(bool isenabled, Dsp4PeakLimiterMode mode)
        {
            return BitConverter.GetBytes((UInt32)((isenabled ? 0x01 : 0x00) + ((mode == Dsp4PeakLimiterMode.RMS) ? 0x02 : 0x00)));
        }

        #endregion
    }
}
