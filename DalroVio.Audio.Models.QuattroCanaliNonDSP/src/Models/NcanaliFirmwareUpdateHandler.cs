/*
 * Adapts the shared command-based firmware updater to this device family. It wraps the firmware
 * bytes and target IP in an UpdateFirmwareCommand. It then reads back from that command the
 * destination address, the current step and the total step count for the base class to use.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Diagnostics.Logging;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Models
{
    internal sealed class NcanaliFirmwareUpdateHandler : CommandFirmwareUpdateHandlerBase<UpdateFirmwareCommand>
	{

        #region Constructor
        public NcanaliFirmwareUpdateHandler(RemoteEntity entity)
            : base(entity)
        {
        }
        #endregion

        #region Methods

        protected override UpdateFirmwareCommand BuildCommand(byte[] firmwareBytes, string ip)
        {
            return new UpdateFirmwareCommand(firmwareBytes, ip);
        }

        protected override long GetCurrentStep(UpdateFirmwareCommand command)
        {
            return command.CurrentStep;
        }

        protected override string GetDestinationAddress(UpdateFirmwareCommand command)
        {
            return command.DestinationIp;
        }

        protected override long GetTotalSteps(UpdateFirmwareCommand command)
        {
            return command.TotalSteps;
        }
        #endregion
    }
}
