using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.CurvesAnalyzer.Interfaces;
using DalroVio.CurvesAnalyzer.Models;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Interfaces;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol
{
    /// <summary>
    /// A Smaart program reached over one of its binary protocols (SAPI, DAPI) as a curves analyzer.
    /// Discovery broadcasts the protocol's ping and collects the answers on ListenPort for five
    /// seconds; an endpoint's Id is "address:port" of the program's command socket, which Connect
    /// opens. Commands and replies travel behind the protocol's packet header.
    /// </summary>
    public abstract class BaseSmaartCurvesAnalyzer : BaseCurvesAnalyzer
    {
        private const int DISCOVERY_TIME_MS = 5000;
        private const int SOCKET_TIMEOUT_MS = 4000;

        private readonly object m_synchNetworkOperations = new object();
        private TcpClient m_client;
        private bool m_isListening;

        /// <summary>
        /// Local port on which the answers to the discovery ping arrive.
        /// </summary>
        protected abstract uint ListenPort { get; }

        protected abstract ISmaartPacketHeader GetNewPacketHeader();

        protected abstract ISmaartPingMessage GetNewPingMessageIstance(uint port);

        /// <summary>
        /// Remote port the discovery ping is broadcast to.
        /// </summary>
        protected abstract int GetPingPort();

        public abstract BaseSmaartParameterConverter GetParameterConverter();

        public override bool Connect(IAnalyzerEndpoint endpoint)
        {
            if (endpoint == null || !IPEndPoint.TryParse(endpoint.Id, out IPEndPoint address))
            {
                return false;
            }

            lock (m_synchNetworkOperations)
            {
                m_client?.Close();
                m_client = new TcpClient();
                m_client.Client.ReceiveTimeout = SOCKET_TIMEOUT_MS;
                m_client.Client.SendTimeout = SOCKET_TIMEOUT_MS;
                try
                {
                    m_client.Connect(address);
                }
                catch (SocketException)
                {
                    m_client.Close();
                    m_client = null;
                    ConnectedEndpoint = null;
                    return false;
                }
            }

            ConnectedEndpoint = endpoint;
            return true;
        }

        public override bool Disconnect()
        {
            lock (m_synchNetworkOperations)
            {
                m_client?.Close();
                m_client = null;
            }
            ConnectedEndpoint = null;
            return true;
        }

        /// <summary>
        /// Clears the endpoints found before, then pings every active IPv4 Ethernet or Wi-Fi
        /// interface; the answers are added to DiscoveredEndpoints in the background.
        /// </summary>
        public override void Discovery()
        {
            DiscoveredEndpoints.Clear();

            if (!m_isListening)
            {
                m_isListening = true;
                Task.Run(listenForDiscovery);
            }

            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces().Where(current => current.OperationalStatus == OperationalStatus.Up && (current.NetworkInterfaceType == NetworkInterfaceType.Ethernet || current.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)))
            {
                foreach (UnicastIPAddressInformation a in ni.GetIPProperties().UnicastAddresses.Where(a => a?.Address != null && a.Address.AddressFamily == AddressFamily.InterNetwork))
                {
                    try
                    {
                        using (var udpClient = new UdpClient(new IPEndPoint(a.Address, 0)) { EnableBroadcast = true })
                        {
                            byte[] ping = GetNewPingMessageIstance(ListenPort).GetBytes();
                            udpClient.Send(ping, ping.Length, new IPEndPoint(IPAddress.Broadcast, GetPingPort()));
                        }
                    }
                    catch (SocketException)
                    {
                        // An interface that refuses the broadcast is skipped.
                    }
                }
            }
        }

        /// <summary>
        /// Accepts the answers to the ping for DISCOVERY_TIME_MS: each one is the ping message
        /// carrying the port of the program's command socket.
        /// </summary>
        private void listenForDiscovery()
        {
            var listener = new TcpListener(IPAddress.Any, (int)ListenPort);
            try
            {
                listener.Start();
                var end = DateTime.UtcNow.AddMilliseconds(DISCOVERY_TIME_MS);
                while (DateTime.UtcNow < end)
                {
                    if (!listener.Pending())
                    {
                        Thread.Sleep(200);
                        continue;
                    }

                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        client.ReceiveTimeout = SOCKET_TIMEOUT_MS;
                        var buffer = new byte[64];
                        int read = client.GetStream().Read(buffer, 0, buffer.Length);
                        ISmaartPingMessage ping = GetNewPingMessageIstance(0);
                        if (!ping.ReadBytes(buffer.Take(read).ToArray()))
                        {
                            continue;
                        }

                        var address = new IPEndPoint(((IPEndPoint)client.Client.RemoteEndPoint).Address, (int)ping.Port);
                        if (!DiscoveredEndpoints.Any(e => e.Id == address.ToString()))
                        {
                            DiscoveredEndpoints.Add(new AnalyzerEndpoint(address.ToString(), address.ToString()));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The port is taken or the network went away: the discovery ends with what it has.
            }
            finally
            {
                listener.Stop();
                m_isListening = false;
            }
        }

        /// <summary>
        /// Sends the command and reads the reply. Null when not connected or the socket fails;
        /// otherwise the command's operation, invalid when the reply does not read, answers another
        /// command or has a value of the wrong type.
        /// </summary>
        public BaseSmaartOperation ExecuteCommand(BaseSmaartCommand command)
        {
            lock (m_synchNetworkOperations)
            {
                if (m_client == null || !m_client.Connected)
                {
                    return null;
                }

                try
                {
                    Socket socket = m_client.Client;
                    socket.Send(command.Message.GetBytes(GetNewPacketHeader()));

                    ISmaartPacketHeader header = GetNewPacketHeader();
                    byte[] headerBytes = receive(socket, header.GetBytes().Length);
                    if (headerBytes == null || !header.ReadBytes(headerBytes))
                    {
                        clearReceiveBuffer(socket);
                        return null;
                    }

                    byte[] body = receive(socket, header.PacketSize);
                    if (body == null)
                    {
                        return null;
                    }

                    var message = new SAPI_MESSAGE();
                    bool isValid = message.ReadBytes(headerBytes.Concat(body).ToArray(), GetNewPacketHeader())
                                   && (int)message.Command == command.CommandId
                                   && message.ConvertParameters(GetParameterConverter());

                    BaseSmaartOperation operation = command.GenerateResponseOperation(message, isValid);
                    if (!operation.IsValid)
                    {
                        clearReceiveBuffer(socket);
                    }
                    return operation;
                }
                catch (SocketException)
                {
                    return null;
                }
                catch (ObjectDisposedException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Null when the reply is not a T.
        /// </summary>
        public T ExecuteCommand<T>(BaseSmaartCommand command) where T : BaseSmaartOperation
        {
            return ExecuteCommand(command) as T;
        }

        /// <summary>
        /// Null when the peer closes the socket before count bytes arrive.
        /// </summary>
        private static byte[] receive(Socket socket, int count)
        {
            var bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = socket.Receive(bytes, read, count - read, SocketFlags.None);
                if (n == 0)
                {
                    return null;
                }
                read += n;
            }
            return bytes;
        }

        /// <summary>
        /// Drops what is left of a reply that could not be read.
        /// </summary>
        private static void clearReceiveBuffer(Socket socket)
        {
            var buffer = new byte[16000];
            while (socket.Poll(10000, SelectMode.SelectRead) && socket.Available > 0)
            {
                socket.Receive(buffer);
            }
        }

        protected override void DisposeManagedResources()
        {
            Disconnect();
            base.DisposeManagedResources();
        }
    }
}
