/*
 * Runs a ZeroMQ client on two background threads: one drains a queue of outgoing service messages
 * over a REQ socket, sending each and waiting for its reply, and one listens on a SUB socket for
 * published messages. Callers add messages through Enqueue and can wait on the returned item's
 * Waiter, which the request thread sets once it has finished with that item. Replies and published
 * messages alike are parsed by ParseMessage from the base class and passed to the handler
 * registered for their code. Start sets both running flags before starting the threads, and Stop
 * clears them, releases queued waiters and joins both threads. A thread that exits while its flag
 * is still set either restarts itself or stops the whole manager, as CanRequestRestartOnFail and
 * CanSubscriberRestartOnFail decide.
 */
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Services.Extensions;
using DalroVio.Services.Interfaces;
using ZeroMQ;
using static DalroVio.Services.Extensions.ZSocketExtensions;


namespace DalroVio.Services;


[PublicAPI]
public abstract class BaseServiceClientManager : BaseServiceManager
{
    /// <summary>
    /// Maps a message code to its handler; filled by RegisterMessageHandler and read by both worker
    /// threads for replies and published messages.
    /// </summary>
    private readonly Dictionary<string, Action<IServiceMessage>> m_messageHandlers;
    /// <summary>
    /// Pending outgoing requests; the request thread takes one per cycle.
    /// </summary>
    private readonly ThreadSafeQueue<QueuedItem> m_messageQueue;
    /// <summary>
    /// Milliseconds the request thread sleeps after each cycle, which sets the pace at which queued
    /// messages go out.
    /// </summary>
    private readonly int m_requestCycleTimeout;
    private readonly string m_requestEndPoint;
    /// <summary>
    /// Total milliseconds to keep polling for the reply to one request before the request socket is
    /// torn down.
    /// </summary>
    private readonly int m_requestMaxWaitForReply;
    /// <summary>
    /// Timeout of a single poll on the request socket; several polls fit into
    /// m_requestMaxWaitForReply, so the loop can check m_requestRunning between them.
    /// </summary>
    private readonly int m_requestReceiveTimeout;
    /// <summary>
    /// Holds the running request thread or null; startRequest checks it under the write lock to
    /// avoid a second thread, and runRequest clears it on exit.
    /// </summary>
    private readonly ThreadSafe<Thread?> m_requestThread;

    private readonly int m_subscriberCycleTimeout;
    private readonly string m_subscriberEndpoint;
    private readonly ThreadSafe<Thread?> m_subscriberThread;

    /// <summary>
    /// Volatile so the worker threads see Stop clearing it without taking a lock; each loop checks
    /// it on every cycle.
    /// </summary>
    private volatile bool m_requestRunning;
    private ZSocket? m_requestSocket;
    private volatile bool m_subscriberRunning;
    private ZSocket? m_subscriberSocket;


    /// <summary>
    /// Only stores settings and creates empty containers; no socket or thread exists until Start.
    /// All timeouts are in milliseconds.
    /// </summary>
    protected BaseServiceClientManager(string requestEndPoint, string subscriberEndpoint,
        int requestCycleTimeout = 1000, int subscriberCycleTimeout = 500,
        int requestReceiveTimeout = 1000, int requestMaxWaitForReply = 30000)
    {
        m_subscriberThread = new ThreadSafe<Thread?>(null);
        m_requestThread = new ThreadSafe<Thread?>(null);
        m_messageQueue = new ThreadSafeQueue<QueuedItem>();
        m_messageHandlers = new Dictionary<string, Action<IServiceMessage>>();

        m_requestEndPoint = requestEndPoint;
        m_requestCycleTimeout = requestCycleTimeout;
        m_subscriberEndpoint = subscriberEndpoint;
        m_subscriberCycleTimeout = subscriberCycleTimeout;
        m_requestReceiveTimeout = requestReceiveTimeout;
        m_requestMaxWaitForReply = requestMaxWaitForReply;
    }


    /// <summary>
    /// The unlocked count check is only a fast path; the count is checked again under the lock
    /// because another caller may have taken the last item in between.
    /// </summary>
    private QueuedItem? dequeue()
    {
        if (m_messageQueue.Count <= 0) return null;

        QueuedItem? item = null;
        using (var token = m_messageQueue.Lock.CreateUpgradeableReadToken())
        {
            token.Acquire();

            if (m_messageQueue.Count > 0)
            {
                item = m_messageQueue.Dequeue();
            }

            return item;
        }
    }


