using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel {
    /// <summary>
    /// <para>DSP Output Gain Request Message.</para>
    /// </summary>
    public class GainRequest : BaseOutgoingMessage {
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
        /// <para>Gets the index.</para>
        /// </summary>
        public Byte Index { get; private set; }

        /// <summary>
        /// <para>Gets the Gain.</para>
        /// </summary>
        public Double Gain { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="index">The index.</param>
        /// <param name="gain">The gain.</param>
        public GainRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Byte index, Double gain)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection()
                   }) {
            // These properties only record the request arguments. The write collection passed to
            // the base is built without an address or data, so they play no part in the payload.
            this.Preset = preset;
            this.Channel = channel;
            this.Index = index;
            this.Gain = gain;
        }

        #endregion
    }
}
