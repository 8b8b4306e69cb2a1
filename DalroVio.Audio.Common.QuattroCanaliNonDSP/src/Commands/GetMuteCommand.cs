/*
 * Mute read request carrying a channel count given by the caller; the count is stored unchecked,
 * and the initializer 4 is always overwritten.
 */
namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class GetMuteCommand : BaseCommand
    {
        public int Channels => _channels;

        readonly int _channels = 4;

        public GetMuteCommand(int channels)
        {
            _channels = channels;
        }
    }
}
