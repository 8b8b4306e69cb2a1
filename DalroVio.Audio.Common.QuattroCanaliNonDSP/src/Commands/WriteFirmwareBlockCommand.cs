/*
 * One firmware chunk together with its byte offset in the image; UpdateFirmwareCommand creates
 * these at offsets that are multiples of 1024, and the last chunk is padded.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
	public class WriteFirmwareBlockCommand : BaseCommand
    {
		public byte[] FirmwareBlockData { get; set; }
		public int MemoryAddressOffset { get; set; }

		public WriteFirmwareBlockCommand(int memoryAddressOffset, byte[] firmwareData)
        {
            // Both values are stored as given, with no check on length or alignment.
            MemoryAddressOffset = memoryAddressOffset;
            FirmwareBlockData = firmwareData;
        }
	}
}
