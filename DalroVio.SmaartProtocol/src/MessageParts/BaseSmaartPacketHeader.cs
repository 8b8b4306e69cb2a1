using System;
using DalroVio.SmaartProtocol.Interfaces;

namespace DalroVio.SmaartProtocol.MessageParts
{
    /// <summary>
    /// 8-byte packet header: the signature of the protocol and the number of bytes that follow the
    /// header, both 32-bit little-endian. Each protocol gives its own signature.
    /// </summary>
    public abstract class BaseSmaartPacketHeader : ISmaartPacketHeader
    {
        public const int SIZE = 8;

        public abstract uint Signature { get; }

        /// <summary>
        /// Bytes that follow this header in the packet.
        /// </summary>
        public int PacketSize { get; set; }

        public byte[] GetBytes()
        {
            byte[] bytes = new byte[SIZE];
            BitConverter.GetBytes(this.Signature).CopyTo(bytes, 0);
            BitConverter.GetBytes(this.PacketSize).CopyTo(bytes, 4);
            return bytes;
        }

        /// <summary>
        /// False when fewer than 8 bytes are given, the signature is not this protocol's or the
        /// size is negative.
        /// </summary>
        public bool ReadBytes(byte[] messageBytes)
        {
            if (messageBytes == null || messageBytes.Length < SIZE)
            {
                return false;
            }

            if (BitConverter.ToUInt32(messageBytes, 0) != this.Signature)
            {
                return false;
            }

            int size = BitConverter.ToInt32(messageBytes, 4);
            if (size < 0)
            {
                return false;
            }

            this.PacketSize = size;
            return true;
        }
    }
}
