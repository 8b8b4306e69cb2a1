/*
 * Parameterless PSU firmware info request; only its type carries meaning.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
	public class GetPSUFirmwareInfoCommand : BaseCommand
    {
        public GetPSUFirmwareInfoCommand()
        {
        }
	}
}
