/*
 * Parameterless active-fault request; it carries no data beyond its type.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
	public class GetActiveFaultCommand : BaseCommand
    {
        public GetActiveFaultCommand()
        {
        }
    }
}
