using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.ParametricFilter
{
    /// <summary>
    /// <para>DSP Output Parametric Filter Request Message.</para>
    /// </summary>
    public class TypeRequest : BaseOutgoingMessage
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
        /// Gets the index.
        /// </summary>
        public byte Index { get; private set; }

        /// <summary>
        /// Gets the filter type.
        /// </summary>
        public ParametricFilterType Type { get; private set; }
        #endregion
        #region Constructors

        /// <summary>
        /// <para>Initializes an instance of the message.</para>
        /// </summary>
        /// <param name="tag32">The message identifier.</param>
        /// <param name="preset">The preset.</param>
        /// <param name="channel">The DSP channel.</param>
        /// <param name="index">The index.</param>
        /// <param name="type">The type.</param>
        public TypeRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, byte index, ParametricFilterType type)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(preset, channel) + MemoryMap.DSP4MemoryMap.OutputEqSize * index + 0x02),
                       ComputeValue(type))
                   }) {
            this.Preset = preset;
            this.Channel = channel;
            this.Index = index;
            this.Type = type;
        }

        /// <summary>
        /// The filter type is written as the enum's numeric value in two bytes at band offset
        /// +0x02. Enum values outside the Int16 range do not fit in this field.
        /// </summary>
        private static byte[] ComputeValue(ParametricFilterType type)
        {
            return BitConverter.GetBytes((Int16)type);
        }

        #endregion
    }
}
