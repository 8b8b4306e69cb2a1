/*
 * Finds Smaart devices on the local network and runs request/response commands against one of them
 * over a single TCP connection. Discovery broadcasts a UDP ping from every active IPv4 Ethernet or
 * Wi-Fi address, while a background task accepts TCP connections on the same port. Each peer that
 * sends back a valid ping adds its address and the port named in that ping to an observable list,
 * until a five-second timer ends the listening. Connect, Disconnect, ClearReceiveBuffer,
 * ExecuteCommand and Dispose all use one lock, so only one exchange runs on the connection at a
 * time. Changes to the connection state are raised through INotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using DalroVio.SmaartProtocol.Messages;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using DalroVio.SmaartProtocol.Commands;
using System.Timers;
using DalroVio.SmaartProtocol.Operations;
using System.ComponentModel;
using System.Net.NetworkInformation;

namespace DalroVio.SmaartProtocol
{
    /// <summary>
    /// Owns the discovery listener and the command TcpClient, and replaces that client on every
    /// Connect call.
    /// </summary>
    public class SmaartCommunicationManager: IDisposable, INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used three ways: the TCP listener binds it, each UDP sender binds it, and the outgoing
        /// ping carries it so devices know where to reply.
        /// </summary>
        private const int LISTEN_PORT = 25013;


        /// <summary>
        /// Smaart devices received on the listening port used for discovery.
        /// </summary>
        public ObservableCollection<IPEndPoint> DiscoveredSmaartDevices { get; private set; }

        private readonly System.Timers.Timer m_discoveryTimer;
        private readonly TcpListener m_tcpListener;
        /// <summary>
        /// Set by the listening loop and cleared by the timer, by an exception in the loop, or by
        /// Dispose; while it stays true, a new discovery call does not start a second listener
        /// task.
        /// </summary>
        private bool m_isListening;
        /// <summary>
        /// Last Connected value seen by the Connected getter, kept so PropertyChanged fires only
        /// when that value differs.
        /// </summary>
        private bool m_lastConnectedStatus;
        /// <summary>
        /// TcpClient used for sapi communication with Smaart.
        /// </summary>
        private TcpClient m_sapiClient;

        public IPEndPoint ConnectedEndPoint
        {
            get
            {
                if (m_sapiClient == null || m_sapiClient.Client == null)
                {
                    return null;
                }
                else
                {
                    return (IPEndPoint)m_sapiClient.Client.RemoteEndPoint;
                }
            }
        }

        /// <summary>
        /// Held around every read or write on m_sapiClient so that one command's request and reply
        /// cannot interleave with another's.
        /// </summary>
        private readonly object m_synchNetworkOperations = new object();

        public bool Connected 
        {
            get 
            {
                // Reading this property raises the change event as a side effect whenever the
                // socket state has changed since the last read.
                if (m_lastConnectedStatus != m_sapiClient.Connected)
                {
                    m_lastConnectedStatus = m_sapiClient.Connected;
                    NotifyPropertyChanged("Connected");
                }
                return m_sapiClient.Connected;
            }
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="SmaartCommunicationManager"/> class.
        /// </summary>
        public SmaartCommunicationManager()
        {
            m_tcpListener = new TcpListener(new IPEndPoint(IPAddress.Any, LISTEN_PORT));
            DiscoveredSmaartDevices = new ObservableCollection<IPEndPoint>();
            m_sapiClient = new TcpClient();
            // Both timeouts are in milliseconds; Connect sets the same values again on each new
            // client.
            m_sapiClient.Client.ReceiveTimeout = 4000;
            m_sapiClient.Client.SendTimeout = 4000;
            // Fires 5000 ms after DiscoverySapi starts it and closes the discovery window.
            m_discoveryTimer = new System.Timers.Timer(5000);
            m_discoveryTimer.Elapsed += this.m_discoveryTimer_Elapsed;
        }

        /// <summary>
        /// Method called when the discovery listening has stopped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_discoveryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped here, so the window ends once per discovery call and is started again only
            // by the next call.
            m_discoveryTimer.Stop();
            m_isListening = false;
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Listen to discovery port for Smaart devices.
        /// </summary>
        private void startListenForDiscovery()
        {
            // The loop sleeps 200 ms per pass and checks Pending before accepting, so
            // AcceptTcpClient never blocks and a cleared flag ends the loop within about one pass.
            m_tcpListener.Start();
            m_isListening = true;

            while (m_isListening)
            {
                try
                {
                    Thread.Sleep(200);
                    if (!m_tcpListener.Pending()) { continue; }

                    TcpClient tcpClient = m_tcpListener.AcceptTcpClient();
                    if (!tcpClient.Connected) { continue; }

                    EndPoint remoteEndpoint = tcpClient.Client.RemoteEndPoint;

                    byte[] msgBuffer = new byte[tcpClient.ReceiveBufferSize];
                    using (NetworkStream networkStream = tcpClient.GetStream())
                    {
                        // Only one Read is made, so the ping must arrive in the first segment; the
                        // stream is disposed right after it.
                        networkStream.Read(msgBuffer, 0, tcpClient.ReceiveBufferSize);
                    }

                    SAPI_PING ping = new SAPI_PING();
                    // Connections whose data is not a valid ping are dropped without stopping the
                    // loop.
                    if (!ping.ReadBytes(msgBuffer))
                    {
                        continue;
                    }

                    // The reply gives the address, and the ping body gives the command port, which
                    // can differ from the port the reply came from.
                    IPEndPoint sapiDevice = new IPEndPoint(((IPEndPoint)remoteEndpoint).Address, (int)ping.Port);

                    // The list is locked because it is cleared from the caller's thread while this
                    // task adds to it; Contains keeps a device that answers twice from being
                    // listed twice.
                    lock (DiscoveredSmaartDevices)
                    {
                        if (!DiscoveredSmaartDevices.Contains(sapiDevice))
                        {
                            DiscoveredSmaartDevices.Add(sapiDevice);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure ends the whole discovery window, not just the current
                    // connection.
                    this.m_isListening = false;
                }
            }
            m_tcpListener.Stop();
        }

        /// <summary>
        /// Clears the receive buffer of the sapi TcpClient.
        /// </summary>
        public void ClearReceiveBuffer()
        {
            if (!this.Connected) { return; }

            lock (m_synchNetworkOperations)
            {
                byte[] buff = new byte[16000];

                // Poll takes microseconds, so this waits up to 10 ms, and at most one Receive of
                // up to 16000 bytes is discarded.
                if (m_sapiClient.Client.Poll(10000, SelectMode.SelectRead) == true)
                {
                    m_sapiClient.Client.Receive(buff);
                }
            }
        }

        /// <summary>
        /// Instantiates a new sapi tcp client and connects to the smaart device at the given ip.
        /// </summary>
        /// <param name="ip"></param>
        public bool Connect(IPEndPoint ip)
        {
            lock (m_synchNetworkOperations)
            {
                // The old client is closed and replaced because a closed TcpClient cannot be
                // reconnected.
                m_sapiClient.Close();
                m_sapiClient = new TcpClient();
                m_sapiClient.Client.ReceiveTimeout = 4000;
                m_sapiClient.Client.SendTimeout = 4000;

                try
                {
                    // A failed connect is swallowed, so the method reports failure only through
                    // the false Connected value it returns.
                    m_sapiClient.Connect(ip);
                }
                catch (SocketException)
                {
                }
            }

            // Raised even when the state did not change, so bound views refresh the endpoint as
            // well.
            NotifyPropertyChanged("Connected");
            NotifyPropertyChanged("ConnectedEndPoint");

            return this.Connected;
        }

        /// <summary>
        /// Disconnects the sapi TcpClient from the connected smaart device.
        /// </summary>
        public void Disconnect()
        {
            if (!this.Connected) { return; }

            lock (m_synchNetworkOperations)
            {
                // The false argument means the socket cannot be reused; a later Connect builds a
                // new client instead.
                m_sapiClient.Client.Disconnect(false);
            }

            NotifyPropertyChanged("Connected");
            NotifyPropertyChanged("ConnectedEndPoint");
        }

        /// <summary>
        /// Performs a discovery of remote smaart instances and saves all remote endpoints that resides on the network.
        /// Also starts a listener to accept discovery responses from the smaart dvice for five seconds in the background.
        /// </summary>
        public void DiscoverySapi()
        {
            // Clearing first means the list holds only the devices that answer this round.
            lock (DiscoveredSmaartDevices)
            {
                DiscoveredSmaartDevices.Clear();
            }

            if (!this.m_isListening)
            {
                Task listenTask = new Task(this.startListenForDiscovery);
                listenTask.Start();
            }


            // Only interfaces that are up and of type Ethernet or Wireless80211 are used, and of
            // those only their IPv4 unicast addresses.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces().Where(current => current.OperationalStatus == OperationalStatus.Up && (current.NetworkInterfaceType == NetworkInterfaceType.Ethernet || current.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)))
            {
                foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses.Where(a => a != null && a.Address != null && a.Address.AddressFamily == AddressFamily.InterNetwork))
                {
                    //send discovery message.
                    UdpClient udpClient = new UdpClient(new IPEndPoint(a.Address, LISTEN_PORT));
                    // Sent to the limited broadcast address, so only the local segment of each
                    // interface is reached.
                    IPEndPoint destIp = new IPEndPoint(IPAddress.Broadcast, (int)SAPIConstants.SAPI_PING_PORT);
                    SAPI_PING message = new SAPI_PING(LISTEN_PORT);
                    Byte[] bmsg = message.GetBytes();
                    udpClient.Send(bmsg, bmsg.Length, destIp);
                    udpClient.Close();
                }
            }
            // Started after the pings are sent, so the five seconds count from the last send.
            m_discoveryTimer.Start();
        }

        /// <summary>
        /// Executes an echo command on the sapi TcpClient.
        /// </summary>
        /// <returns></returns>
        public BaseSapiOperation Echo()
        {
            // Sends an echo that asks for polar averaging form, which lets a caller check that the
            // link answers.
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("AvgForm", DalroVio.SmaartProtocol.Enums.SAPI_AVGFORM.SapiAvgFormPolar);
            EchoCommand echoCommand = new EchoCommand(args);
            return this.ExecuteCommand(echoCommand);
        }

        /// <summary>
        /// Executes a command on the sapi TcpClient.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public BaseSapiOperation ExecuteCommand(BaseSapiCommand command)
        {
            // Returns null when there is no connection, when the socket is not writable within 10
            // ms, when the header does not parse, when a body read times out, or on a
            // SocketException.
            if (!this.Connected) { return null; }
            try
            {

                List<byte> allData = new List<byte>();
                DalroVio.SmaartProtocol.MessageParts.SAPI_PACKETHDR packageHeader = new DalroVio.SmaartProtocol.MessageParts.SAPI_PACKETHDR();
                byte[] headerBuff = new byte[MessageParts.SAPI_PACKETHDR.SIZE];
                int readDataSize = 0;
                lock (m_synchNetworkOperations)
                {
                    if (!m_sapiClient.Client.Poll(10000, SelectMode.SelectWrite)) { return null; }
                    m_sapiClient.Client.Send(command.Message.GetBytes());

                    // A single Receive is expected to fill the fixed-size header buffer before
                    // ReadBytes checks it.
                    m_sapiClient.Client.Receive(headerBuff);
                    if (!packageHeader.ReadBytes(headerBuff))
                    {
                        // Monitor locks are reentrant, so calling ClearReceiveBuffer while holding
                        // the lock does not deadlock.
                        ClearReceiveBuffer();
                        return null;
                    }

                    allData.AddRange(headerBuff);
                    // Only body bytes are counted, so the header already read does not count
                    // toward PacketSize.
                    while (readDataSize < packageHeader.PacketSize)
                    {
                        // Each chunk is the smaller of the bytes still owed and the client buffer
                        // size; with PacketSize 100 and 60 bytes received first, the next buffer
                        // is 40 bytes.
                        byte[] buff = new byte[Math.Min(packageHeader.PacketSize - readDataSize, m_sapiClient.ReceiveBufferSize)];
                        // ReceiveTimeout is in milliseconds and Poll takes microseconds, so 4000
                        // becomes a 4-second wait.
                        if (!m_sapiClient.Client.Poll(m_sapiClient.Client.ReceiveTimeout * 1000, SelectMode.SelectRead)) { return null; }
                        int readed = m_sapiClient.Client.Receive(buff);
                        readDataSize += readed;
                        allData.AddRange(buff.Take(readed));
                    }

                    // The response is parsed from the header and body together.
                    BaseSapiOperation response = command.GenerateResponseOperation(allData.ToArray());
                    if (!response.IsValid)
                    {
                        //there are garbage on the receive buffer, so clean it up.
                        ClearReceiveBuffer();
                    }

                    return response;
                }
            }
            catch (SocketException)
            {
                return null;
            }
        }


        #region IDisposable implementation

        public void Dispose()
        {
            // Clearing the flag lets a running discovery loop exit on its next pass and stop the
            // listener.
            this.m_isListening = false;
            lock (m_synchNetworkOperations)
            {
                m_sapiClient.Close();
            }
        }

        #endregion
    }
}
