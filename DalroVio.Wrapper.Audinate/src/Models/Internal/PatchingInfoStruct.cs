/*
 * Interop pair of an input number and a 128-byte transmitter buffer. The buffer is copied in as
 * raw bytes, with no terminator enforced.
 */
using System.Runtime.InteropServices;

namespace DalroVio.Wrapper.Audinate.Models.Internal
{
    internal struct PatchingInfoStruct
    {
        internal readonly uint input;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        internal readonly byte[] transmitter;

        public PatchingInfoStruct(uint input, byte[] transmitter)
        {
            this.input = input;
            this.transmitter = new byte[128];
            // CopyTo throws when transmitter is longer than 128 bytes, while a shorter one leaves
            // the remaining bytes zero.
            transmitter.CopyTo(this.transmitter, 0);
        }

        public static readonly PatchingInfoStruct Empty = new PatchingInfoStruct(0, new byte[128]);
    }
}
