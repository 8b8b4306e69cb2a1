using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// Received bytes that no protocol could handle were thrown away.
    /// </summary>
    public class ReceiveBufferFlushedEventArgs : EventArgs
    {
        public Link Link { get; }

        public byte[] Data { get; }

        public ReceiveBufferFlushedEventArgs(Link link, byte[] data)
        {
            Link = link;
            Data = data;
        }
    }
}
