namespace DalroVio.Audio.Common.Flexa.Commands.PbusFwUpdate
{
    /// <summary>
    /// Last step of a firmware upload: carries the CRC16 and the total (padded) length of the blocks written.
    /// </summary>
    public class FinalizeFirmwareUpdateCommand : BaseCommand
    {
        public ushort Crc16 { get; set; }
        public uint FwLength { get; set; }

        public FinalizeFirmwareUpdateCommand(ushort crc16, uint fwLength) : base()
        {
            Crc16 = crc16;
            FwLength = fwLength;
        }
    }
}
