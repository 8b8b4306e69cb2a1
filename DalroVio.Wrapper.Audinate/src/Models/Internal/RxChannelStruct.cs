/*
 * Interop layout of one receive channel, built from strings by the constructor. It pads name,
 * subscription and statusString through ToFixedAnsi to 100, 128 and 100 bytes. Arguments left out
 * default to a sample rate of 48000, with everything else zero, unmuted or empty.
 */
using System.Runtime.InteropServices;
using DalroVio.Wrapper.Audinate.Internal;

namespace DalroVio.Wrapper.Audinate.Models.Internal
{
    internal struct RxChannelStruct
    {
        /// <summary>
        /// Fields marshal in declaration order, not in the constructor's assignment order, so
        /// reordering them changes the native layout.
        /// </summary>
        internal readonly uint id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        internal readonly byte[] name;
        internal readonly uint sampleRate;
        internal readonly uint latency;
        [MarshalAs(UnmanagedType.U1)]
        internal readonly bool muted;
        internal readonly short dBu;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] 
        internal readonly byte[] subscription;
        /// <summary>
        /// One byte holds 0 to 255, the range RxStatus gives for device codes.
        /// </summary>
        internal readonly byte status;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        internal readonly byte[] statusString;
        
        internal RxChannelStruct(
            uint id, string name, string subscription = "", byte status = 0, string statusString = "",
            uint sampleRate = 48000, uint latency = 0, bool muted = false, short dBu = 0)
        {
            this.id = id;
            this.name = NativeMarshalling.ToFixedAnsi(name, 100);
            this.sampleRate = sampleRate;
            this.latency = latency;
            this.muted = muted;
            this.dBu = dBu;
            this.subscription = NativeMarshalling.ToFixedAnsi(subscription, 128);
            this.status = status;
            this.statusString = NativeMarshalling.ToFixedAnsi(statusString, 100);
        }
    }
}
