/*
 * Interop layout of an AES67 flow record: three fixed text buffers of 100, 128 and 128 bytes,
 * followed by four uints and a one-byte bool, marshalled in declaration order. The string
 * constructor pads text through ToFixedAnsi so each array matches its SizeConst. The private
 * byte-array constructor is used only by Empty.
 */
using System.Runtime.InteropServices;
using DalroVio.Wrapper.Audinate.Internal;

namespace DalroVio.Wrapper.Audinate.Models.Internal
{
    internal struct AES67FlowStruct
    {
        /// <summary>
        /// Keep every array exactly its SizeConst long, and change the sizes here, in the
        /// ToFixedAnsi calls and in Empty together. The name and reachable fields are the only ones
        /// that are not readonly.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        internal byte[] name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        internal readonly byte[] ipAddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        internal readonly byte[] rdpStreamAddress;
        internal readonly uint port;
        internal readonly uint channels;
        internal readonly uint sampleRate;
        internal readonly uint encoding;
        /// <summary>
        /// U1 marshals the bool as a single byte instead of the four-byte default.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        internal bool reachable;
        

        private AES67FlowStruct(
            byte[] name, byte[] ipaddress, byte[] rdpStreamAddress, uint port, uint channels, uint sampleRate, uint encoding, bool reachable)
        {
            this.name = name;
            this.ipAddress = ipaddress;
            this.rdpStreamAddress = rdpStreamAddress;
            this.port = port;
            this.channels = channels;
            this.sampleRate = sampleRate;
            this.encoding = encoding;
            this.reachable = reachable;
        }
        
        internal AES67FlowStruct(
            string name, string ipAddress, string rdpStreamAddress, uint port, uint channels, uint sampleRate, uint encoding, bool reachable)
        {
            this.name = NativeMarshalling.ToFixedAnsi(name, 100);
            this.ipAddress = NativeMarshalling.ToFixedAnsi(ipAddress, 128);
            this.rdpStreamAddress = NativeMarshalling.ToFixedAnsi(rdpStreamAddress, 128);
            this.port = port;
            this.channels = channels;
            this.sampleRate = sampleRate;
            this.encoding = encoding;
            this.reachable = reachable;
        }

        /// <summary>
        /// Copying a struct copies only its array references, so every copy of Empty shares these
        /// zeroed arrays; writing into their bytes would change Empty for all users.
        /// </summary>
        public static readonly AES67FlowStruct Empty = new AES67FlowStruct(new byte[100], new byte[128], new byte[128], 0, 0, 0, 0, false);

    }
}
