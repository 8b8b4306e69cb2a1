using System;
using System.Net;

using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Infos;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Network.Abstraction.ZMQ;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Types.Interface;

namespace DalroVio.Network.Abstraction.Zmq
{
	/// <summary>
	/// Represents a network link between the application and an external device that uses ZMQ connections to communicate
	/// </summary>
	public class ZmqLink : SocketLink, ISupportAuthentication, ISupportPublicEvent, ISupportPrivateCommunication
	{
		private readonly object m_socketLock = new object();

		private ZmqCommandSocket m_authSocket;
		private ZmqCommandSocket m_commandSocket;
		private ZmqEventSocket m_eventSocket;
		private DateTime m_lastReceive;
		private DateTime m_lastSend;

		private ZmqKeepAliveEventSocket m_publicEventSocket;

		/// <summary>
		/// The id joins the manager id and the remote address with a ZMQ suffix, so each manager
		/// holds one link per device address regardless of port.
		/// </summary>
		internal ZmqLink(IPEndPoint endPoint, ZmqLinkManager manager) : base(
			endPoint,
			manager,
			$"{manager.UniqueId}_{endPoint.Address}:ZMQ")
		{
			ReceiveSlicedPackets = true;
			SoftDisconnectionThreshold = 2;

			BelongsToSubnet =endPoint.Address.CheckSubnet();
		}

		public bool BelongsToSubnet
		{
			get;
		}
		public bool IgnoreAuthSocketData { get; set; }
		public bool IgnoreCommandSocketData { get; set; }
		public bool IgnoreEventSocketData { get; set; }
		public bool IgnorePublicEventSocketData { get; set; }
		public override DateTime LastReceive => m_lastReceive;

		public override DateTime LastSend =>m_lastSend;

		private void m_CommandSocket_LinkBusyStatusChanged(object sender, LinkBusyStatusEventArgs eventArgs)
		{
			OnLinkBusyStateChanged(eventArgs);
		}

		private void OnAuthSocketDataReceived(ZmqLink sender, byte[] buffer)
		{
			if (IgnoreAuthSocketData)
				return;

			((ZmqLinkManager) Manager).OnAuthSocketDataReceived(sender, buffer);
		}

		private void OnCommandSocketDataReceived(ZmqLink sender, byte[] buffer)
		{
			if (IgnoreCommandSocketData)
				return;

			((ZmqLinkManager) Manager).OnCommandSocketDataReceived(sender, buffer);
		}

		private void OnEventSocketDataReceived(ZmqLink sender, byte[] buffer)
		{
			if (IgnoreEventSocketData)
				return;

			((ZmqLinkManager) Manager).OnEventSocketDataReceived(sender, buffer);
		}

		private void OnPublicEventSocketDataReceived(ZmqLink sender, byte[] buffer)
		{
			if (IgnorePublicEventSocketData)
				return;

			((ZmqLinkManager) Manager).OnPublicEventSocketDataReceived(sender, buffer);
		}

		internal void _OnReceived()
		{
			m_lastReceive = DateTime.Now;
		}

		internal void _OnSent()
		{
			m_lastSend = DateTime.Now;
		}

		/// <summary>
		///     Closes all open sockets on the link
		/// </summary>
		public void CloseAllSockets()
		{
			LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} request to close all socket");
			DiscardPrivateCommunicationSocket();
			DiscardAuthenticationSocket();
			DiscardPublicEventSocket();
			// Redundant after DiscardPublicEventSocket, which already clears the field when a
			// socket exists.
			m_publicEventSocket = null;
		}

