/*
 * Parameterless command that UpdateFirmwareCommand always puts first, before any firmware block is
 * written.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
	public class InitializeFirmwareUpdateCommand : BaseCommand
    {
        public InitializeFirmwareUpdateCommand()
        {
        }
	}
}
