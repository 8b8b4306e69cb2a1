using DalroVio.Mathematics;

namespace IPALCommon.ProtocolData
{
    /// <summary>
    /// Checksum of a DSP firmware image, sent with the finalize step of the transfer.
    /// </summary>
    public static class IPALFwCRC
    {
        /// <summary>
        /// CRC-16 of the whole image, seeded with 0.
        /// </summary>
        public static ushort ComputeFwCRC16(byte[] firmware)
        {
            return CRC16.Compute(0, firmware);
        }
    }
}