		/// <summary>
		///     Configures the authentication communication socket
		/// </summary>
		/// <param name="port"> Remote port to connect to </param>
		public void ConfigureAuthenticationSocket(int port)
		{
			// Works on a local copy of the field so the null check and port comparison see the
			// same instance.
			ZmqCommandSocket authSocket = m_authSocket;

			// If already configured port use existing
			if (authSocket != null)
			{
				// Same port means the existing socket is kept; any other port tears it down before
				// a new one is made.
				if (authSocket.EndPoint.Port == port)
					return;

				DiscardAuthenticationSocket();
			}

			// Create new instance
			authSocket = new ZmqCommandSocket(
				this,
				new IPEndPoint(EndPoint.Address, port),
				OnAuthSocketDataReceived);
			// The field is assigned only after Initialize, so a throwing Initialize leaves no
			// socket stored.
			authSocket.Initialize();

			m_authSocket = authSocket;
		}

		/// <summary>
		///     Discards the previously configured authentication socket port
		/// </summary>
		public void DiscardAuthenticationSocket()
		{
			ZmqCommandSocket authSocket = m_authSocket;

			if (authSocket == null)
				return;

			LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} closing auth socket");
			authSocket.Close();
			authSocket.Dispose();
			m_authSocket = null;
		}

		/// <summary>
		///     Gets the authentication port if configured
		/// </summary>
		public int GetConfiguredAuthenticationSocketPort()
		{
			// Returns -1 when no authentication socket is configured.
			return m_authSocket?.EndPoint.Port ?? -1;
		}

		/// <summary>
		///     Sends a command over the authentication communication socket
		/// </summary>
		/// <param name="command"> Command buffer </param>
		/// <param name="timeout"> Max amount of time to wait for response </param>
		/// <returns> Returns the amount of bytes written on the output </returns>
		public int SendAuthCommand(byte[] command, TimeSpan timeout)
		{
			ZmqCommandSocket authSocket = m_authSocket;
			// Returns 0 bytes written when no authentication socket exists, without throwing.
			if (authSocket == null) return 0;
			return authSocket.SendCommand(command, timeout);
		}

		/// <summary>
		///     Configures the private communication sockets
		/// </summary>
		/// <param name="commandPort"> Command port to connect to </param>
		/// <param name="privateEventPort"> Optional private event port to connect to </param>
		public void ConfigurePrivateCommunicationSocket(int commandPort, int privateEventPort)
		{
			// The command and event sockets are replaced as a pair under the lock so readers never
			// see one new and one old socket.
			lock (m_socketLock)
			{
				ZmqCommandSocket commandSocket = m_commandSocket;
				ZmqEventSocket eventSocket = m_eventSocket;

				// In case we've previously configured the port, just skip it
				if (commandSocket != null && eventSocket != null)
				{
					// Reuse only when both sockets exist and both ports match; if just one of them
					// is set, new sockets are created over it without discarding.
					if (commandSocket.EndPoint.Port == commandPort && eventSocket.EndPoint.Port == privateEventPort)
						return;

					// The lock is re-entrant on the same thread, so calling the discard method
					// inside it is allowed.
					DiscardPrivateCommunicationSocket();
				}

				// Configure socket
				commandSocket = new ZmqCommandSocket(
					this,
					new IPEndPoint(EndPoint.Address, commandPort),
					OnCommandSocketDataReceived);
				// Forwards busy changes from the command socket as this link's busy state;
				// unhooked again on discard.
				commandSocket.LinkBusyStatusChanged += m_CommandSocket_LinkBusyStatusChanged;

				eventSocket = new ZmqEventSocket(
					this,
					new IPEndPoint(EndPoint.Address, privateEventPort),
					OnEventSocketDataReceived);

				// Initialize
				commandSocket.Initialize();
				eventSocket.Initialize();

				// Both fields are published only after both sockets initialized.
				m_commandSocket = commandSocket;
				m_eventSocket = eventSocket;
			}
		}

		/// <summary>
		///     Discards any previously configured private communication socket
		/// </summary>
		public void DiscardPrivateCommunicationSocket()
		{
			// Cleanup socket
			lock (m_socketLock)
			{
				ZmqCommandSocket commandSocket = m_commandSocket;
				ZmqEventSocket eventSocket = m_eventSocket;

				if (commandSocket != null)
				{
					LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} closing command socket");
					// The handler is removed before closing so a disposed socket cannot raise busy
					// changes on this link.
					commandSocket.LinkBusyStatusChanged -= m_CommandSocket_LinkBusyStatusChanged;
					commandSocket.Close();
					commandSocket.Dispose();
				}

				if (eventSocket != null)
				{
					LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} closing private event socket");
					eventSocket.Close();
					eventSocket.Dispose();
				}

				// Fields are cleared even when only one socket was present.
				m_commandSocket = null;
				m_eventSocket = null;
			}
		}

		/// <summary>
		///     Gets the two configured ports if set, -1 otherwise
		/// </summary>
		public (int commandPort, int privateEventPort) GetConfiguredPrivateCommunicationSocketPorts()
		{
			lock (m_socketLock)
			{
				// Each port is -1 independently when its socket is missing.
				return (m_commandSocket?.EndPoint.Port ?? -1, m_eventSocket?.EndPoint.Port ?? -1);
			}
		}

		/// <summary>
		///     Sends a command over the command socket
		/// </summary>
		/// <param name="command"> Command buffer </param>
		/// <param name="timeout"> Max amount of time to wait for response </param>
		/// <returns> Returns the amount of bytes written on the output </returns>
		public int SendCommand(byte[] command, TimeSpan timeout)
		{
			ZmqCommandSocket commandSocket = m_commandSocket;
			// Reads the field without the lock; a concurrent discard may close this socket while
			// the send runs.
			if (commandSocket == null) return 0;
			var retVal = commandSocket.SendCommand(command, timeout);

			return retVal;
		}

		/// <summary>
		///     Configures the public event socket
		/// </summary>
		/// <param name="port"> Remote port to connect to </param>
		public void ConfigurePublicEventSocket(int port)
		{
			// Unlike the other sockets, the public event socket is only created here;
			// RunPublicEventSocket must be called to initialize it.
			ZmqKeepAliveEventSocket publicEventSocket = m_publicEventSocket;

			// If already configured the given port, ignore it
			if (publicEventSocket != null)
			{
				if (publicEventSocket.EndPoint.Port == port)
					return;

				DiscardPublicEventSocket();
			}

			LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} configuring public event socket");
			m_publicEventSocket = new ZmqKeepAliveEventSocket(
				this,
				new IPEndPoint(EndPoint.Address, port),
				OnPublicEventSocketDataReceived);
		}

		/// <summary>
		///     Halts the public event socket and forces it to be recreated
		/// </summary>
		public void DiscardPublicEventSocket()
		{
			ZmqKeepAliveEventSocket publicEventSocket = m_publicEventSocket;

			if (publicEventSocket == null)
				return;

			LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} discarding public event socket");
			publicEventSocket.Close();
			publicEventSocket.Dispose();
			m_publicEventSocket = null;
		}

		/// <summary>
		///     Gets the public event socket port if configured
		/// </summary>
		public int GetConfiguredPublicEventSocketPort()
		{
			return m_publicEventSocket?.EndPoint.Port ?? -1;
		}

		/// <summary>
		///     Initializes the public event socket
		/// </summary>
		public void RunPublicEventSocket()
		{
			ZmqKeepAliveEventSocket publicEventSocket = m_publicEventSocket;

			if (publicEventSocket == null)
				return;

			LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} initializing public event socket");
			// Each run call initializes the same instance again; StopPublicEventSocket closes it
			// but keeps it for a later run.
			publicEventSocket.Initialize();
		}

		/// <summary>
		///     Closes the public event socket
		/// </summary>
		public void StopPublicEventSocket()
		{
			ZmqKeepAliveEventSocket publicEventSocket = m_publicEventSocket;

			if (publicEventSocket == null)
				return;

			LogManager.WriteNetworkTrace($"ZmqLink {UniqueId} closing public event socket");
			// The socket is not disposed or cleared, so the port stays reported as configured.
			publicEventSocket.Close();
		}
	}
}
