/*
 * Builds an outgoing write of a model string to the model-string block as a fixed 32-byte ASCII
 * field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetModelRequest : BaseOutgoingMessage
    {
        public string Value { get; }

        public SetModelRequest(int tag32, string value) : base(tag32,
            new RCPAdvWriteParametersCollection(new ModelStringAddresses(), 
            ComputeValue(value)))
        {
            this.Value = value;
        }

        private static byte[] ComputeValue(string value)
        {
            var result = new List<byte>();
            // Keeps at most 31 characters, so the field always ends with at least one zero byte.
            // "AB" becomes 'A','B' plus 30 zeros, and a 40-character string keeps 31 characters
            // plus 1 zero. A null value throws here.
            var truncated = value.Length < 32 ? value : value.Substring(0, 31);
            var padding = new byte[32 - truncated.Length];
            result.AddRange(Encoding.ASCII.GetBytes(truncated));
            result.AddRange(padding);
            return result.ToArray();
        }
    }
}
