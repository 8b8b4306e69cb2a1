using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel {
    /// <summary>
    /// <para>DSP Output Custom Filter Request Message.</para>
    /// </summary>
    public class CustomFilterRequest : BaseOutgoingMessage {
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
        /// <param name="isEnabled">A boolean value indicating if the filter is enabled.</param>
        /// <param name="taps">The filter taps.</param>
        public CustomFilterRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Boolean isEnabled, double[] taps)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(new MemoryMap.OutputFirStruct((UInt32)channel, preset).AbsoluteAddress, 
                       ComputeValue(isEnabled, taps))
                   }) {
            // Only preset and channel are recorded here; the payload exists only inside the write
            // collection.
            this.Preset = preset;
            this.Channel = channel;
        }

        /// <summary>
        /// Builds the payload as two 32-bit integers, the enable flag first and then the number of
        /// taps. BitConverter uses the machine's byte order, which is little-endian on the usual
        /// .NET platforms. For example, an enabled filter with 64 taps gives 01 00 00 00 40 00 00
        /// 00. A null taps array throws before the message is built.
        /// </summary>
        private static byte[] ComputeValue(bool isEnabled, double[] taps)
        {
            var bytes = new List<byte>();
            // The int overload is used on purpose so the flag takes four bytes, not one. Switching
            // to the bool overload would shift the tap count that follows it.
            bytes.AddRange(BitConverter.GetBytes(isEnabled ? 1 : 0));
            // The count comes from the array length, so an empty array writes 0.
            bytes.AddRange(BitConverter.GetBytes(taps.Length));
            return bytes.ToArray();
        }
        #endregion

    }
}
