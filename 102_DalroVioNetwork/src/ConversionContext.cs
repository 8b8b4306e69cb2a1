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
            // The increment is not atomic, so concurrent callers can get the same id. Past
            // Int32.MaxValue it wraps to negative values.
            m_seed++; // Ignore overflow
            return m_seed;
        }

        public static int GetUniqueMessageId(ConversionContext context)
        {
            // A null context yields 0.
            return context?.GetUniqueMessageId() ?? 0;
        }
    }
}
