using DalroVio.Network.Abstraction;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A slice of received bytes that its protocol could not translate into a message.
    /// </summary>
    public class UntraslatableMessageReceivedEventArgs : EventArgs
    {
        public Link Link { get; }

        public byte[] Data { get; }

        public UntraslatableMessageReceivedEventArgs(Link link, byte[] data)
        {
            Link = link;
            Data = data;
        }
    }
}
