/*
 * Builds an outgoing DSP message whose body is the byte 0x48, then the command-detail bytes, then
 * the payload bytes, with a one-second timeout; the log text is produced by running the same
 * encoder, so logged and sent bytes match.
 */
using System;
using System.IO;
using System.Text;

namespace IPALProtocol.Messages.Outgoing
{
    internal class DSPSetParam : DSPOutgoingMessage
    {
        private readonly byte[] _cmddetail;
        private readonly byte[] _payload;

        public override TimeSpan Timeout
        {
            get { return TimeSpan.FromMilliseconds(1000); }
        }

        public DSPSetParam(byte destinationId, byte[] cmddetail, byte[] payload)
            : base(destinationId, 6) //6 = 0x06
        {
            // The arrays are kept by reference, so changing them after construction changes what
            // gets encoded.
            _cmddetail = cmddetail;
            _payload = payload;
        }


        protected override string GetDspMessageReferenceDetail()
        {
            // Concatenating a byte gives its decimal text, so this yields "|72".
            return "|" + (byte)0x48;
        }

        protected override void AppendDSPMessageDetails(StringBuilder sb)
        {
            sb.Append('|');
            sb.Append('H');

            // The log text is built by encoding the message again; the first byte is the 0x48
            // command already written above as 'H'.
            using var stream = new MemoryStream();
            OnDSPEncode(stream);
            var raw = stream.ToArray();
            for (int i = 1; i < raw.Length; i++)
            {
                sb.Append('|');
                // Each byte is shown as two hex digits; for example, 0x0A becomes "0A".
                sb.Append(raw[i].ToString("X2"));
            }
        }

        protected override void OnDSPEncode(Stream stream)
        {
            stream.WriteByte(0x48);

            // A null array adds nothing; with both null the body is just 0x48. For example, detail
            // {01,02} and payload {FF} encode as 48 01 02 FF, which logs as "|H|01|02|FF".
            if (_cmddetail != null)
                for (int byteNumber = 0; byteNumber < _cmddetail.Length; byteNumber++)
                    stream.WriteByte(_cmddetail[byteNumber]);

            if (_payload != null)
                for (int byteNumber = 0; byteNumber < _payload.Length; byteNumber++)
                    stream.WriteByte(_payload[byteNumber]);
        }
    }
}
