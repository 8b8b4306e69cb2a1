/*
 * Parameterless reboot command; only its type carries meaning.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    public class RebootCommand : BaseCommand
    {
        public RebootCommand()
        {
        }
    }
}
