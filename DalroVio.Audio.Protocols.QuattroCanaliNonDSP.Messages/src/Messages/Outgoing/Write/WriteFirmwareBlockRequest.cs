/*
 * Builds an outgoing write of one block of firmware bytes at an offset from the start address of
 * the firmware area.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class WriteFirmwareBlockRequest : BaseOutgoingMessage
    {
        private const ushort insertSize = 0;

        public byte[] FirmwareData { get; private set; }
        public int MemoryAddressOffset { get; private set; }

        /// <summary>
        /// Uses offset 0 and an empty data array.
        /// </summary>
        public WriteFirmwareBlockRequest(int tag32) :
            this(tag32, 0, new byte[0])
        {
        }

        /// <summary>
        /// The target address is the start address plus the offset, so an offset of 0x100 writes
        /// 256 bytes into the area. The offset is cast to uint, so a negative value wraps around.
        /// </summary>
        public WriteFirmwareBlockRequest(int tag32, int memoryAddressOffset, byte[] firmwaredata):
            base(tag32, new RCPAdvWriteParametersCollection(new FirmwareAreaAddresses().StartAddress + (uint)memoryAddressOffset, firmwaredata))
        {
            this.FirmwareData = firmwaredata;
            this.MemoryAddressOffset = memoryAddressOffset;
        }
    }
}
