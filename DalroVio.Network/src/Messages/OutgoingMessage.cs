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

        /// <summary>
        /// Why the message was refused before sending; null while it may be sent.
        /// </summary>
        public string RejectReason { get; private set; }

        /// <summary>
        /// Refuses the message: the connection does not send it and reports it failed.
        /// </summary>
        public void Reject(string reason)
        {
            RejectReason = reason;
        }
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
