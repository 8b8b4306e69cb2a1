using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter {
    /// <summary>
    /// <para>DSP Output Parametric Filter Enable Request Message.</para>
    /// </summary>
    public class EnableRequest : BaseOutgoingMessage {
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
        /// Gets the index.
        /// </summary>
        public byte Index { get; private set; }

        /// <summary>
        /// Gets if the filter is enabled.
        /// </summary>
        public Boolean IsEnabled { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="index">The index.</param>
        /// <param name="isenabled">A boolean value indicating if the filter is enabled.</param>
        public EnableRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, byte index, Boolean isenabled)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + MemoryMap.DSP4MemoryMap.OutputEqSize * index),
                       ComputeValue(isenabled))
                   }) {
            // Each equalizer band occupies OutputEqSize bytes, with band 0 at the channel base, so
            // the band address is base + OutputEqSize * index. The enable flag is the band's first
            // field, offset 0, written as one byte.
            this.Preset = preset;
            this.Channel = channel;
            this.Index = index;
            this.IsEnabled = isenabled;
        }

        private static byte[] ComputeValue(bool enabled)
        {
            return BitConverter.GetBytes(enabled);
        }

        #endregion
    }
}
