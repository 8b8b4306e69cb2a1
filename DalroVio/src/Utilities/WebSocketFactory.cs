using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Utilities
{
	/// <summary>
	/// Opens client websockets, optionally going out through a given local interface
	/// (as <see cref="HttpClientFactory"/> does for HTTP clients).
	/// </summary>
	public static class WebSocketFactory
	{
		public static Task<ClientWebSocket> ConnectAsync(Uri uri, IPAddress localAddress)
		{
			return ConnectAsync(uri, localAddress, CancellationToken.None);
		}

		/// <summary>
		/// Connects to <paramref name="uri"/>; a null or "any" local address lets the system pick the interface.
		/// The socket is disposed when the connection fails.
		/// </summary>
		public static async Task<ClientWebSocket> ConnectAsync(Uri uri, IPAddress localAddress, CancellationToken cancellationToken, Action<ClientWebSocketOptions> configureOptions = null)
		{
			var webSocket = new ClientWebSocket();

			try
			{
				configureOptions?.Invoke(webSocket.Options);

				if (localAddress == null || Equals(localAddress, IPAddress.Any) || Equals(localAddress, IPAddress.IPv6Any))
				{
					await webSocket.ConnectAsync(uri, cancellationToken).ConfigureAwait(false);
				}
				else
				{
					//The upgraded connection leaves the handler's pool, so the handler can go once connected
					using var invoker = new HttpMessageInvoker(new SocketsHttpHandler
					{
						ConnectCallback = async (context, token) =>
						{
							var socket = new Socket(localAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp)
							{
								NoDelay = true
							};

							try
							{
								socket.Bind(new IPEndPoint(localAddress, 0));

								await socket.ConnectAsync(context.DnsEndPoint, token).ConfigureAwait(false);

								return new NetworkStream(socket, ownsSocket: true);
							}
							catch
							{
								socket.Dispose();
								throw;
							}
						}
					});

					await webSocket.ConnectAsync(uri, invoker, cancellationToken).ConfigureAwait(false);
				}

				return webSocket;
			}
			catch
			{
				webSocket.Dispose();
				throw;
			}
		}
	}
}
