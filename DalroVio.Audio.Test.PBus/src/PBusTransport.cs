using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Tranport class to wrap functionality to access the PBus system.
    /// It includes also the session and connection management.
    /// </summary>
    public class PBusTransport
    {
        private IPEndPoint ip;
        private Socket socket;
        private Socket socketReceiver;
        private UdpClient updCLient;
        private UdpClient updCLientReceiver;
        private IPEndPoint sender;
        private IPEndPoint listner;
        private EndPoint Remote;
        private EndPoint Remote2;
        public PBusEncapsulation m_pbusencapsulation;
        public TaldetecEncapsulation m_taldetecEncapsulation;

        /// <summary>
        /// Set from the constructor's mode argument; it selects the request or response branch
        /// of validateAndParseFrame.
        /// </summary>
        private PBusMode m_mode;
        public bool GetReadData()
        {
            // True when the receiver has bytes queued; this needs a constructor that creates the
            // receiver client.
            if (updCLientReceiver.Client.Available > 0)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Called when a new frame containing a response from the PBUS arrived.
        /// </summary>
        /// <param name="pBusFrameResp">Received frame</param>
        private void respFrameArrived(ref PBusFrameResp pBusFrameResp)
        {
        }

        /// <summary>
        /// Called when a new frame containing a request from the PBUS arrived.
        /// </summary>
        /// <param name="pBusFrameReq">Received frame</param>
        private void reqFrameArrived(ref PBusFrameReq pBusFrameReq)
        {
        }

        /// <summary>
        /// The magic string picks the send path: "WFS" adds the Taldetec wrapper, other values use
        /// the plain socket or broadcast client.
        /// </summary>
        private string m_expectedMagic = "QCA";

        public PBusTransport()
        {
        }

        public PBusTransport(PBusMode mode = PBusMode.Client , int port=8002, string expMGC = "QCA")
        {
            m_pbusencapsulation = new PBusEncapsulation();
            m_taldetecEncapsulation = new TaldetecEncapsulation();
            // This constructor makes only the raw socket, so only the plain send and
            // processPendingData paths work with it.
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            m_expectedMagic = expMGC;
            m_mode = mode;
        }

        public PBusTransport(PBusMode mode = PBusMode.Client)
        {
            m_pbusencapsulation = new PBusEncapsulation();
            m_taldetecEncapsulation = new TaldetecEncapsulation();
            // Sending binds local port 5060; replies are read on the separate receiver bound to
            // 5061.
            ip = new IPEndPoint(IPAddress.Any, 5060); // 5060
            updCLient = new UdpClient(ip);

            // The receiver is bound to one fixed local interface address, so this constructor
            // needs that address on the machine.
            updCLientReceiver = new UdpClient(new IPEndPoint(IPAddress.Parse("192.168.10.1"), 5061));
            // "WFS" makes sendFrame add the Taldetec wrapper and send through the client on port
            // 5060.
            m_expectedMagic = "WFS";
            m_mode = mode;
        }

        public PBusTransport(bool isBroadcast, PBusMode mode = PBusMode.Client, int port = 8002, string expMGC = "QCA", string localIPInterface = "192.168.10.1")
        {
            m_pbusencapsulation = new PBusEncapsulation();

            // Only the receiver client is made here; it both sends broadcasts and receives the
            // replies.
            updCLientReceiver = new UdpClient();

            // Shared address use lets other sockets bind the same port.
            updCLientReceiver.ExclusiveAddressUse = false;
            updCLientReceiver.Client.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.IpTimeToLive, true);
            // Broadcast must be enabled before sending to a broadcast address, or the send fails.
            updCLientReceiver.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            updCLientReceiver.Client.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.DontRoute, 1);

            updCLientReceiver.ExclusiveAddressUse = false;
            updCLientReceiver.EnableBroadcast = true;
            // Replies arrive one port above the destination port, so the receiver binds to port +
            // 1 on the chosen interface.
            updCLientReceiver.Client.Bind(new IPEndPoint(IPAddress.Parse(localIPInterface), port + 1));
            m_mode = mode;


            m_expectedMagic = expMGC;
        }

        public void initializeConnection(string IP_address, int port)
        {
            // set ip and remote
            sender = new IPEndPoint(IPAddress.Parse(IP_address), port);

            // Sends go to this endpoint; processPendingData overwrites it with the sender of each
            // received datagram.
            Remote = sender;
        }

        public void initializeConnectionBroadcast(string IP_address, int port,string localIPInterface = "192.168.10.1")
        {
            // set ip and remote
            sender = new IPEndPoint(IPAddress.Parse(IP_address), port);

            // The listening endpoint is port + 1 on the local interface, matching the broadcast
            // receiver bind.
            listner = new IPEndPoint(IPAddress.Parse(localIPInterface), port + 1);
            Remote = sender;
            Remote2 = listner;
        }

        /// <summary>
        /// The board type argument is not used; the extra endpoint is port + 1 on the remote
        /// address.
        /// </summary>
        public void initializeConnection(string IP_address, int port, string boardType = "WFS")
        {
            // set ip and remote
            sender = new IPEndPoint(IPAddress.Parse(IP_address), port);

            listner = new IPEndPoint(IPAddress.Parse(IP_address), port + 1);
            Remote = sender;
            Remote2 = listner;
        }

        /// <summary>
        /// Close the connection
        /// </summary>
        /// <param name="retmessage">Error message in case the connection has not been closed</param>
        public bool closeConnection(ref string retmessage)
        {
            // Empty on success; on failure it holds the exception message.
            retmessage = "";

            try
            {
                if (updCLient != null)
                {
                    if (updCLient.Client.Connected)
                    {
                        // UDP clients are only connected if Connect was called; otherwise this is
                        // skipped.
                        updCLient.Client.Disconnect(false);
                    }

                    updCLient.Close();
                    updCLient.Dispose();
                }
            }
            catch (Exception e)
            {
                retmessage = e.Message;

                // A failure here returns early, so the receiver is not closed.
                return false;
            }
            try
            {
                if (updCLientReceiver != null)
                {
                    if (updCLientReceiver.Client.Connected)
                    {
                        updCLientReceiver.Client.Disconnect(true);
                    }

                    updCLientReceiver.Close();
                    updCLientReceiver.Dispose();

                    // Cleared so a second call skips the receiver.
                    updCLientReceiver = null;

                }
            }
            catch (Exception e)
            {
                retmessage = e.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Method to send the PBus frame
        /// </summary>
        /// <param name="pbusframereq">Frame to send</param>
        public void sendFrame(ref PBusFrameReq pbusframereq, bool isbroadcast = false)
        {
            // The CRC covers the serialised frame only, before any encapsulation.
            List<byte> outStream = pbusframereq.outByteStream(ref pbusframereq);

            // calculate the CRC
            UInt16 crc = CRC16.calc(0, outStream.ToArray(), outStream.Count);

            // add it to the stream
            outStream.AddRange(BitConverter.GetBytes(crc));

            // encapsulate into the PBus protocol
            List<byte> outStream2 = m_pbusencapsulation.Encapsulate(outStream);
            // The magic set by the constructor decides the send path, so it must match how the
            // transport was built.
            if (m_expectedMagic == "WFS")
            {
                // encapsulate into the Taldetec format
                outStream2 = m_taldetecEncapsulation.Encapsulate(outStream2);

                // send
                updCLient.Client.SendTimeout = 1000;
                updCLient.Client.ReceiveTimeout = 1000;
                // Needs the constructor that creates the client on port 5060; with other
                // constructors it is null.
                updCLient.Send(outStream2.ToArray(), outStream2.Count, (IPEndPoint)Remote);
            }
            else
            {
                if (isbroadcast == true)
                {
                    
                    // Needs the broadcast constructor, which enables broadcast on this client.
                    updCLientReceiver.Client.SendTimeout = 1000;
                    updCLientReceiver.Client.ReceiveTimeout = 1000;
                    updCLientReceiver.Send(outStream2.ToArray(), outStream2.Count, (IPEndPoint)Remote);

                }
                else
                {
                    // Buffers are sized to the frame plus margin so a large firmware chunk fits in
                    // one datagram.
                    socket.SendBufferSize = outStream2.Count + 512;
                    socket.ReceiveBufferSize = outStream2.Count + 512;

                    socket.SendTimeout = 1000;
                    socket.ReceiveTimeout = 1000;

                    // Needs the constructor that creates the raw socket.
                    socket.SendTo(outStream2.ToArray(), outStream2.Count, SocketFlags.None, Remote);
                }
            }
        }

        /// <summary>
        /// Method to send the PBus frame
        /// </summary>
        /// <param name="pbusframeresp">Frame to send</param>
        public void sendFrame(ref PBusFrameResp pbusframeresp)
        {
            List<byte> outStream = pbusframeresp.outByteStream(ref pbusframeresp);

            // calculate the CRC
            UInt16 crc = CRC16.calc(0, outStream.ToArray(), outStream.Count);

            // add it to the stream
            outStream.AddRange(BitConverter.GetBytes(crc));

            // encapsulate into the PBus protocol
            List<byte> outStream2 = m_pbusencapsulation.Encapsulate(outStream);
            // Same CRC and PBus wrapping as a request, but always sent through the raw socket
            // without the Taldetec wrapper.
            socket.SendTo(outStream2.ToArray(), outStream2.Count, SocketFlags.None, Remote);
        }

        /// <summary>
        /// Unpacket the received packet
        /// </summary>
        /// <returns>True if a valid frame has been received, False otherwise</returns>
        public bool processPendingData()
        {
            Byte[] data_tmp;
            // A datagram over 1024 bytes does not fit and ReceiveFrom throws.
            Byte[] data = new Byte[1024];

            int length;
            int recv = socket.Available;

            // wait for some data available but don't wait for ever
            DateTime expTime = DateTime.Now.AddSeconds(5);
            // Polls every 10 ms for up to 5 seconds; false is returned if nothing arrives.
            while ((DateTime.Now < expTime) && (0 == recv))
            {
                Thread.Sleep(10);
                recv = socket.Available;
            }

            // get the data from the receiver FIFO
            if (recv > 0)
            {
                // Overwrites Remote with the sender's address, so later sends go to whoever
                // replied.
                length = socket.ReceiveFrom(data, ref Remote);
            }
            else
            {
                return false;
            }

            // set the data correct size
            data_tmp = new Byte[length];
            System.Array.Copy(data, data_tmp, length);

            // data received from netowrk, as list
            List<byte> data_list = new List<byte>();
            data_list = data_tmp.ToList();

            // extract the header
            List<byte> dataToUnpack = new List<byte>();
            // The PBus wrapper is removed before the CRC check, in the reverse order of sendFrame.
            dataToUnpack = m_pbusencapsulation.ProcessDataToUnpack(data_list);

            // finalize the data analysis
            return validateAndParseFrame(dataToUnpack);
        }



        public bool processPendingDataBroadcast(ref List<List<byte>> fullData)
        {
            Byte[] data_tmp;
            Byte[] data = new Byte[1024];
            fullData = new List<List<byte>>();
            List<bool> Magiclist = new List<bool>();

            int length;


            int recv = 0;

            // wait for the whole receive timeout
            DateTime expTime = DateTime.Now.AddMilliseconds(updCLientReceiver.Client.ReceiveTimeout);
            // recv stays 0 in the loop, so this always waits the full receive timeout to collect
            // every reply.
            while ((DateTime.Now < expTime) && (0 == recv))
            {
                Thread.Sleep(50);
            }
            bool isMagicFound = false;
            recv = updCLientReceiver.Client.Available;

            // get the data from the receiver FIFO
            if (recv > 0)
            {
                while (recv > 0)
                {
                    try
                    {
                        // Each Receive returns one datagram and records its sender in listner.
                        data = updCLientReceiver.Receive(ref listner);
                        length = data.Length;
                    }
                    catch (Exception e)
                    {
                        // On a failed receive length is 0, and an empty frame then reaches the CRC
                        // check.
                        length = 0;
                    }

                    // set the data correct size
                    data_tmp = new Byte[length];
                    System.Array.Copy(data, data_tmp, length);

                    // data received from netowrk, as list
                    List<byte> data_list = new List<byte>();
                    data_list = data_tmp.ToList();

                    // extract the header
                    List<byte> dataToUnpack = new List<byte>();
                    dataToUnpack = m_pbusencapsulation.ProcessDataToUnpack(data_list);

                    // finalize the data analysis
                    isMagicFound = validateAndParseFrame(dataToUnpack);
                    // Every datagram's result is kept so the return reflects whether any of them
                    // was valid.
                    Magiclist.Add(isMagicFound);


                    // Only frames that passed the CRC and format checks are returned to the
                    // caller, CRC already removed.
                    if (isMagicFound)
                    {
                        fullData.Add(new List<byte>());

                        foreach (byte value in dataToUnpack)
                        {
                            fullData.Last().Add(value);
                        }
                    }
                    // Loops until the receiver queue is empty, so replies that come after the last
                    // check are missed.
                    recv = updCLientReceiver.Client.Available;

                }


                    
            }
            else
            {
                return false;
            }

            foreach (bool boolvalue in Magiclist)
            {
                isMagicFound |= boolvalue;
            }
            // True when at least one received frame was valid.
            return isMagicFound;
        }

        public bool processPendingDataTaldetec()
        {
            byte[] data_tmp;
            byte[] data = new byte[1024];

            int length;
            int recv = updCLientReceiver.Client.Available;

            // wait for some data available but don't wait for ever
            DateTime expTime = DateTime.Now.AddSeconds(5);
            while ((DateTime.Now < expTime) && (0 == recv))
            {
                // Polls every 50 ms for up to 5 seconds; false is returned if nothing arrives.
                Thread.Sleep(50);
                recv = updCLientReceiver.Client.Available;
            }
            List<byte> data_list;
            List<byte> dataToUnpack;
            // get the data from the receiver FIFO
            if (recv > 0)
            {
                IPEndPoint ipendp = new IPEndPoint(IPAddress.Any,5061);
                try
                {
                    data = updCLientReceiver.Receive(ref ipendp);
                    length = data.Length;
                }
                catch (Exception e)
                {
                    length = 0;
                }

            }
            else
            {
                return false;
            }

            // set the data correct size
            data_tmp = new Byte[length];
            System.Array.Copy(data, data_tmp, length);
            
            // data received from netowrk, as list
            data_list = new List<byte>();
            data_list = data_tmp.ToList();
            
            // extract the Taldetec header
            dataToUnpack = new List<byte>();
            // The outer Taldetec wrapper is removed first, then the PBus wrapper, reversing
            // sendFrame.
            dataToUnpack = m_taldetecEncapsulation.ProcessDataToUnpack(data_list);
            
            // extract the PBUS header
            dataToUnpack = m_pbusencapsulation.ProcessDataToUnpack(dataToUnpack);

            // finalize the data analysis
            return validateAndParseFrame(dataToUnpack);
        }

        public bool validateAndParseFrame(List<byte> data)
        {
            // The last two bytes are the CRC appended by the sender in host byte order; a frame
            // under 2 bytes throws.
            List<byte> crcInHth = new List<byte>(2);
            crcInHth.Add(data[data.Count - 2]);
            crcInHth.Add(data[data.Count - 1]);
            // The CRC bytes are removed from the caller's list, so the list given back holds only
            // the frame.
            data.RemoveRange(data.Count - 2, 2);

            // calculate the CRC of the stream
            UInt16 crcInHtheEndianess = BitConverter.ToUInt16(crcInHth.ToArray(), 0);
            // The CRC is recomputed with the same seed 0 used when sending.
            UInt16 crc = CRC16.calc(0, data.ToArray(), data.Count);

            // check the CRC
            if (crcInHtheEndianess != crc)
            {
                return false;
            }

            // depending by the mode 
            if (PBusMode.Client == m_mode)
            {
                // build a frame
                PBusFrameResp pbusFrameResp = new PBusFrameResp();
                // Replies must carry the magic given to the constructor.
                if (pbusFrameResp.inByteStream(data , ref pbusFrameResp,m_expectedMagic) == false)
                {
                    // unlike the required format
                    return false;
                }
                // Perform all the action expected on arrived frame.
                this.respFrameArrived(ref pbusFrameResp);
            }
            else
            {
                // build a frame
                PBusFrameReq pbusFrameReq = new PBusFrameReq();
                // Requests are always checked against "QCA", whatever magic was set.
                if (pbusFrameReq.inByteStream(data, ref pbusFrameReq, "QCA") == false)
                {
                    // unlike the required format
                    return false;
                }
                // Perform all the action expected on arrived frame.
                this.reqFrameArrived(ref pbusFrameReq);
            }

            return true;
        }
    }
}
