using System.Linq;

namespace IPALProtocol
{
    /// <summary>
    /// Checksum computation
    /// </summary>
    class IPALCrc
    {
        /// <summary>
        /// Compute the checksum for the messages manage by the IPAL
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static byte ComputeChecksum(byte[] buffer, int lenght)
        {
            byte cks = 0;

            //compute cks from STX till end of payload
            for (int k = 0; k < lenght; k++)
            {
                cks ^= buffer[k];
            }

            // Moves the result away from 0, STX and ETX so the checksum byte can never look like a
            // delimiter; for example a result of 0x02 becomes 0x0C.
            if ((cks == 0) || (cks == Constants.STX) || (cks == Constants.ETX))
                cks += 0x0a;
           

            return cks;
        }
    }
}
