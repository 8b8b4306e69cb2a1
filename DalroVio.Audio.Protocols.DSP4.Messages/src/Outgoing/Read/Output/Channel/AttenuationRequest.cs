using System;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Extensions;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read.Output.Channel
{
    /// <summary>
    /// Reads a channel's attenuation for one preset as a single 4-byte value, located 0x400 past
    /// the channel base.
    /// </summary>
    public class AttenuationRequest : BaseOutgoingMessage
    {
        private const ushort insertSize = 0;

        #region "Constructors"
        /// <summary>
        /// Request value of the channel attenuation.
        /// </summary>
        /// <param name="tag32">Tag for the packet</param>
        /// <param name="presetnumber">Enum for DSP4 preset [A, B, C, D] </param>
        /// <param name="dspchannelidentifier">Enum for DSP4 DSPChannel LF, HF, AMP1, AMP2</param>
        public AttenuationRequest(int tag32, PresetNumberEnum presetnumber, DSPChannelIdentifier dspchannelidentifier)
            : base(tag32, new RCPReadParametersCollection(AddressUtil.CalcAddress(GetChannelBaseAddress(presetnumber, dspchannelidentifier) + 0x400), sizeof(Int32)))
        {
            this.PresetNumber = presetnumber;
            this.DSPChannelIdentifier = dspchannelidentifier;
        }
        #endregion

        #region "Public Properties"
        public PresetNumberEnum PresetNumber { get; private set; }
        public DSPChannelIdentifier DSPChannelIdentifier { get; private set; }

        #endregion
    }
}
