/*
 * Pairs a UdpClient bound to a local endpoint with a counter guarded by its own lock. CreateClient
 * enables address reuse, applies the SIO_UDP_CONNRESET control on Windows, then binds, in that
 * order. UpdateClient swaps in a newly bound client, and disposal closes whichever client is
 * current at that time.
 */
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Net.Sockets;
using DalroVio.Collections;
using DalroVio.Extensions;
using System.Runtime.InteropServices;

namespace DalroVio.Network.Abstraction.Udp
{
    using BaseImplementations;

    [DebuggerDisplay("{Client.Client.LocalEndPoint}, [{Size.Value}]")]
    class UdpBucket : DisposableBase
    {
        public const int SIO_UDP_CONNRESET = -1744830452;

        public ThreadSafe<int> Size { get; private set; }
        public UdpClient Client { get; private set; }

        #region .ctor
        public UdpBucket(IPEndPoint localEndPoint, bool enableBroadcast) : this(CreateClient(localEndPoint, enableBroadcast))
        {            
        }

        private UdpBucket(UdpClient client)
        {
            this.Client = client;
            this.Size = new ThreadSafe<int>(0);
        }
        #endregion

        #region Operations

        private static UdpClient CreateClient(IPEndPoint localEndPoint, bool enableBroadcast)
        {
            UdpClient client = new UdpClient()
            {                
            };

            // Set before Bind below, since reuse only affects binds made after it is set; it also
            // lets UpdateClient bind the same endpoint again.
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            // IOControl with this code is a Windows socket control, so other platforms skip it.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {                
                client.Client.IOControl((IOControlCode)SIO_UDP_CONNRESET, new byte[4], null);
            }

            client.EnableBroadcast = enableBroadcast;
            client.Client.Bind(localEndPoint);

            return client;
        }
        public UdpClient UpdateClient(IPEndPoint localEndPoint, bool enableBroadcast)
        {
            var client = CreateClient(localEndPoint, enableBroadcast);
            // From here on, only the new client is closed when the bucket is disposed.
            Client = client;

            return client;
        }

        public void IncreaseSize()
        {
            // Disposing the token at the end of the using block releases the write lock even if
            // the update throws.
            using (var lockToken = Size.Lock.CreateWriteToken())
            {
                lockToken.Acquire();
                Size.Value++;
            }
        }
        
        public void DecreaseSize()
        {
            // Same locking as IncreaseSize, so concurrent callers cannot lose an update.
            using (var lockToken = Size.Lock.CreateWriteToken())
            {
                lockToken.Acquire();
                Size.Value--;
            }
        }

        #endregion

        #region Dispose
        protected override void DisposeManagedResources()
        {
            Client.Close();

            base.DisposeManagedResources();
        }
        #endregion
    }
}
