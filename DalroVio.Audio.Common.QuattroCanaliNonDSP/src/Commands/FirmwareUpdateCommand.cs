/*
 * Last step of a firmware update, carrying the CRC16 and the padded total length that
 * UpdateFirmwareCommand computes over all written blocks.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class FirmwareUpdateCommand : BaseCommand
    {
        public ushort Crc16 { get; set; }
        public uint FwLength { get; set; }

        public FirmwareUpdateCommand(ushort crc16, uint fwLength)
        {
            Crc16 = crc16;
            FwLength = fwLength;
        }
    }
}
