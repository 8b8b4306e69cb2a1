/*
 * Channel status read request carrying how many channels to read, with two subclasses that fix the
 * count at 2 or 4.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class GetChannelStatusCommand : BaseCommand
    {
        public int Channels => _channels;

        /// <summary>
        /// The initializer value 4 is always replaced, because the only constructor assigns the
        /// field; the count is stored unchecked.
        /// </summary>
        private readonly int _channels = 4;

        public GetChannelStatusCommand(int channels)
        {
            _channels = channels;
        }
    }

    public class Get2ChStatusCommand : GetChannelStatusCommand
    {
        public Get2ChStatusCommand() : base(2)
        {
        }
    }


    public class Get4ChStatusCommand : GetChannelStatusCommand
    {
        public Get4ChStatusCommand() : base(4)
        {
        }
    }

}
