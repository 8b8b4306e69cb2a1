/*
 * Drives one serial port as a single shared, half-duplex link: it opens the port on start,
 * forwards incoming bytes to the base receive handler, writes outgoing data, and closes everything
 * on stop. A port error closes the port and arms a one-shot timer that retries every two seconds
 * while the manager runs, publishing a new link when the port reopens. A reader-writer lock on the
 * running flag keeps start and stop exclusive of sends and reconnects, while m_timerSyncRoot
 * guards the port and timer during reconnection. GetReconnector captures the settings so an equal
 * manager can be rebuilt for a matching port name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Network.Abstraction.Serial
{
	using System.IO.Ports;

	public class SerialLinkManager : LinkManager, ISerialLinkManager
	{
		private const int AUTO_RECONNECT_DELAY = 2000;

		private readonly ThreadSafe<bool> m_isRunning;
		/// <summary>
		/// True while a reconnect is pending, so further communication failures skip rearming the
		/// timer; OnReconnect either clears it or rearms the timer itself.
		/// </summary>
		private bool m_autoReconnecting;
		private DateTime m_lastClose;
		private SerialPort m_port;
		private Timer m_reconnectTimer;

		public int BaudRate { get; }

		public override Link BroadcastLink => Link;

		public int DataBits { get; }

		public bool IsPortOpen
		{
			get
			{
				var port = m_port;
				if (port == null) return false;
				// Reading IsOpen can throw on a failed port; that is treated as a lost connection,
				// which closes the port and starts reconnection.
				try
				{
					return port.IsOpen;
				}
				catch (Exception)
				{
					OnPortCommunicationFailed();
					return false;
				}
			}
		}

		public override bool IsRunning => m_isRunning.Value;

		public SerialLink Link { get; private set; }

		public override LinkKind LinksKind => LinkKind.Shared;

		public override CommunicationMode LinksMode => CommunicationMode.HalfDuplex;

		public Parity Parity { get; }

		public string SerialPortName { get; }

		public StopBits StopBits { get; }

		public int Timeout { get; }

		public SerialLinkManager(string portName)
			: this(portName, 19200, Parity.None, 8, StopBits.One, 3000)
		{
		}

		public SerialLinkManager(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, int timeout)
			: base(portName)
		{
			if (string.IsNullOrEmpty(portName))
				throw new ArgumentNullException(nameof(portName));
			if (timeout < 0)
				throw new ArgumentOutOfRangeException(
					nameof(timeout),
					"The value must be greater than or equal to zero");

			SerialPortName = portName;
			BaudRate = baudRate;
			Parity = parity;
			DataBits = dataBits;
			StopBits = stopBits;
			Timeout = timeout;

			m_lastClose = DateTime.MinValue;
			m_isRunning = new ThreadSafe<bool>(false);

			// The port is created here but not opened; createPort returns null when the name is
			// not among the system's port names, which OnStart tolerates.
			m_port = createPort();
			m_autoReconnecting = false;
			m_reconnectTimer = null;
		}

		private readonly object m_sendSyncRoot = new object();
		private readonly object m_timerSyncRoot = new object();

		private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			var received = false;
			var bytesReceived = 0;
			byte[] data = null;

			try
			{
				// Reads what is buffered when the event fires; bytesReceived may be less than the
				// array length, so only that count is passed on. A read error closes the port and
				// nothing is forwarded.
				var port = m_port;
				if (port != null)
				{
					var bytesToRead = port.BytesToRead;
					data = new byte[bytesToRead];
					bytesReceived = port.Read(data, 0, bytesToRead);
					received = true;
				}
			}
			catch (Exception)
			{
				OnPortCommunicationFailed();
			}

			var link = Link;

			if (link == null || !received || data == null)
			{
				return;
			}

			OnReceived(link, data, 0, bytesReceived);
		}

		private void closePort()
		{
			// The field is cleared first so other threads stop using the port at once; discarding
			// buffers and disposing run on the thread pool, so this call does not wait on the port
			// inside locks or the DataReceived handler.
			var port = m_port;
			m_port = null;

			if (port == null)
			{
				return;
			}

			try
			{
				m_lastClose = DateTime.Now;
				ThreadPool.QueueUserWorkItem(
					p =>
					{
						var sp = (SerialPort)p;
						if (sp == null)
						{
							return;
						}

						if (sp.IsOpen)
						{
							try
							{
								sp.DiscardInBuffer();
								sp.DiscardOutBuffer();
							}
							catch (System.IO.IOException)
							{
							}
						}

						try
						{
							sp.Dispose();
						}
						catch (Exception ex)
						{
							LogManager.WriteError(ex.GetLogMessage("Exception while disposing port " + sp.PortName));
						}

						sp.DataReceived -= OnDataReceived;
					},
					port);
			}
			catch (Exception)
			{
			}
		}

		private SerialPort createPort()
		{
			try
			{
				var portNames = SerialPort.GetPortNames();
				if (portNames.Contains(SerialPortName))
				{
					var port = new SerialPort(SerialPortName, BaudRate, Parity, DataBits, StopBits)
					{ ReadTimeout = Timeout };

					port.DataReceived += OnDataReceived;

					return port;
				}
			}
			catch (Exception)
			{
			}

			return null;
		}

		private void OnPortCommunicationFailed()
		{
			closePort();
			if (!m_autoReconnecting)
			{
				startReconnectTimer();
			}
		}

		private void OnReconnect(object obj)
		{
			var success = false;
			SerialLink serialLink = null;
			using (var readToken = m_isRunning.Lock.CreateReadToken())
			{
				readToken.Acquire();
				lock (m_timerSyncRoot)
				{
					// Does nothing when a port already exists. A successful open publishes a new
					// link, and OnLinkConnected is raised only after both locks are released; a
					// failed attempt rearms the timer while the manager is still running.
					var port = m_port;
					if (port == null)
					{
						port = createPort();
						if (port != null)
						{
							m_port = port;
							success = openPort(port);
							if (success)
							{
								Link = serialLink = new SerialLink(port.PortName, this);
							}
							else
							{
								closePort();
							}
							m_autoReconnecting = false;
						}

						if (m_isRunning.Value && !success)
						{
							startReconnectTimer();
						}
						else
						{
							m_autoReconnecting = false;
						}
					}
				}
			}

			if (success && serialLink != null)
			{
				OnLinkConnected(serialLink);
			}
		}

		private bool openPort([NotNullWhen(true)] SerialPort? port)
		{
			try
			{
				if (port != null)
				{
					if (!port.IsOpen)
					{
						port.Open();
						// Suppressing finalization of the port and its stream stops the garbage
						// collector's finalizer from closing them; disposal goes through closePort
						// instead.
						GC.SuppressFinalize(port);
						GC.SuppressFinalize(port.BaseStream);
					}

					return true;
				}
			}
			catch (Exception)
			{
				OnPortCommunicationFailed();
			}

			return false;
		}

		private void startReconnectTimer()
		{
			lock (m_timerSyncRoot)
			{
				var timer = m_reconnectTimer;
				// The timer is created once and fires one time per Change call; a failed attempt
				// calls this method again, which rearms the existing timer.
				if (timer == null)
				{
					timer = new Timer(OnReconnect, null, -1, -1);
					m_reconnectTimer = timer;
				}
				m_autoReconnecting = true;
				timer.Change(AUTO_RECONNECT_DELAY, -1);
			}
		}

		private void stopReconnectTimer()
		{
			lock (m_timerSyncRoot)
			{
				var timer = m_reconnectTimer;
				if (timer != null)
				{
					m_reconnectTimer = null;
					timer.Change(-1, -1);
					m_autoReconnecting = false;
				}
			}
		}

		protected override bool OnSend(Link to, byte[] data, int offset, int count, TimeSpan timeout, OutgoingMessage message)
		{
			using (var readToken = m_isRunning.Lock.CreateReadToken())
			{
				readToken.Acquire();

				// Sends take a read token, so several can hold it at once and this lock serializes
				// their writes. A send to any link other than the current one fails without
				// touching the port, and a missing or closed port starts reconnection and returns
				// false.
				lock (m_sendSyncRoot)
				{
					if (to != Link)
					{
						return false;
					}

					try
					{
						var port = m_port;
						if (m_isRunning.Value && port != null && port.IsOpen)
						{
							port.Write(data, offset, count);
							return true;
						}

						OnPortCommunicationFailed();
					}
					catch (Exception)
					{
						OnPortCommunicationFailed();
					}
				}
			}

			return false;
		}

		protected override bool OnStart()
		{
			var started = false;
			var connected = false;
			SerialLink serialLink = null;

			using (var writeToken = m_isRunning.Lock.CreateWriteToken())
			{
				writeToken.Acquire();
				// Starting twice returns false. The manager counts as running even when the port
				// cannot be opened; then the reconnect timer is armed instead of raising
				// OnLinkConnected, which happens outside the write lock.
				if (!m_isRunning.Value)
				{
					var port = createPort();
					m_port = port;

					if (openPort(port))
					{
						connected = true;
						Link = serialLink = new SerialLink(port.PortName, this);
					}
					else
					{
						connected = false;
						closePort();
					}

					m_isRunning.Value = true;
					started = true;
				}
			}

			if (started)
			{
				if (connected && serialLink != null)
				{
					OnLinkConnected(serialLink);
				}
				else
				{
					startReconnectTimer();
				}
			}

			return started;
		}

		protected override bool OnStop()
		{
			var stopped = false;
			SerialLink serialLink = null;

			using (var writeToken = m_isRunning.Lock.CreateWriteToken())
			{
				writeToken.Acquire();

				// The link is captured before it is cleared so OnLinkDisconnected can report it
				// after the lock is released; a second stop returns false.
				if (m_isRunning.Value)
				{
					serialLink = Link;
					closePort();
					stopReconnectTimer();
					Link = null;
					m_isRunning.Value = false;
					stopped = true;
				}
			}

			if (stopped && serialLink != null)
			{
				OnLinkDisconnected(serialLink);
			}

			return stopped;
		}

		public override LinkManagerReconnector GetReconnector()
		{
			return new Reconnector(SerialPortName, BaudRate, Parity, DataBits, StopBits, Timeout);
		}

		protected class Reconnector : LinkManagerReconnector
		{
			public int BaudRate { get; }

			public int DataBits { get; }

			public Parity Parity { get; }

			public StopBits StopBits { get; }

			public int Timeout { get; }

			public Reconnector(string serialPortName, int baudRate, Parity parity, int dataBits, StopBits stopBits, int timeout)
				: base(serialPortName)
			{
				BaudRate = baudRate;
				Parity = parity;
				DataBits = dataBits;
				StopBits = stopBits;
				Timeout = timeout;
			}

			public override bool IsMyCommunicationInterface(Infos.InterfaceInfo interfaceInfo)
			{
				var serialInterfaceInfo = interfaceInfo as Infos.SerialInterfaceInfo;
				// Matches only serial interface info whose port name equals the name this
				// reconnector was built with.
				return serialInterfaceInfo != null && serialInterfaceInfo.PortName == UniqueId;
			}

			public override LinkManager Reconnect(Infos.InterfaceInfo interfaceInfo)
			{
				// Builds a new, not yet started manager with the captured settings; the interface
				// info argument is not consulted.
				return new SerialLinkManager(UniqueId, BaudRate, Parity, DataBits, StopBits, Timeout);
			}
		}
	}
}
