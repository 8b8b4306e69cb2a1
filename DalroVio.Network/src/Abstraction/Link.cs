using DalroVio.Network.EventArguments;

namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// A way to one device (or, on a shared link, to a bus of devices) held by a link manager. The
    /// id names the link across the communication manager.
    /// </summary>
    public abstract class Link
    {
        protected Link(string id, LinkManager manager)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException(nameof(id));
            }

            UniqueId = id;
            Manager = manager ?? throw new ArgumentNullException(nameof(manager));
            SoftDisconnectionThreshold = 1;
        }

        public event LinkBusyStatusChangedEventHandler LinkBusyStatusChanged;

        public string UniqueId { get; }

        public LinkManager Manager { get; }

        public CommunicationMode Mode => Manager.LinksMode;

        /// <summary>
        /// True when every receive holds whole packets: the bytes are sliced as they come and nothing
        /// is kept for the next receive.
        /// </summary>
        public bool ReceiveSlicedPackets { get; protected set; }

        /// <summary>
        /// How many requests in a row may fail before the devices on this link count as
        /// disconnected.
        /// </summary>
        public int SoftDisconnectionThreshold { get; protected set; }

        public abstract DateTime LastReceive { get; }

        public abstract DateTime LastSend { get; }

        /// <summary>
        /// When its manager last reported bytes from this link.
        /// </summary>
        internal DateTime _LastDataReceived { get; set; } = DateTime.MinValue;

        /// <summary>
        /// When its manager last sent bytes on this link.
        /// </summary>
        internal DateTime _LastDataSent { get; set; } = DateTime.MinValue;

        protected void OnLinkBusyStateChanged(LinkBusyStatusEventArgs args)
        {
            LinkBusyStatusChanged?.Invoke(this, args);
        }

        public override string ToString()
        {
            return UniqueId;
        }
    }
}
