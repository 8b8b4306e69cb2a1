/*
 * An outgoing write that stores one zero byte at the initialize-firmware-update address block.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class InitializeFirmwareUpdateRequest : BaseOutgoingMessage
    {
        private const ushort insertSize = 0;

        public byte[] FirmwareData { get; private set; }
        public int MemoryAddressOffset { get; private set; }

        public InitializeFirmwareUpdateRequest(int tag32) 
            : base(tag32, CreateCollections()) {}


        private static BaseRCPAdvParametersCollection[] CreateCollections()
        {
            BaseRCPAdvParametersCollection[] collections =
            {
                new RCPAdvWriteParametersCollection(new InitializeFirmwareUpdateAddresses(), new byte[]{0x00})
            };
            return collections;
        }
    }
}
