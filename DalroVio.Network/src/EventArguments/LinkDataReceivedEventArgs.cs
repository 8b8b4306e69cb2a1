using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// Bytes arrived on a link: Count bytes of Data from Offset.
    /// </summary>
    public class LinkDataReceivedEventArgs : EventArgs
    {
        public Link Link { get; }

        public byte[] Data { get; }

        public int Offset { get; }

        public int Count { get; }

        public LinkDataReceivedEventArgs(Link link, byte[] data, int offset, int count)
        {
            Link = link;
            Data = data;
            Offset = offset;
            Count = count;
        }
    }
}
