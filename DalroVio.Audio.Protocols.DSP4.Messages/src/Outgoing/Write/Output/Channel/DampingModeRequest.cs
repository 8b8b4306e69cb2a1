using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel
{
    /// <summary>
    /// <para>DSP Output Damping Mode Request Message.</para>
    /// </summary>
    public class DampingModeRequest : BaseOutgoingMessage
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
        /// Gets the damping mode value.
        /// </summary>
        public Boolean Value { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="value">The damping mode value.</param>
        public DampingModeRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Boolean value)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x410),
                       BitConverter.GetBytes((UInt32)(value? 1: 0)))
                   }) {
            // The mode word at offset 0x410 is a 32-bit 0 or 1 and fills 0x410 to 0x413. The
            // UInt32 cast keeps it exactly four bytes wide so it does not run into the damping
            // factor at 0x414.
            this.Preset = preset;
            this.Channel = channel;
            this.Value = value;
        }

        #endregion

    }
}
