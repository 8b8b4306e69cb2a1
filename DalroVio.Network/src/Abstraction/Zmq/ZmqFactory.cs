/*
 * Holds the single ZeroMQ context shared by the program, created lazily on the first GetContext
 * call. MaxSockets and ThreadPoolSize are staged values that must be set before that call. After
 * it, they read from the live context and their setters throw.
 */
using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    public static class ZmqFactory
    {
        #region Private Fields

        private static readonly object m_contextLocker = new();
        private static volatile ZContext? m_instance = null;
        private static int? m_maxSockets;
        private static int? m_threadPoolSize;

        #endregion Private Fields

        #region Public Properties

        public static int? MaxSockets
        {
            // Before creation this returns the staged value, possibly null. After creation it
            // returns what the context actually uses, e.g. 10000 when nothing was staged.
            get => m_instance?.MaxSockets ?? m_maxSockets;
            set
            {
                if (m_instance is not null)
                {
                    throw new InvalidOperationException("Can't change max sockets if the context is already init");
                }

                m_maxSockets = value;
            }
        }

        public static int? ThreadPoolSize
        {
            get => m_instance?.ThreadPoolSize ?? m_threadPoolSize;
            set
            {
                if (m_instance is not null)
                {
                    throw new InvalidOperationException("Can't change thread pool size if the context is already init");
                }

                m_threadPoolSize = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        public static ZContext GetContext()
        {
            // Double-checked so that concurrent first callers create only one context.
            if (m_instance is null)
            {
                lock (m_contextLocker)
                {
                    if (m_instance is null)
                    {
                        m_instance = ZContext.Create();
                        // An unset MaxSockets falls back to 10000; an unset thread pool size
                        // leaves the context's own default in place.
                        m_instance.MaxSockets = m_maxSockets ?? 10000;
                        if (m_threadPoolSize is not null)
                        {
                            m_instance.ThreadPoolSize = m_threadPoolSize.Value;
                        }
                    }
                }
            }

            return m_instance;
        }

        #endregion Public Methods
    }
}
