using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel
{
    /// <summary>
    /// <para>DSP Output Damping Factor Request Message.</para>
    /// </summary>
    public class DampingFactorRequest : BaseOutgoingMessage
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
        public double Value { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="value">The damping factor </param>
        public DampingFactorRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Double value)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + 0x414),
                       BitConverter.GetBytes((Single)value))
                   }) {
            // The factor sits at offset 0x414 from the channel base, four bytes after the damping
            // mode word at 0x410. It is written as a 4-byte single, so precision beyond float is
            // lost. For example, 100.0 is stored as 00 00 C8 42.
            this.Preset = preset;
            this.Channel = channel;
            this.Value = value;
        }

        #endregion

    }
}
