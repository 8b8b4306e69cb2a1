using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.SystemList
{
    /// <summary>
    /// One channel of a device row. The global index is the channel's own, so ChannelComparer
    /// orders the wrappers as it orders the channels.
    /// </summary>
    public class AudioChannelWrapper : ISupportGlobalIndex
    {
        public RemoteableEntityWrapper Parent { get; private set; }

        public ISupportSystemListChannel Channel { get; private set; }

        public int GlobalIndex
        {
            get
            {
                var indexed = Channel as ISupportGlobalIndex;
                return indexed != null ? indexed.GlobalIndex : 0;
            }
            set
            {
                var indexed = Channel as ISupportGlobalIndex;
                if (indexed != null)
                    indexed.GlobalIndex = value;
            }
        }

        public int GlobalIndexForUser
        {
            get
            {
                var indexed = Channel as ISupportGlobalIndex;
                return indexed != null ? indexed.GlobalIndexForUser : 0;
            }
        }

        public AudioChannelWrapper(RemoteableEntityWrapper parent, ISupportSystemListChannel channel)
        {
            Parent = parent;
            Channel = channel;
        }
    }
}
