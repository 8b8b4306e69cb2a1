using System;
using DalroVio.SmaartProtocol.Interfaces;

namespace DalroVio.SmaartProtocol.Messages
{
    /// <summary>
    /// Discovery datagram: the protocol's ping signature and a port, both 32-bit little-endian.
    /// The client broadcasts it with the port it listens on; Smaart answers with the port of its
    /// command socket.
    /// </summary>
    public abstract class BaseSmaartPingMessage : ISmaartPingMessage
    {
        public const int SIZE = 8;

        public abstract uint Signature { get; }

        public uint Port { get; private set; }

        protected BaseSmaartPingMessage(uint port)
        {
            this.Port = port;
        }

        public byte[] GetBytes()
        {
            byte[] bytes = new byte[SIZE];
            BitConverter.GetBytes(this.Signature).CopyTo(bytes, 0);
            BitConverter.GetBytes(this.Port).CopyTo(bytes, 4);
            return bytes;
        }

        /// <summary>
        /// False when fewer than 8 bytes are given or the signature is not this protocol's.
        /// </summary>
        public bool ReadBytes(byte[] messageBytes)
        {
            if (messageBytes == null || messageBytes.Length < SIZE ||
                BitConverter.ToUInt32(messageBytes, 0) != this.Signature)
            {
                return false;
            }

            this.Port = BitConverter.ToUInt32(messageBytes, 4);
            return true;
        }
    }
}
