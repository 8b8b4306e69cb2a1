using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Enum;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter
{
    /// <summary>
    /// <para>DSP Output Power Limiter Mode Request Message.</para>
    /// </summary>
    public class ModeRequest : BaseOutgoingMessage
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
        /// <para>Gets the mode.</para>
        /// </summary>
        public Dsp4PowerLimiterMode Mode { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The channel number.</param>
        /// <param name="mode">Set the Mode.</param>
        public ModeRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Dsp4PowerLimiterMode mode)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x300 + 0x10),
                       ComputeValue(mode))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.Mode = mode;
        }

        /// <summary>
        /// Maps each mode to the 16-bit code stored at block +0x10: Anticipated 1, Clip 2, Limited
        /// 3, NoClip 4. The cast to Int16 keeps the field two bytes, so it does not spill into the
        /// enable word at +0x12.
        /// </summary>
        private static byte[] ComputeValue(Dsp4PowerLimiterMode mode)
        {
            switch (mode)
            {
                case Dsp4PowerLimiterMode.Anticipated :
                    return BitConverter.GetBytes((Int16)1);
                case Dsp4PowerLimiterMode.Clip :
                    return BitConverter.GetBytes((Int16)2);
                case Dsp4PowerLimiterMode.Limited :
                    return BitConverter.GetBytes((Int16)3);
                case Dsp4PowerLimiterMode.NoClip :
                    return BitConverter.GetBytes((Int16)4);
                // Any other mode value, including ones not listed here, is written as 0.
                default :
                    return BitConverter.GetBytes((Int16)0);
            }
        }

        #endregion
    }
}
