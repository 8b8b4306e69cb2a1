using System.Collections.Concurrent;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Services.Interfaces;
using DalroVio.Services.Messages;
using ZeroMQ;
using static DalroVio.Services.Extensions.ZSocketExtensions;


namespace DalroVio.Services;


/// <summary>
/// Service side of BaseServiceClientManager: a REP socket answers each request through the
/// handler registered for its code, a PUB socket sends, every publisher cycle, what
/// OnPublisherCycle yields (by default the messages queued with EnqueueForPublishing).
/// </summary>
[PublicAPI]
public abstract class BaseServiceServerManager : BaseServiceManager
{
    private readonly Dictionary<string, Func<IServiceMessage, IServiceMessage>> m_commandHandlers;
    private readonly ConcurrentQueue<IServiceMessage> m_publishQueue;
    private readonly string m_replierEndpoint;
    private readonly string m_publisherEndpoint;
    private readonly int m_publisherCycleTimeout;

    private volatile bool m_running;
    private Thread? m_replierThread;
    private Thread? m_publisherThread;


    protected BaseServiceServerManager(string replierEndpoint, string publisherEndpoint, int publisherCycleTimeout = 1000)
    {
        m_commandHandlers = new Dictionary<string, Func<IServiceMessage, IServiceMessage>>();
        m_publishQueue = new ConcurrentQueue<IServiceMessage>();
        m_replierEndpoint = replierEndpoint;
        m_publisherEndpoint = publisherEndpoint;
        m_publisherCycleTimeout = publisherCycleTimeout;
    }


    /// <summary>
    /// Registers the request type and the handler whose result is the reply. The same code
    /// registered twice throws.
    /// </summary>
    protected void RegisterCommandHandler<T>(string code, Func<T, IServiceMessage> handler) where T : IServiceMessage
    {
        RegisterMessage<T>(code);
        m_commandHandlers.Add(code, x => handler((T) x));
    }


    /// <summary>
    /// Queues a message for the next publisher cycle.
    /// </summary>
    protected void EnqueueForPublishing(IServiceMessage message)
    {
        m_publishQueue.Enqueue(message);
    }


    /// <summary>
    /// What one publisher cycle sends: the messages queued so far, oldest first.
    /// </summary>
    protected virtual IEnumerable<IServiceMessage> OnPublisherCycle()
    {
        while (m_publishQueue.TryDequeue(out var message))
        {
            yield return message;
        }
    }


    /// <summary>
    /// The reply to one request frame; an unknown code, a code with no handler or a failing
    /// handler get the empty message, since a REP socket must answer every request.
    /// </summary>
    private IServiceMessage reply(byte[] bytes)
    {
        try
        {
            var request = ParseMessage(bytes);
            if (request is null || !m_commandHandlers.TryGetValue(request.Code, out var handler))
            {
                LogManager.WriteWarning($"{this}: no handler for service message '{request}'");
                return new EmptyServiceMessage();
            }

            return handler(request) ?? new EmptyServiceMessage();
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while handling a service message"));
            return new EmptyServiceMessage();
        }
    }


    private void runReplier()
    {
        try
        {
            using var socket = ZSocket.Create(ZContext.Current, ZSocketType.REP);
            socket.Linger = TimeSpan.Zero;
            socket.ReceiveTimeout = TimeSpan.FromMilliseconds(500);
            socket.Bind(m_replierEndpoint);

            while (m_running)
            {
                var rr = socket.ReceiveFrameBytes(out var bytes);
                if (rr == ReceiveFrameBytesResult.ShouldContinue)
                {
                    continue;
                }

                if (rr == ReceiveFrameBytesResult.ShouldBreak)
                {
                    break;
                }

                var response = reply(bytes ?? Array.Empty<byte>());
                LogManager.WriteNetworkTrace($"{this}: replying '{response}'");
                socket.SendFrame(new ZFrame(response.Serialize()));
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while running zmq replier socket"));
        }
    }


    private void runPublisher()
    {
        try
        {
            using var socket = ZSocket.Create(ZContext.Current, ZSocketType.PUB);
            socket.Linger = TimeSpan.Zero;
            socket.Bind(m_publisherEndpoint);

            while (m_running)
            {
                foreach (var message in OnPublisherCycle())
                {
                    LogManager.WriteNetworkTrace($"{this}: publishing '{message}'");
                    socket.SendFrame(new ZFrame(message.Serialize()));
                }

                Thread.Sleep(m_publisherCycleTimeout);
            }
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage("Exception while running zmq publisher socket"));
        }
    }


    protected override void Start()
    {
        if (m_running)
        {
            return;
        }

        m_running = true;

        m_replierThread = new Thread(runReplier) { Name = "Service server manager REP", IsBackground = true };
        m_publisherThread = new Thread(runPublisher) { Name = "Service server manager PUB", IsBackground = true };
        m_replierThread.Start();
        m_publisherThread.Start();
    }


    protected override void Stop()
    {
        m_running = false;

        var timeout = TimeSpan.FromMilliseconds(5000);
        foreach (var thread in new[] { m_replierThread, m_publisherThread })
        {
            if (thread != null && thread != Thread.CurrentThread && !thread.Join(timeout))
            {
                LogManager.WriteError($"{this}: {thread.Name} thread did not terminate within {timeout.TotalMilliseconds}ms");
            }
        }
    }
}
