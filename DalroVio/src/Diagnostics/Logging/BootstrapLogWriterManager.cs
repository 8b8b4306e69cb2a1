using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Diagnostics.Logging
{
    /// <summary>
    /// Holds the messages logged before the application registers its writers.
    /// </summary>
    /// <remarks>
    ///   The messages are buffered in memory until <see cref="DrainInto(ILogWriterManager)"/> hands them to the real manager. The buffer holds at most
    /// <see cref="LogManager.BootstrapCapacity"/> messages; once it is full, or when the process exits before the log was configured, the buffered messages and all later ones
    /// are written to the standard error and the debugger output instead. When the real manager takes over, a warning tells it how many messages went there.
    /// </remarks>
    internal sealed class BootstrapLogWriterManager : ILogWriterManager
    {
        /// <summary>
        /// Write checks this filter before taking the lock, so a rejected message is neither
        /// buffered nor counted.
        /// </summary>
        public LogMessageFilter GlobalFilter { get; set; } = LogMessageFilter.Traces;

        /// <summary>
        /// Gets nothing.
        /// </summary>
        /// <remarks>
        ///   This instance has no writers of its own; the messages wait to be replayed onto the real manager.
        /// </remarks>
        public IEnumerable<ILogWriter> Writers { get; } = Array.Empty<ILogWriter>();

        private readonly List<LogMessage> m_buffer = new List<LogMessage>();

        private readonly object m_syncObject = new object();
        /// <summary>
        /// Counts the messages that went to the temporary output instead of to a manager; DrainInto
        /// reports it to the target.
        /// </summary>
        private int m_notLoggedCount;

        /// <summary>
        /// Once set it is never cleared; from then on messages are written through instead of
        /// buffered.
        /// </summary>
        private bool m_isAbandoned;

        private ILogWriterManager m_target;

        public BootstrapLogWriterManager()
        {
            // Puts the buffered messages out if the process exits before the log was configured.
            AppDomain.CurrentDomain.ProcessExit += new EventHandler(OnProcessExit);
        }

        /// <summary>
        /// Gives up and announces it, if the log was not configured before the process exits.
        /// </summary>
        private void OnProcessExit(object sender, EventArgs e)
        {
            lock(m_syncObject)
            {
                // Nothing to do if the log was configured, or there is nothing buffered and nothing was given up on.
                if(m_target != null || (m_buffer.Count == 0 && !m_isAbandoned))
                    return;

                // After giving up, the announcement and the buffered messages are already out, so
                // they are not repeated on exit.
                if(!m_isAbandoned)
                    giveUp("and the process is exiting", "there is nothing left to come.");
            }
        }

        private void giveUp(string reason, string next)
        {
            m_isAbandoned = true;
            // Read before the buffer is cleared below; the count added to m_notLoggedCount depends
            // on it.
            int n = m_buffer.Count;                                                               // How many messages are about to come out on the temporary output.
            writeFallback($"The log was never configured {reason}. The {n} message(s) logged so far follow; {next}");
            foreach(var message in m_buffer)
                writeFallback(message.ToString());
            // After giving up, the buffer is never refilled, because Write takes the abandoned
            // path, so its memory is released.
            m_buffer.Clear(); m_buffer.TrimExcess();
            m_notLoggedCount += n;
            report($"The log was never configured {reason}. The {m_notLoggedCount} message(s) logged in the " +
                   "meantime are on the standard error and on the debugger output instead of in a log file.");
        }

        /// <summary>
        ///   Puts a line out on the temporary output - the standard error and the debugger output.
        /// </summary>
        private static void writeFallback(string text)
        {
            System.Diagnostics.Debugger.Log(0, null, text + System.Environment.NewLine);
            Console.Error.WriteLine(text);
        }

        private static void report(string message)
        {
            writeFallback(message);

            // Stops in an attached debugger so that the unconfigured log is noticed during
            // development.
            if(System.Diagnostics.Debugger.IsAttached)
                System.Diagnostics.Debugger.Break();
        }

        /// <summary>
        /// Replays the messages buffered so far onto the manager given, which is the one to be used from this point on, then stops buffering. If there are buffered messages but
        /// no writer is registered on that manager, it gives up instead of replaying onto nothing.
        /// </summary>
        internal void DrainInto(ILogWriterManager target)
        {
            lock(m_syncObject)
            {
                // Set first and under the lock, so a concurrent Write waits and then goes straight
                // to the target. Buffered messages therefore reach it before any newer one. This
                // holds even on the give-up path below.
                m_target = target;

                // Nothing is left to announce on exit once a manager has taken over.
                AppDomain.CurrentDomain.ProcessExit -= new EventHandler(OnProcessExit);

                // With no writers, replaying would lose the messages. They go to the temporary
                // output instead, and the warning below is skipped because the report already said
                // it.
                if(m_buffer.Count > 0 && !target.Writers.Any())
                {
                    giveUp("with no log writer registered on the " + target.GetType().Name + " it was configured with - register the writers on it before configuring it",
                           "the ones logged later go to the manager just configured.");
                    return;
                }

                // Replayed in the order they were logged.
                foreach(var message in m_buffer)
                    target.Write(message);

                m_buffer.Clear();
                m_buffer.TrimExcess();

                // Tells the new manager how many messages went to the temporary output.
                if(m_notLoggedCount > 0)
                    target.Write(new LogMessage(DateTime.Now, LogMessageType.Warning,
                        $"{m_notLoggedCount} message(s) logged before the log was configured did not fit {nameof(LogManager)}.{nameof(LogManager.BootstrapCapacity)} ({LogManager.BootstrapCapacity}) " +
                        "and are on the standard error and on the debugger output instead of here."));
            }
        }

        public bool Add(ILogWriter writer) { return false; }                                      // This instance is only ever a stand-in for the real one - there is never anyone to register a writer onto.
        public bool Add(object groupKey, ILogWriter writer) { return false; }

        /// <summary>
        /// Before DrainInto there is nothing to flush; buffered messages stay buffered.
        /// </summary>
        public void Flush() { lock(m_syncObject) m_target?.Flush(); }

        public bool Remove(ILogWriter writer) { return false; }

        public int RemoveAll(Predicate<ILogWriter> match = null) { return 0; }

        public void Write(LogMessageType type, string text)
        {
            Write(new LogMessage(DateTime.Now, type, text));
        }

        /// <summary>
        /// The group key is dropped; buffered messages carry none.
        /// </summary>
        public void Write(object groupKey, LogMessageType type, string text)
        {
            Write(new LogMessage(DateTime.Now, type, text));
        }

        public void Write(LogMessage message)
        {
            if(!GlobalFilter.Allows(message.Type))
                return;

            lock(m_syncObject)
            {
                if(m_target != null)
                {
                    m_target.Write(message);
                    return;
                }

                // Once given up on, the messages go to the temporary output as they come.
                if (m_isAbandoned)
                {
                    m_notLoggedCount++;
                    writeFallback(message.ToString());
                    return;
                }

                // With a capacity of 3, messages 1 to 3 are buffered. The 4th triggers giveUp,
                // which puts out those 3, then the 4th follows.
                if(m_buffer.Count < LogManager.BootstrapCapacity)
                {
                    m_buffer.Add(message);
                    return;
                }

                // Buffer full: put out what is buffered and write through from this message on.
                giveUp($"and it has taken all the {LogManager.BootstrapCapacity} messages {nameof(LogManager)}.{nameof(LogManager.BootstrapCapacity)} allows it to hold", "the ones logged later reach this output as they come.");
                // The overflowing message is counted too, so the count becomes capacity + 1 (4 in
                // the example above).
                m_notLoggedCount++;
                writeFallback(message.ToString());
            }
        }

        public void Write(object groupKey, LogMessage message) { Write(message); }
    }
}
