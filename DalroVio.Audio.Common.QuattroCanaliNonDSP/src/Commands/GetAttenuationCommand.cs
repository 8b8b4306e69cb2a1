/*
 * Attenuation read request carrying how many channels to read, with two subclasses that fix the
 * count at 2 or 4.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class GetAttenuationCommand : BaseCommand
    {
        public int Channels => _channels;

        /// <summary>
        /// The initializer value 4 is always replaced, because the only constructor assigns the
        /// field; the count is not checked, so zero or a negative number is kept as given.
        /// </summary>
        private readonly int _channels = 4;

        public GetAttenuationCommand(int channels)
        {
            _channels = channels;
        }
    }

    public class Get2ChAttenuationCommand : GetAttenuationCommand
    {
        public Get2ChAttenuationCommand() : base(2)
        {
        }
    }


    public class Get4ChAttenuationCommand : GetAttenuationCommand
    {
        public Get4ChAttenuationCommand() : base(4)
        {
        }
    }

}
