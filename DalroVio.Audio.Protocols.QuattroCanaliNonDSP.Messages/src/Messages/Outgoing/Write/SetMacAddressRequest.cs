/*
 * An outgoing write of caller-supplied bytes to the MAC address block.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetMacAddressRequest : BaseOutgoingMessage
    {
        public byte[] Value { get; }

        /// <summary>
        /// The bytes are passed through unchanged, and their length is not checked here.
        /// </summary>
        public SetMacAddressRequest(int tag32, byte[] value) : base(tag32,
            new RCPAdvWriteParametersCollection(new MacAddrAddresses(),
            value))
        {
            this.Value = value;
        }
    }
}
