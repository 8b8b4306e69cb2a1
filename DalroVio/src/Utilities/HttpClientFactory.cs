/*
 * Hands out HttpClient instances that share a few long-lived handlers: a default one, a permissive
 * one, and one handler per local IP address whose sockets are bound to that address. All clients
 * are created with disposeHandler false, so disposing a client leaves the shared handler and its
 * pooled connections alive. Bound handlers are cached in a locked dictionary, and a network
 * address change event removes and disposes those whose address no longer belongs to any
 * interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

#pragma warning disable CA2000

namespace DalroVio.Utilities
{
	/// <summary>
	/// Centralizes the creation of HTTP clients with a known transport behavior, so that
	/// the rest of the code no longer configures its own handlers and certificate bindings.
	/// </summary>
	/// <remarks>
	/// The "permissive" clients accept any server certificate. The remaining
	/// clients keep full certificate validation.
	/// </remarks>
	public static class HttpClientFactory
	{
		private static readonly HttpMessageHandler m_defaultHandler;
		private static readonly HttpMessageHandler m_permissiveHandler;
		/// <summary>
		/// Keyed by local address; every read or change goes through m_boundHandlersLocker because
		/// the network event arrives on another thread.
		/// </summary>
		private static readonly Dictionary<IPAddress, SocketsHttpHandler> m_boundHandlers;
		private static readonly object m_boundHandlersLocker;

		static HttpClientFactory()
		{
			m_defaultHandler = new HttpClientHandler();
			m_permissiveHandler = new HttpClientHandler
			{
				ClientCertificateOptions = ClientCertificateOption.Manual,
				ServerCertificateCustomValidationCallback = (_, _, _, _) => true
			};
			m_boundHandlers = new Dictionary<IPAddress, SocketsHttpHandler>();
			m_boundHandlersLocker = new object();

			// Subscribed once, for the lifetime of the process, when the type is first used.
			NetworkChange.NetworkAddressChanged += networkAddressChanged;
		}

		private static void networkAddressChanged(object sender, EventArgs e)
		{
			//Drops bound handlers of network interfaces that disappeared, otherwise a device
			//unplug would leak the connections of the vanished handler.
			try
			{
				var activeAddresses = new HashSet<IPAddress>();

				foreach (var networkInterface in NetworkInterfaceHelper.GetAllNetworkInterfaces(true))
				{
					try
					{
						foreach (var unicastAddress in networkInterface.GetIPProperties().UnicastAddresses)
						{
							activeAddresses.Add(unicastAddress.Address);
						}
					}
					catch
					{
						//Some virtual interfaces don't report their addresses
					}
				}

				lock (m_boundHandlersLocker)
				{
					// Iterates over a copy of the keys because entries are removed during the
					// loop.
					foreach (var localAddress in new List<IPAddress>(m_boundHandlers.Keys))
					{
						if (!activeAddresses.Contains(localAddress))
						{
							var boundHandler = m_boundHandlers[localAddress];
							m_boundHandlers.Remove(localAddress);
							boundHandler.Dispose();
						}
					}
				}
			}
			catch
			{
				//Never let a network refresh failure affect the application
			}
		}

		/// <summary>
		/// Returns a handler bound to a local interface, caching one handler per
		/// address so the underlying connections can be reused.
		/// </summary>
		private static SocketsHttpHandler boundHandlerFor(IPAddress localAddress)
		{
			// The lookup and the insert both happen under the lock, so concurrent callers for the
			// same address share one handler.
			lock (m_boundHandlersLocker)
			{
				if (m_boundHandlers.TryGetValue(localAddress, out var existingHandler))
				{
					return existingHandler;
				}

				//HttpClientHandler doesn't expose the local endpoint, so the connection is
				//established manually binding a socket to the wanted interface.
				var handler = new SocketsHttpHandler
				{
					SslOptions =
					{
						RemoteCertificateValidationCallback = (_, _, _, _) => true
					},
					ConnectCallback = async (context, cancellationToken) =>
					{
						var socket = new Socket(SocketType.Stream, ProtocolType.Tcp)
						{
							NoDelay = true
						};

						try
						{
							// Port 0 lets the operating system choose a free local port, while the
							// source address is fixed to the given one.
							socket.Bind(new IPEndPoint(localAddress, 0));

							await socket.ConnectAsync(context.DnsEndPoint, cancellationToken).ConfigureAwait(false);

							// The stream owns the socket, so closing the connection closes the
							// socket; the catch disposes it only when connecting fails.
							return new NetworkStream(socket, ownsSocket: true);
						}
						catch
						{
							socket.Dispose();
							throw;
						}
					}
				};

				m_boundHandlers[localAddress] = handler;

				return handler;
			}
		}

		public static HttpClient Create()
		{
			return new HttpClient(m_defaultHandler, disposeHandler: false);
		}

		public static HttpClient Create(TimeSpan timeout)
		{
			var client = Create();
			client.Timeout = timeout;

			return client;
		}

		public static HttpClient CreatePermissive()
		{
			return new HttpClient(m_permissiveHandler, disposeHandler: false);
		}

		public static HttpClient CreatePermissive(IPAddress localAddress)
		{
			// A null or wildcard address means no binding, so the shared permissive handler is
			// used instead of a bound one.
			if (localAddress == null || Equals(localAddress, IPAddress.Any) || Equals(localAddress, IPAddress.IPv6Any))
			{
				return CreatePermissive();
			}

			return new HttpClient(boundHandlerFor(localAddress), disposeHandler: false);
		}

		public static HttpClient CreatePermissive(IPAddress localAddress, TimeSpan timeout)
		{
			var client = CreatePermissive(localAddress);
			// The timeout is set on the new client only, so clients sharing the same handler keep
			// their own timeouts.
			client.Timeout = timeout;

			return client;
		}

		public static HttpClient CreatePermissive(TimeSpan timeout)
		{
			var client = CreatePermissive();
			client.Timeout = timeout;

			return client;
		}
	}
}

#pragma warning restore CA2000
