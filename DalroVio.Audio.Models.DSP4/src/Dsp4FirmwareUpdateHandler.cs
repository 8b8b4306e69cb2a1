using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// DSP4-specific firmware update handler using the complete command-based workflow.
    /// </summary>
    internal sealed class Dsp4FirmwareUpdateHandler : CommandFirmwareUpdateHandlerBase<UpdateFirmware>
    {
        /// <summary>
        /// Initialize the handler.
        /// </summary>
        public Dsp4FirmwareUpdateHandler(RemoteEntity entity) : base(entity)
        {
        }

        /// <summary>
        /// Create the DSP4-specific firmware update command.
        /// </summary>
        protected override UpdateFirmware BuildCommand(byte[] firmwareBytes, string ip)
        {
            // Each call builds a fresh command from the given image bytes and target address; the
            // base workflow drives it from here.
            return new UpdateFirmware(firmwareBytes, ip);
        }

        /// <summary>
        /// Get current step from DSP4 command.
        /// </summary>
        protected override long GetCurrentStep(UpdateFirmware command)
        {
            // Progress is reported as this step against the total steps, so both must come from
            // the same command instance.
            return command.CurrentStep;
        }

        /// <summary>
        /// Get destination address from DSP4 command.
        /// </summary>
        protected override string? GetDestinationAddress(UpdateFirmware command)
        {
            // The result may be null; it is passed through unchanged for the base class to handle.
            return command.DestinationAddress;
        }

        /// <summary>
        /// Get total steps from DSP4 command.
        /// </summary>
        protected override long GetTotalSteps(UpdateFirmware command)
        {
            return command.TotalSteps;
        }
    }
}
