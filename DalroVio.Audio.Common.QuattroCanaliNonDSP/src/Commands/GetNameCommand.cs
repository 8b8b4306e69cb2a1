/*
 * Parameterless name request; only its type carries meaning.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class GetNameCommand : BaseCommand
    {
        public GetNameCommand()
        {
        }
    }
}
