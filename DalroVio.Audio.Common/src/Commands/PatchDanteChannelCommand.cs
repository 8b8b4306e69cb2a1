/*
 * Describes one patch: the channel named by ChannelToPatch paired with a PatchingData built from
 * txChannelLabel and txDeviceName. The three-string constructor only wraps the last two strings
 * and forwards to the PatchingData constructor.
 */
using DalroVio.Entities;
using DalroVio.Wrapper.Audinate.Models;
using System;

namespace DalroVio.Audio.Common.Commands
{
    public class PatchDanteChannelCommand : Command
    {
        /// <summary>
        /// The target channel name is appended, so patches aimed at different channels get
        /// different ids. Two commands for the same channel share an id whatever their
        /// PatchingData.
        /// </summary>
        public override String CommandId { get { return (base.CommandId + this.ChannelToPatch); } }
        public String ChannelToPatch { get; }
        public PatchingData PatchData { get; }

        public PatchDanteChannelCommand(String channelToPatch, String txChannelLabel, String txDeviceName)
                : this(channelToPatch, new PatchingData(txChannelLabel, txDeviceName))
        {
        }

        public PatchDanteChannelCommand(String channelToPatch, PatchingData patchData)
        {
            this.ChannelToPatch = channelToPatch;
            this.PatchData = patchData;
        }
    }
}
