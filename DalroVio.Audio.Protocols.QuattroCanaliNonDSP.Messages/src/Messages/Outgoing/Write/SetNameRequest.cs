/*
 * Builds an outgoing write of a device name to the name block as a fixed 32-byte ASCII field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetNameRequest : BaseOutgoingMessage
    {
        public string Name { get; private set; }

        public SetNameRequest(int tag32, string name)
            : base(tag32, new RCPAdvWriteParametersCollection(new NameAddresses(),
            ComputeValue(name)))
        {
            this.Name = name;
        }

        private static byte[] ComputeValue(string name)
        {
            var result = new List<byte>();
            // Truncates to 31 characters and zero-pads to 32 bytes. "Hall" gives 4 bytes plus 28
            // zeros, and a 50-character name gives 31 plus 1 zero. A null name throws here.
            var truncated = name.Length < 32 ? name : name.Substring(0, 31);
            var padding = new byte[32 - truncated.Length];
            result.AddRange(Encoding.ASCII.GetBytes(truncated));
            result.AddRange(padding);
            return result.ToArray();
        }
        /// <summary>
        /// Only calls the base encoding; the payload was fixed at construction.
        /// </summary>
        public override byte[] Encode()
        {
            return base.Encode();
        }
    }
}
