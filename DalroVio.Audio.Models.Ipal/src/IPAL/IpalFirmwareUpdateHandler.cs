/*
 * Adapts the generic command-based firmware update handler to the IPAL FirmwareUpdateCommand. It
 * builds one command from the firmware bytes and target IP, then reads the destination and
 * progress (current and total chunks) back from that same command.
 */
using IPALProtocol.Commands;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Ipal.IPAL
{
    internal sealed class IpalFirmwareUpdateHandler : CommandFirmwareUpdateHandlerBase<FirmwareUpdateCommand>
    {
        public IpalFirmwareUpdateHandler(RemoteEntity entity) : base(entity)
        {
        }

        protected override FirmwareUpdateCommand BuildCommand(byte[] firmwareBytes, string ip)
        {
            return new FirmwareUpdateCommand(firmwareBytes,ip);
        }

        /// <summary>
        /// Progress is counted in chunks, so the current and total steps share one unit.
        /// </summary>
        protected override long GetCurrentStep(FirmwareUpdateCommand command)
        {
            return command.CurrentChunk;
        }

        protected override string GetDestinationAddress(FirmwareUpdateCommand command)
        {
            return command.DestinationAddress;
        }

        protected override long GetTotalSteps(FirmwareUpdateCommand command)
        {
            return command.TotalChunks;
        }
    }
}
