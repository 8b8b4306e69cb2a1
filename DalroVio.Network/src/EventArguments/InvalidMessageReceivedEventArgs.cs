using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A message was translated but did not decode: Count bytes of Data from Offset.
    /// </summary>
    public class InvalidMessageReceivedEventArgs : EventArgs
    {
        public Link Link { get; }

        public IncomingMessage Message { get; }

        public byte[] Data { get; }

        public int Offset { get; }

        public int Count { get; }

        public InvalidMessageReceivedEventArgs(Link link, IncomingMessage message, byte[] data, int offset, int count)
        {
            Link = link;
            Message = message;
            Data = data;
            Offset = offset;
            Count = count;
        }
    }
}
