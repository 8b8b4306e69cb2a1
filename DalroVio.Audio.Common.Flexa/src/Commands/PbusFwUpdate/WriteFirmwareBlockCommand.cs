namespace DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate
{
    /// <summary>
    /// Writes one firmware block at a byte offset from the start of the firmware area.
    /// </summary>
    public class WriteFirmwareBlockCommand : BaseCommand
    {
        public byte[] FirmwareBlockData { get; set; }
        public int MemoryAddressOffset { get; set; }

        public WriteFirmwareBlockCommand(int memoryAddressOffset, byte[] firmwareData) : base()
        {
            MemoryAddressOffset = memoryAddressOffset;
            FirmwareBlockData = firmwareData;
        }
    }
}
