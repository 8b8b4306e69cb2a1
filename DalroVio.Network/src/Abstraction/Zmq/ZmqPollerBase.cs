/*
 * Drives a set of ZeroMQ sockets from one dedicated thread that exists only while entries are
 * registered. Other threads never open or close a socket themselves: Register, Unregister and
 * ReopenSocket only set the socket's pending operation under its SocketOperationLocker, then start
 * or wake the thread. Each pass snapshots the registered and leaving entries, opens those marked
 * Open, polls the idle ones and hands frames to OnFrameRead, then closes those marked Close or
 * ReOpen. Subclasses supply the entry-to-socket mapping and frame handling and may hook into each
 * stage.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using ZeroMQ;

namespace DalroVio.Network.Abstraction.ZMQ
{
    public abstract class ZmqPollerBase<TEntry> where TEntry : class
    {
        #region Private Fields

        /// <summary>
        /// Bounds each poll and the idle wait, so a pending operation is picked up within about
        /// this delay.
        /// </summary>
        private const int POLL_TIMEOUT_MS = 64;

        private readonly string m_name;

        /// <summary>
        /// Registered entries keyed by socket UniqueID. A newer instance with the same ID replaces
        /// the older one, which moves to m_leaving until the poll thread has closed it.
        /// </summary>
        private readonly Dictionary<string, TEntry> m_entries = new();
        private readonly List<TEntry> m_leaving = new();
        private readonly object m_listLocker = new();
        /// <summary>
        /// Buffers reused by the poll thread on every pass. m_sockets, m_receivers and m_polled are
        /// filled in step, so index i of a poll result belongs to m_polled[i].
        /// </summary>
        private readonly List<TEntry> m_pass = [];
        private readonly List<ZPollItem> m_pollItems = [];
        private readonly List<TEntry> m_polled = [];
        private readonly List<ZPollItem> m_receivers = [];
        private readonly List<ZSocket> m_sockets = [];
        private readonly object m_threadLocker = new();
        private readonly AutoResetEvent m_wakeup = new(false);

        private Thread? m_thread;

        #endregion Private Fields

        #region Protected Constructors

        protected ZmqPollerBase(string name)
        {
            m_name = name;
        }

        #endregion Protected Constructors

        #region Protected Properties

        protected string Name => m_name;

        protected static TimeSpan PollTimeout => TimeSpan.FromMilliseconds(POLL_TIMEOUT_MS);

        #endregion Protected Properties

        #region Private Methods

        /// <summary>
        /// Both Close and ReOpen close the inner socket. ReOpen then becomes Open, so the next
        /// pass's openPass recreates it. Close goes on to drop the entry from the lists. An
        /// exception for one entry is logged and the loop moves on.
        /// </summary>
        private void closePass(List<TEntry> entries)
        {
            foreach (TEntry entry in entries)
            {
                IZmqPollableSocket socket = SocketOf(entry);
                try
                {
                    lock (socket.SocketOperationLocker)
                    {
                        enSocketOperationRequired socketOperation = socket.SocketOperation;

                        if (socketOperation != enSocketOperationRequired.Close && socketOperation != enSocketOperationRequired.ReOpen)
                        {
                            continue;
                        }

                        this.OnClosing(entry);
                        socket.CloseSocket();

                        if (socket.SocketOperation == enSocketOperationRequired.ReOpen)
                        {
                            socket.SocketOperation = enSocketOperationRequired.Open;
                            continue;
                        }
                    }

                    // Lock order is list lock, then socket lock, the same as in Register, so the
                    // two cannot deadlock each other.
                    lock (m_listLocker)
                    {
                        // Keeps the entry when it was registered again after its socket was closed.
                        lock (socket.SocketOperationLocker)
                        {
                            if (socket.SocketOperation != enSocketOperationRequired.Close)
                            {
                                continue;
                            }
                        }

                        // Removes the entry only while the map still holds this exact entry; a
                        // replacement instance that took the ID keeps its place.
                        if (m_entries.TryGetValue(socket.UniqueID, out TEntry? tentry) && tentry == entry)
                        {
                            m_entries.Remove(socket.UniqueID);
                        }

                        m_leaving.Remove(entry);
                        socket.CloseSocket();
                    }

                    this.NetworkTrace($"{m_name}: {socket.UniqueID} fully closed");
                }
                catch (Exception ex)
                {
                    ex.LogAsWarning($"{m_name}: {socket.UniqueID} error while closing");
                }
            }
        }

        /// <summary>
        /// Poll thread body. It exits only when snapshot finds no entries. An exception in a pass
        /// is logged after a 100 ms pause, so a repeating failure does not spin the CPU.
        /// </summary>
        private void doWork()
        {
            while (true)
            {
                try
                {
                    if (!snapshot(m_pass))
                    {
                        break;
                    }

                    openPass(m_pass);
                    pollPass(m_pass);
                    OnPolled(m_pass);
                    closePass(m_pass);
                    OnPassCompleted();
                }
                catch (Exception ex)
                {
                    Thread.Sleep(100);
                    ex.LogAsWarning($"{m_name}: error in the poll loop");
                }
            }
        }

        /// <summary>
        /// Creates inner sockets for entries marked Open and marks them None, so they are polled in
        /// the same pass. A disposed socket is switched to Close for closePass. An
        /// InvalidOperationException or any other error leaves the socket Open, to be tried again
        /// next pass.
        /// </summary>
        private void openPass(List<TEntry> entries)
        {
            foreach (TEntry entry in entries)
            {
                IZmqPollableSocket socket = SocketOf(entry);
                try
                {
                    lock (socket.SocketOperationLocker)
                    {
                        if (socket.SocketOperation != enSocketOperationRequired.Open)
                        {
                            continue;
                        }

                        socket.CreateSocket();
                        socket.SocketOperation = enSocketOperationRequired.None;
                    }

                    this.NetworkTrace($"{m_name}: {socket.UniqueID} opened");
                }
                catch (ObjectDisposedException)
                {
                    this.NetworkTrace($"{m_name}: {socket.UniqueID} disposed, scheduling closing");

                    lock (socket.SocketOperationLocker)
                    {
                        socket.SocketOperation = enSocketOperationRequired.Close;
                    }
                }
                catch (InvalidOperationException)
                {
                    this.NetworkTrace($"{m_name}: {socket.UniqueID} not ready to open yet");
                }
                catch (Exception ex)
                {
                    ex.LogAsWarning($"{m_name}: {socket.UniqueID} error while opening");
                }
            }
        }

        /// <summary>
        /// Grows the reusable poll item list on demand. For example, with three polled sockets,
        /// indexes 0 to 2 are created on the first pass and reused on every pass after.
        /// </summary>
        private ZPollItem pollItemAt(int index)
        {
            while (m_pollItems.Count <= index)
            {
                m_pollItems.Add(ZPollItem.CreateReceiver());
            }

            return m_pollItems[index];
        }

        private void pollPass(List<TEntry> entries)
        {
            OnPollStarting(entries);

            m_sockets.Clear();
            m_receivers.Clear();
            m_polled.Clear();

            foreach (TEntry entry in entries)
            {
                IZmqPollableSocket socket = SocketOf(entry);
                ZSocket? sh = socket.Socket;

                // Only sockets that exist, have no pending operation and pass ShouldPoll are
                // polled; the others wait for the open or close passes.
                if (sh is not null && socket.SocketOperation == enSocketOperationRequired.None && ShouldPoll(entry))
                {
                    m_sockets.Add(sh);
                    m_receivers.Add(pollItemAt(m_polled.Count));
                    m_polled.Add(entry);
                }
            }

            // Nothing to poll: the default hook blocks on the wakeup event instead of looping at
            // full speed.
            if (m_polled.Count <= 0)
            {
                OnNothingPolled();
                return;
            }

            ZPollItems.PollIn(m_sockets, m_receivers, out ZMessage[]? msgs, out ZError? err, GetPollTimeout());
            if (err is not null && !Equals(err, ZError.None))
            {
                // EAGAIN is traced only under deep tracing; any other error is always traced.
                if (LogManager.DeepNetworkTrace || !Equals(err, ZError.EAGAIN))
                {
                    this.NetworkTrace($"{m_name}: poll reported '{err}'");
                }
            }

            if (msgs is null)
            {
                return;
            }

            // msgs[i] belongs to m_polled[i], and a null slot means that socket had nothing ready.
            // Only the first frame of a message is passed on, and each message is disposed even
            // when the handler throws.
            for (int i = 0; i < msgs.Length; i++)
            {
                ZMessage msg = msgs[i];
                if (msg is not null)
                {
                    try
                    {
                        if (msg.Count > 0)
                        {
                            OnFrameRead(m_polled[i], msg[0].Read());
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsWarning($"{m_name}: {SocketOf(m_polled[i]).UniqueID} error while reading the frame");
                    }
                    finally
                    {
                        msg.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the registered and leaving entries for one pass. An empty result clears m_thread
        /// and returns false, which ends the thread. Both steps happen under m_threadLocker, which
        /// start also takes. So a Register that arrives at that moment either adds its entry before
        /// this copy, or finds m_thread null and starts a new thread.
        /// </summary>
        private bool snapshot(List<TEntry> entries)
        {
            lock (m_threadLocker)
            {
                lock (m_listLocker)
                {
                    entries.Clear();
                    entries.AddRange(m_entries.Values);
                    entries.AddRange(m_leaving);
                }

                if (entries.Count <= 0)
                {
                    m_thread = null;
                    return false;
                }
            }

            return true;
        }

        private void start()
        {
            lock (m_threadLocker)
            {
                if (m_thread is not null)
                {
                    Wake();
                    return;
                }

                // A foreground thread, so the process stays alive while any entry is registered.
                m_thread = new Thread(doWork)
                {
                    Name = m_name,
                    IsBackground = false
                };

                m_thread.Start();
            }
        }

        #endregion Private Methods

        #region Protected Methods

        protected abstract void OnFrameRead(TEntry entry, byte[] payload);

        protected abstract IZmqPollableSocket SocketOf(TEntry entry);

        protected virtual TimeSpan GetPollTimeout() => PollTimeout;

        protected virtual void OnClosing(TEntry entry)
        { }

        protected virtual void OnNothingPolled()
        {
            WaitForWakeup(PollTimeout);
        }

        protected virtual void OnPassCompleted()
        {}

        protected virtual void OnPolled(IReadOnlyList<TEntry> entries)
        { }

        protected virtual void OnPollStarting(IReadOnlyList<TEntry> entries)
        { }

        /// <summary>
        /// Schedules the entry for opening. If another socket instance already holds the same
        /// UniqueID, that one is marked Close and parked in m_leaving. This socket is taken out of
        /// m_leaving in case it was leaving, then marked Open, which also cancels a pending close.
        /// </summary>
        protected void Register(TEntry entry)
        {
            IZmqPollableSocket socket = SocketOf(entry);

            lock (m_listLocker)
            {
                if (m_entries.TryGetValue(socket.UniqueID, out TEntry? obentry) && SocketOf(obentry) != socket)
                {
                    this.NetworkTrace($"{m_name}: {socket.UniqueID} is already driven by another instance, replacing it");
                    IZmqPollableSocket obsocket = SocketOf(obentry);
                    lock (obsocket.SocketOperationLocker)
                    {
                        obsocket.SocketOperation = enSocketOperationRequired.Close;
                    }
                    m_leaving.Add(obentry);
                }

                m_leaving.RemoveAll(leaving => SocketOf(leaving) == socket);

                lock (socket.SocketOperationLocker)
                {
                    socket.SocketOperation = enSocketOperationRequired.Open;
                }
                m_entries[socket.UniqueID] = entry;
            }

            this.NetworkTrace($"{m_name}: {socket.UniqueID} added and scheduled for opening");

            start();
        }

        protected virtual bool ShouldPoll(TEntry entry) => true;

        /// <summary>
        /// Ignores sockets not currently registered under their ID, such as a replaced instance.
        /// Otherwise it marks the socket Close and wakes the thread, leaving the actual close to
        /// closePass.
        /// </summary>
        protected void Unregister(IZmqPollableSocket socket)
        {
            lock (m_listLocker)
            {
                if (!m_entries.TryGetValue(socket.UniqueID, out TEntry? entry) || SocketOf(entry) != socket)
                {
                    return;
                }
            }

            lock (socket.SocketOperationLocker)
            {
                socket.SocketOperation = enSocketOperationRequired.Close;
            }

            this.NetworkTrace($"{m_name}: {socket.UniqueID} scheduled for closing");

            Wake();
        }

        /// <summary>
        /// With an AutoResetEvent, a Wake that arrives while the thread is polling stays signalled,
        /// so the next wait returns at once.
        /// </summary>
        protected bool WaitForWakeup(TimeSpan timeout)
        {
            return m_wakeup.WaitOne(timeout);
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Returns true only when the socket is the registered instance and has no pending
        /// operation; the close and reopen then run on the poll thread.
        /// </summary>
        public bool ReopenSocket(IZmqPollableSocket socket)
        {
            lock (m_listLocker)
            {
                if (!m_entries.TryGetValue(socket.UniqueID, out TEntry? entry) || SocketOf(entry) != socket)
                {
                    return false;
                }
            }

            lock (socket.SocketOperationLocker)
            {
                if (socket.SocketOperation != enSocketOperationRequired.None)
                {
                    this.NetworkTrace($"{m_name}: {socket.UniqueID} not scheduled for re-open, '{socket.SocketOperation}' is already pending");
                    return false;
                }

                socket.SocketOperation = enSocketOperationRequired.ReOpen;
            }

            this.NetworkTrace($"{m_name}: {socket.UniqueID} scheduled for re-open");

            Wake();
            return true;
        }

        public void Wake() => m_wakeup.Set();

        #endregion Public Methods
    }
}
