/*
 * Encodes a serial-number string into a fixed 32-byte ASCII field and hands it, with the
 * serial-number addresses, to the base outgoing message as a write parameter, while Value keeps
 * the unencoded string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetSerialRequest : BaseOutgoingMessage
    {
        public string Value { get; }

        public SetSerialRequest(int tag32, string value) : base(tag32,
            new RCPAdvWriteParametersCollection(new SerialNumberAddresses(), 
            ComputeValue(value)))
        {
            this.Value = value;
        }

        /// <summary>
        /// Same 32-byte null-terminated ASCII layout as the name and model requests.
        /// </summary>
        private static byte[] ComputeValue(string value)
        {
            var result = new List<byte>();
            // Example: a 32-character string is cut to 31 characters, leaving one zero byte of
            // padding; a 5-character string gets 27 zero bytes.
            var truncated = value.Length < 32 ? value : value.Substring(0, 31);
            var padding = new byte[32 - truncated.Length];
            result.AddRange(Encoding.ASCII.GetBytes(truncated));
            result.AddRange(padding);
            return result.ToArray();
        }
    }
}
