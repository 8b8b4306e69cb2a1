/*
 * Builds the managed mirror of a native device record: fixed-size name and address byte buffers,
 * port, channel counts, 128-slot Tx and Rx channel arrays and a reachability flag. The public
 * constructor turns strings into 100- and 16-byte buffers with NativeMarshalling.ToFixedAnsi and
 * copies caller channels into full-size arrays; the private constructor takes ready-made arrays
 * and builds Empty.
 */
using System;
using System.Runtime.InteropServices;
using DalroVio.Wrapper.Audinate.Internal;

namespace DalroVio.Wrapper.Audinate.Models.Internal
{
    /// <summary>
    /// Fixed layout shared with the native library, so field order and sizes must stay as they are.
    /// </summary>
    internal struct DanteDeviceStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        internal byte[] name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        internal readonly byte[] ipAddress;
        internal readonly uint port;
        internal readonly uint numberOfTxChannels;
        internal readonly uint numberOfRxChannels;
        /// <summary>
        /// Only the first numberOfTxChannels entries carry data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        internal readonly TxChannelStruct[] txChannels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        internal readonly RxChannelStruct[] rxChannels;
        /// <summary>
        /// U1 marshals the bool as one byte instead of the default four-byte form, keeping later
        /// offsets in step with the native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        internal bool reachable;

        /// <summary>
        /// Stores the arrays exactly as passed, with no length checks; Empty passes zeroed arrays
        /// of the declared sizes.
        /// </summary>
        private DanteDeviceStruct(
            byte[] name, byte[] ipaddress, uint port, uint numberTx, uint numberRx,
            TxChannelStruct[] tx, RxChannelStruct[] rx, bool reachable)
        {
            this.name = name;
            this.ipAddress = ipaddress;
            this.txChannels = tx;
            this.rxChannels = rx;
            this.port = port;
            this.numberOfTxChannels = numberTx;
            this.numberOfRxChannels = numberRx;
            this.reachable = reachable;
        }

        /// <summary>
        /// Counts come from the array lengths. Null arrays give count 0.
        /// </summary>
        internal DanteDeviceStruct(
            string name, string ipAddress, uint port, bool reachable,
            TxChannelStruct[]? tx = null, RxChannelStruct[]? rx = null)
        {
            this.name = NativeMarshalling.ToFixedAnsi(name, 100);
            this.ipAddress = NativeMarshalling.ToFixedAnsi(ipAddress, 16);
            this.port = port;
            this.reachable = reachable;
            // Both arrays are always allocated at 128 entries, matching SizeConst, so unused slots
            // stay default-valued.
            this.txChannels = new TxChannelStruct[128];
            this.rxChannels = new RxChannelStruct[128];
            // At most 128 entries are copied; extra input is dropped.
            if (tx != null) Array.Copy(tx, this.txChannels, Math.Min(tx.Length, 128));
            if (rx != null) Array.Copy(rx, this.rxChannels, Math.Min(rx.Length, 128));
            // Null gives 0; a 3-entry array gives 3, with slots 3 to 127 left default.
            this.numberOfTxChannels = (uint)(tx?.Length ?? 0);
            this.numberOfRxChannels = (uint)(rx?.Length ?? 0);
        }
        
        /// <summary>
        /// Channel arrays are allocated at their full 128 entries.
        /// </summary>
        public static readonly DanteDeviceStruct Empty = new DanteDeviceStruct(
            new byte[100], new byte[16], 0, 0, 0,
            new TxChannelStruct[128], new RxChannelStruct[128], false);
    }
}
