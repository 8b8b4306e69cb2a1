/*
 * Decodes a serial number read reply into a string.
 */
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read
{
    internal class SerialResponse : BaseIncomingMessage
    {
        public string SerialNumber { get; set; }

        public SerialResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count)
        { }

        protected override bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if (base.DecodePayload(buffer, offset, count, out decodedCount))
            {
                var parameters = (RCPReadParametersCollection)Collections[0];
                // GetString is called with 16, and NUL characters are trimmed from both ends of
                // the result, so zero padding does not appear in SerialNumber. NULs between other
                // characters are kept.
                SerialNumber = parameters.GetString(16).Trim('\0');

                return true;
            }

            return false;
        }
    }
}