    private void runRequest()
    {
        try
        {
            // A REQ socket must alternate send and receive, so each dequeued message is answered
            // before the next one is sent.
            m_requestSocket = ZSocket.Create(ZContext.Current, ZSocketType.REQ);

            // Zero linger makes Dispose drop unsent data instead of blocking when the thread ends.
            m_requestSocket.Linger = TimeSpan.Zero;
            m_requestSocket.ReceiveTimeout = TimeSpan.FromMilliseconds(m_requestReceiveTimeout);
            m_requestSocket.Connect(m_requestEndPoint);

            while (m_requestRunning)
            {
                QueuedItem? queued = null;
                try
                {
                    queued = dequeue();
                    if (queued != null)
                    {
                        LogManager.WriteNetworkTrace($"{this}: sending service message '{queued.Request}'");
                        m_requestSocket.SendFrame(new ZFrame(queued.Request.Serialize()));
                        LogManager.WriteNetworkTrace($"{this}: sent service message '{queued.Request}', waiting response");
                        // With the defaults, a 1000 ms receive timeout and a 30000 ms limit give
                        // about 30 polls before the deadline passes.
                        var deadline = DateTime.UtcNow.AddMilliseconds(m_requestMaxWaitForReply);
                        ReceiveFrameBytesResult rr;
                        byte[]? bytes;

                        do
                        {
                            // ShouldContinue keeps polling and any other result leaves the loop; a
                            // cleared running flag is turned into ShouldBreak so Stop is not held
                            // up until the deadline.
                            rr = m_requestSocket.ReceiveFrameBytes(out bytes);
                            if (rr != ReceiveFrameBytesResult.ShouldContinue)
                            {
                                break;
                            }

                            if (!m_requestRunning)
                            {
                                rr = ReceiveFrameBytesResult.ShouldBreak;
                                break;
                            }
                        } while (DateTime.UtcNow < deadline);

                        // Still ShouldContinue here means the deadline passed with no reply;
                        // treating it as ShouldBreak disposes this socket, since a REQ socket
                        // still waiting for its reply cannot send again.
                        if (rr == ReceiveFrameBytesResult.ShouldContinue)
                        {
                            LogManager.WriteNetworkTrace($"{this}: no reply received within {m_requestMaxWaitForReply}ms for '{queued.Request}', restarting request socket");
                            rr = ReceiveFrameBytesResult.ShouldBreak;
                        }

                        if (rr == ReceiveFrameBytesResult.ShouldBreak)
                        {
                            break;
                        }

                        // An empty reply leaves the item without a Response; the finally block
                        // still releases its waiter.
                        if (bytes is null || bytes.Length == 0)
                        {
                            LogManager.WriteNetworkTrace($"{this}: no data received for response of service message '{queued.Request}', retrying");
                            continue;
                        }

                        var response = ParseMessage(bytes);

                        LogManager.WriteNetworkTrace($"{this}: received response message '{response}' for request message '{queued.Request}'");

                        if (response is not null)
                        {
                            queued.Response = response;

                            // The handler runs on the request thread before the waiter is set, so
                            // a woken caller sees both Response and whatever the handler did.
                            if (m_messageHandlers.TryGetValue(response.Code, out var handler))
                            {
                                handler(response);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogManager.WriteError(ex.GetLogMessage("Exception while running zmq request socket"));
                    break;
                }
                finally
                {
                    // Runs on every exit from the try, so the waiting caller is released whether
                    // the reply arrived, was empty, timed out or failed.
                    queued?.Waiter.Set();
                }

                Thread.Sleep(m_requestCycleTimeout);
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while connecting zmq request socket"));
        }
        finally
        {
            m_requestSocket?.Dispose();
            // Clearing the slot before the restart check lets startRequest create a new thread
            // from this one.
            m_requestThread.Value = null;
        }

        // A cleared flag means Stop asked for the exit, so no restart happens.
        if ( ! m_requestRunning)
        {
            return;
        }

        // Otherwise the exit came from an error or a missed reply: either a fresh thread with a
        // new socket starts, or the whole manager stops.
        if (CanRequestRestartOnFail())
        {
            LogManager.WriteTrace($"Restarting request socket of {GetType()}!");
            startRequest();
        }
        else
        {
            Stop();
        }
    }


    private void runSubscriber()
    {
        try
        {
            m_subscriberSocket = ZSocket.Create(ZContext.Current, ZSocketType.SUB);
            m_subscriberSocket.Linger = TimeSpan.Zero;
            m_subscriberSocket.Connect(m_subscriberEndpoint);
            // Subscribing to everything leaves filtering to the handler dictionary; codes
            // ParseMessage does not know are dropped.
            m_subscriberSocket.SubscribeAll();
            // This fixed two-second timeout bounds how long the loop takes to notice a cleared
            // m_subscriberRunning.
            m_subscriberSocket.ReceiveTimeout = TimeSpan.FromSeconds(2);

            while (m_subscriberRunning)
            {
                try
                {
                    var rr = m_subscriberSocket.ReceiveFrameBytes(out var bytes);
                    // ShouldContinue retries at once without the cycle sleep; ShouldBreak ends the
                    // thread and may lead to a restart below.
                    if (rr == ReceiveFrameBytesResult.ShouldContinue)
                    {
                        continue;
                    }

                    if (rr == ReceiveFrameBytesResult.ShouldBreak)
                    {
                        break;
                    }

                    if (bytes is null || bytes.Length == 0)
                    {
                        continue;
                    }

                    var message = ParseMessage(bytes);
                    if (message is not null && m_messageHandlers.TryGetValue(message.Code, out var handler))
                    {
                        handler(message);
                    }
                }
                catch (Exception ex)
                {
                    LogManager.WriteError(ex.GetLogMessage("Exception while running zmq subscriber socket"));
                    break;
                }

                // Pause after each received message, which slows how fast published messages are
                // handled.
                Thread.Sleep(m_subscriberCycleTimeout);
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while connecting zmq subscriber socket"));
        }
        finally
        {
            m_subscriberSocket?.Dispose();
            m_subscriberThread.Value = null;
        }

        // Same rule as runRequest: no restart after Stop, otherwise restart or stop as
        // CanSubscriberRestartOnFail decides.
        if ( ! m_subscriberRunning)
        {
            return;
        }

        if (CanSubscriberRestartOnFail())
        {
            LogManager.WriteTrace($"Restarting subscriber socket of {GetType()}!");
            startSubscriber();
        }
        else
        {
            Stop();
        }
    }


    private void startRequest()
    {
        // The write lock keeps two calls, such as Start and a restart from runRequest, from both
        // creating a thread.
        using (var token = m_requestThread.Lock.CreateWriteToken())
        {
            token.Acquire();

            if (m_requestThread.Value != null)
            {
                LogManager.WriteWarning("Request thread was already running so we do not create another one");
                return;
            }

            // Stored before Start so the slot is set before the new thread can run and clear it.
            m_requestThread.Value = new Thread(runRequest)
            {
                    Priority = ThreadPriority.Highest,
                    Name = "Service client manager REQ",
            };

            m_requestThread.Value.Start();
        }
    }


    private void startSubscriber()
    {
        using (var token = m_subscriberThread.Lock.CreateWriteToken())
        {
            token.Acquire();

            if (m_subscriberThread.Value != null)
            {
                LogManager.WriteWarning("Subscriber thread was already running so we do not create another one");
                return;
            }

            m_subscriberThread.Value = new Thread(runSubscriber)
            {
                    Priority = ThreadPriority.Highest,
                    Name = "Service client manager SUB",
            };

            m_subscriberThread.Value.Start();
        }
    }


    /// <summary>
    /// Releases every waiting caller and empties the queue under one write lock; the released items
    /// keep a null Response.
    /// </summary>
    protected void AbortQueue()
    {
        using (var token = m_messageQueue.Lock.CreateWriteToken())
        {
            token.Acquire();

            foreach (var item in m_messageQueue)
            {
                item.Waiter.Set();
            }

            m_messageQueue.Clear();
        }
    }


    /// <summary>
    /// Returning false makes a failed request thread stop the whole manager instead of restarting.
    /// </summary>
    protected virtual bool CanRequestRestartOnFail() =>
        true;


    protected virtual bool CanSubscriberRestartOnFail() =>
        true;


    /// <summary>
    /// Callers wait on the returned item's Waiter and then read Response, which stays null if no
    /// usable reply came or the queue was aborted.
    /// </summary>
    protected QueuedItem Enqueue(IServiceMessage message)
    {
        var result = new QueuedItem(message);

        m_messageQueue.Enqueue(result);
        LogManager.WriteNetworkTrace($"{this}: enqueued service message '{message}'");

        return result;
    }


    /// <summary>
    /// Registers the code for parsing and its handler together; the cast to T relies on
    /// ParseMessage creating the type registered for that code. An already registered code,
    /// including "00", makes Add throw.
    /// </summary>
    protected void RegisterMessageHandler<T>(string code, Action<T> handler) where T : IServiceMessage
    {
        RegisterMessage<T>(code);
        m_messageHandlers.Add(code, x => handler((T) x));
    }


    /// <summary>
    /// Flags are set before the threads start so their loops do not exit at once.
    /// </summary>
    protected override void Start()
    {
        m_subscriberRunning = true;
        m_requestRunning = true;

        startSubscriber();
        startRequest();
    }


    /// <summary>
    /// Flags are cleared first so the loops end without restarting, then AbortQueue releases
    /// callers waiting on unsent items. Each thread gets up to 5000 ms to finish; one still running
    /// is only logged.
    /// </summary>
    protected override void Stop()
    {
        m_subscriberRunning = false;
        m_requestRunning = false;


        AbortQueue();

        var timeout = TimeSpan.FromMilliseconds(5000);

        var subscriberThread = m_subscriberThread.Value;
        if (subscriberThread != null && !subscriberThread.Join(timeout))
        {
            LogManager.WriteError($"{this}: subscriber thread did not terminate within {timeout.TotalMilliseconds}ms");
        }

        var requestThread = m_requestThread.Value;
        if (requestThread != null && !requestThread.Join(timeout))
        {
            LogManager.WriteError($"{this}: request thread did not terminate within {timeout.TotalMilliseconds}ms");
        }
    }


    /// <summary>
    /// Pairs one request with its reply and the event a caller waits on; the request thread writes
    /// Response before setting Waiter.
    /// </summary>
    protected class QueuedItem
    {
        public IServiceMessage Request { get; }
        public IServiceMessage? Response { get; internal set; }
        public ManualResetEvent Waiter { get; }


        public QueuedItem(IServiceMessage request)
        {
            Request = request;
            Waiter = new ManualResetEvent(false);
        }
    }
}
