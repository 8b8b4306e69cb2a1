// Stand-in for Microsoft.Azure.Devices.Client.DeviceClient (Azure IoT SDK, not served). The IoT hub is
// a host: this client keeps the hub side in the process. Sent events are queued in SentEvents,
// cloud-to-device messages are taken from Inbox, direct methods are dispatched by InvokeMethodAsync.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Azure.Devices.Client
{
    public delegate Task<MethodResponse> MethodCallback(MethodRequest methodRequest, object userContext);

    public sealed class DeviceClient : IDisposable
    {
        private readonly ConcurrentDictionary<string, (MethodCallback Handler, object Context)> m_methods = new();
        private readonly BlockingCollection<Message> m_inbox = new();
        private ConnectionStatusChangesHandler m_statusHandler;
        private bool m_disposed;

        private DeviceClient(string hostname, DeviceAuthenticationWithRegistrySymmetricKey authentication)
        {
            Hostname = hostname;
            DeviceId = authentication?.DeviceId;
        }

        public string Hostname { get; }

        public string DeviceId { get; }

        public ConcurrentQueue<Message> SentEvents { get; } = new();

        public BlockingCollection<Message> Inbox => m_inbox;

        public static DeviceClient Create(string hostname, DeviceAuthenticationWithRegistrySymmetricKey authenticationMethod, TransportType transportType)
            => new DeviceClient(hostname, authenticationMethod);

        public void SetConnectionStatusChangesHandler(ConnectionStatusChangesHandler statusChangesHandler)
        {
            m_statusHandler = statusChangesHandler;
            m_statusHandler?.Invoke(ConnectionStatus.Connected, ConnectionStatusChangeReason.Connection_Ok);
        }

        public Task SetMethodHandlerAsync(string methodName, MethodCallback methodHandler, object userContext)
        {
            m_methods[methodName] = (methodHandler, userContext);
            return Task.CompletedTask;
        }

        public Task<MethodResponse> InvokeMethodAsync(MethodRequest request)
        {
            return m_methods.TryGetValue(request.Name, out var entry)
                ? entry.Handler(request, entry.Context)
                : Task.FromResult(new MethodResponse(null, 501));
        }

        public Task SendEventAsync(Message message)
        {
            ObjectDisposedException.ThrowIf(m_disposed, this);
            SentEvents.Enqueue(new Message(message.GetBytes()) { ContentType = message.ContentType, ContentEncoding = message.ContentEncoding });
            return Task.CompletedTask;
        }

        /// <summary>Waits up to one minute for a cloud-to-device message; null when none came.</summary>
        public Task<Message> ReceiveAsync()
        {
            return Task.Run(() => m_inbox.TryTake(out var message, TimeSpan.FromMinutes(1)) ? message : null);
        }

        public Task CompleteAsync(Message message) => Task.CompletedTask;

        public void Dispose()
        {
            if (m_disposed)
                return;
            m_disposed = true;
            m_statusHandler?.Invoke(ConnectionStatus.Disabled, ConnectionStatusChangeReason.Client_Close);
            m_inbox.CompleteAdding();
        }
    }
}
