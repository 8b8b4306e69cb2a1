/*
 * Interop layout of one transmit channel. The constructor pads name to 100 bytes and label to 32,
 * so a label keeps at most 31 characters. It defaults to a sample rate of 48000, enabled, unmuted
 * and level 0.
 */
using System.Runtime.InteropServices;
using DalroVio.Wrapper.Audinate.Internal;

namespace DalroVio.Wrapper.Audinate.Models.Internal
{
    internal struct TxChannelStruct
    {
        internal readonly uint id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        internal readonly byte[] name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        internal readonly byte[] label;
        internal readonly uint sampleRate;
        /// <summary>
        /// Both bools marshal as single bytes through U1, matching the one-byte layout of the
        /// neighbouring structs.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        internal readonly bool enabled;
        [MarshalAs(UnmanagedType.U1)]
        internal readonly bool muted;
        internal readonly short dBu;

        internal TxChannelStruct(
            uint id, string name, string label, uint sampleRate = 48000,
            bool enabled = true, bool muted = false, short dBu = 0)
        {
            this.id = id;
            this.name = NativeMarshalling.ToFixedAnsi(name, 100);
            this.label = NativeMarshalling.ToFixedAnsi(label, 32);
            this.sampleRate = sampleRate;
            this.enabled = enabled;
            this.muted = muted;
            this.dBu = dBu;
        }
    }
}
