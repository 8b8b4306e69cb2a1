using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;
using MemoryMap = DalroVio.Audio.Common.DSP4.MemoryMap;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Write.Output.Channel.PowerLimiter
{
    /// <summary>
    /// <para>DSP Output Cross Limiter Enable Message.</para>
    /// </summary>
    public class CrossLimEnableRequest : BaseOutgoingMessage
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
        /// <para>Gets if the cross limiter is enabled.</para>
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
        /// <param name="isenabled">Crossout enable.</param>
        public CrossLimEnableRequest(Int32 tag32, PresetNumberEnum preset, DSPChannelIdentifier channel, Boolean isenabled)
            : base(tag32,
                   new[] { new RCPWriteParametersCollection(new MemoryMap.CrossLimiterEnable((UInt32)channel, preset).AbsoluteAddress,
                       BitConverter.GetBytes(isenabled)
                       )
                   }) {
            // The bool overload writes exactly one byte, 1 or 0. The target address comes from the
            // memory map, not from a base-plus-offset sum like the other limiter fields.
            this.Preset = preset;
            this.Channel = channel;
            this.IsEnabled = isenabled;
        }

        #endregion
    }
}
