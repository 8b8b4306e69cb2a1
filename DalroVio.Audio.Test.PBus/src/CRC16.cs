using System;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// CRC16 appended to every PBus frame and sent with the firmware size: polynomial 0x1021
    /// (CCITT), most significant bit first, starting from the given seed.
    /// </summary>
    public static class CRC16
    {
        private const UInt16 POLY = 0x1021;

        /// <summary>
        /// CRC of the first length bytes of data, starting from crc; seed 0 and "123456789" give
        /// 0x31C3.
        /// </summary>
        public static UInt16 calc(UInt16 crc, byte[] data, long length)
        {
            for (long i = 0; i < length; i++)
            {
                crc ^= (UInt16)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                    crc = (UInt16)(((crc & 0x8000) != 0) ? ((crc << 1) ^ POLY) : (crc << 1));
            }
            return crc;
        }
    }
}
