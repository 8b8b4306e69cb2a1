namespace DalroVio.Network
{
    public class ConversionContext
    {
        public RemoteEntity RemoteEntity { get; private set; }

        /// <summary>
        /// The counter starts at a random value, so ids from separate contexts are unlikely to
        /// overlap.
        /// </summary>
        private volatile int m_seed;
        public ConversionContext(RemoteEntity entity)
        {
            if (entity == null)
            {
                throw new System.ArgumentNullException(nameof(entity));
            }

            RemoteEntity = entity;

            m_seed = System.Random.Shared.Next();
        }

        public int GetUniqueMessageId()
        {
            // The increment is atomic, so concurrent callers get distinct ids. Past
            // Int32.MaxValue it wraps to negative values.
            return System.Threading.Interlocked.Increment(ref m_seed); // Ignore overflow
        }

        /// <summary>
        /// The last message received for the entity that answered no pending request, taken from the
        /// context; null when none is waiting. Handlers read here the answer to a read they yielded.
        /// </summary>
        public Messages.IncomingMessage WaitNextUnsubscribed()
        {
            return System.Threading.Interlocked.Exchange(ref m_unsubscribed, null);
        }

        internal void _OnUnsubscribedMessage(Messages.IncomingMessage message)
        {
            m_unsubscribed = message;
        }

        private Messages.IncomingMessage m_unsubscribed;

        public static int GetUniqueMessageId(ConversionContext context)

        {
            // A null context yields 0.
            return context?.GetUniqueMessageId() ?? 0;
        }
    }
}
