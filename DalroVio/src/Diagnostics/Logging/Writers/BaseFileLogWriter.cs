using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace DalroVio.Diagnostics.Logging.Writers
{
    /// <summary>
    /// A basic implementation of a log writer that uses files.\nRequires filepath so that it knows where to write.
    /// </summary>
    public abstract class BaseFileLogWriter : BaseLogWriter
    {
        private readonly string m_path;
        private readonly LinkedList<LogMessage> m_waitingQueue;
        private readonly int m_minSizeThreshold;
        private readonly TimeSpan m_maxTimeThreshold;
        private long m_currentSize;
        private DateTime m_lastWrite;
        private bool m_isWaitingForWrite;

        protected override bool OnWrite(LogMessage message)
        {
            lock (m_waitingQueue)
            {
                m_waitingQueue.AddLast(message);
                m_currentSize += GetByteSize(message);
            }

            lock (this)
            {
                // A flush starts when queued bytes exceed the minimum threshold or the last write
                // is older than the time threshold; the flag keeps at most one worker thread at a
                // time.
                if (m_isWaitingForWrite == false && (m_currentSize > m_minSizeThreshold || m_lastWrite + m_maxTimeThreshold < DateTime.Now))
                {
                    m_isWaitingForWrite = true;
                    // Writing runs on a separate below-normal thread so the caller only pays for
                    // queueing, not for file I/O.
                    new Thread(DoWork) { Priority = ThreadPriority.BelowNormal }.Start();
                }
            }

            return true;
        }

        private void DoWork()
        {
            // Loops until a drain finds the queue empty, so messages added during a write are
            // flushed by the same thread.
            while (true)
            {
                var messages = new List<LogMessage>(m_waitingQueue.Count);
                lock (m_waitingQueue)
                {
                    // Messages are taken from the tail and then reversed below, so the batch keeps
                    // arrival order.
                    while (m_waitingQueue.Last != null)
                    {
                        messages.Add(m_waitingQueue.Last.Value);
                        m_waitingQueue.RemoveLast();
                    }

                    messages.Reverse();
                    // The size counter resets under the queue lock, so bytes queued after this
                    // point count toward the next flush.
                    m_currentSize = 0;
                }

                try
                {
                    OnDoWrite(messages);
                }
                catch (Exception)
                {
                    // A failed batch is dropped so the worker keeps running and later flushes can still start.
                }
                m_lastWrite = DateTime.Now;

                lock (m_waitingQueue)
                {
                    // The flag is cleared only when nothing is waiting, after the batch was
                    // written.
                    if (m_waitingQueue.Last == null)
                    {
                        m_isWaitingForWrite = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the queued messages on the calling thread, so they reach the file before the
        /// process exits. A worker thread already running writes them itself before it stops.
        /// </summary>
        public override void Flush()
        {
            bool write;
            lock (this)
            {
                write = m_isWaitingForWrite == false && m_waitingQueue.Count > 0;
                m_isWaitingForWrite |= write;
            }

            if (write)
                DoWork();
            base.Flush();
        }

        protected abstract void OnDoWrite(IEnumerable<LogMessage> messages);

        /// <summary>
        /// Get the path that the logs are being outputted to
        /// </summary>
        public string Path => m_path;

        /// <summary>
        /// Create a new BaseFileLogWriter from a filepath
        /// </summary>
        public BaseFileLogWriter(string path, LogMessageFilter filter, int minSizeThreshold, TimeSpan maxTimeThreshold) : base(filter)
        {
            m_path = path;
            m_waitingQueue = new LinkedList<LogMessage>();
            m_minSizeThreshold = minSizeThreshold;
            m_maxTimeThreshold = maxTimeThreshold;
        }

        /// <summary>
        /// Must return the number of bytes the message adds, since it drives the size threshold.
        /// </summary>
        protected abstract int GetByteSize(LogMessage message);
    }
}
