using DalroVio.Entities;

namespace IPALProtocol.Commands
{
    /// <summary>
    /// Intended as "Part of Firmware Update"
    /// Send a command to the target device
    /// </summary>
    public class FirmwareDSPFinalizeCommand : Command
    {
        /// <summary>
        /// Length of the whole firmware image in bytes.
        /// </summary>
        public uint TotalSize { get; private set; }
        /// <summary>
        /// Checksum of the whole image; FirmwareUpdateCommand fills it with a 16-bit CRC.
        /// </summary>
        public uint FirmwareCKS { get; private set; }

        public override string CommandId => GetType().ToString();

        public FirmwareDSPFinalizeCommand(uint totalsize, uint cks)
        {
            TotalSize = totalsize;
            FirmwareCKS = cks;
        }
    }
}
