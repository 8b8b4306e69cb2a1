using System;

namespace DalroVio.Network.Messages
{
    /// <summary>
    /// DestinationId is fixed at construction; Encode produces the bytes to send.
    /// </summary>
    public abstract class OutgoingMessage : BaseMessage
    {
        public string DestinationId { get; private set; }

        protected OutgoingMessage (string destinationId, int priority)
            : base (priority)
        {
            DestinationId = destinationId;
        }

        public abstract byte[] Encode();
    }

    /// <summary>
    /// ReferenceId lets a ResponseMessage with the same ReferenceId be matched to this request;
    /// MaxRetries stays settable after construction.
    /// </summary>
    public abstract class RequestMessage : OutgoingMessage
    {
        public int MaxRetries { get; set; }

        public abstract string ReferenceId { get; }
        public abstract TimeSpan Timeout { get; }

        protected RequestMessage (string destinationId, int priority, int maxRetries)
            : base (destinationId, priority)
        {
            MaxRetries = maxRetries;
        }
   }

    /// <summary>
    /// Built from a slice of a received buffer: count bytes starting at offset.
    /// </summary>
    public abstract class ResponseMessage : IncomingMessage
    {
        public abstract string ReferenceId { get; }

        protected ResponseMessage (int priority, byte[] buffer, int offset, int count)
            : base (priority, buffer, offset, count)
        { }
    }
}
