using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel
{
    /// <summary>
    /// <para>DSP Output Mute and Polarity Request Message.</para>
    /// </summary>
    public class MuteAndPolarityRequest : BaseOutgoingMessage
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
        /// <para>Gets if output is muted.</para>
        /// </summary>
        public Boolean Mute { get; private set; }

        /// <summary>
        /// <para>Gets the output polarity.</para>
        /// </summary>
        public Boolean Polarity { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="mute">A boolean value indicating if output is muted.</param>
        /// <param name="polarity">A boolean value indicating if output polarity is inverted.</param>
        public MuteAndPolarityRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, bool mute, bool polarity)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(new MemoryMap.ChannelOutMuteAndPolarityAddresses((UInt32)channel, preset).AbsoluteAddress, GetByteValue(mute, polarity))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.Mute = mute;
            this.Polarity = polarity;
        }

        /// <summary>
        /// Packs both flags into a single byte: bit 0 is mute and bit 1 is polarity. For example,
        /// mute with normal polarity gives 0x01, and mute with inverted polarity gives 0x03.
        /// </summary>
        private static byte[] GetByteValue(bool mute, bool polarity)
        {
            // A new byte array starts at zero, so when neither flag is set the byte written is
            // 0x00 without a separate branch.
            var r = new byte[1];

            // The combined case must be tested first; otherwise the mute-only branch would match
            // and drop the polarity bit.
            if (mute && polarity)
                r[0] = 0x03;
            else if (mute)
                r[0] = 0x01;
            else if (polarity)
                r[0] = 0x02;

            return r;
        }

        #endregion
    }
}
