/*
 * Parameterless MAC address request; only its type carries meaning.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
	public class GetMacAddressCommand : BaseCommand
    {
        public GetMacAddressCommand()
        {
        }
	}
}
