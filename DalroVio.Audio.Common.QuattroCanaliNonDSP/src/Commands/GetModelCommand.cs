/*
 * Parameterless model request; only its type carries meaning.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class GetModelCommand : BaseCommand
    {
        public GetModelCommand()
        {
        }
    }
}
