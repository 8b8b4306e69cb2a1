/*
 * Parameterless firmware info request; only its type carries meaning.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class GetFirmwareInfoCommand : BaseCommand
    {
        public GetFirmwareInfoCommand()
        {
        }
    }
}
