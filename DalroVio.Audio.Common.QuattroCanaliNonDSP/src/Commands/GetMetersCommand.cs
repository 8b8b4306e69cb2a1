using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    /// <summary>
    /// Command class to get meter values based upon number of channels
    /// </summary>
    public class GetMetersCommand : BaseCommand
    {
        /// <summary>
        /// The constructor always replaces the default of 4.
        /// </summary>
        public int Channels => _channels;

        private readonly int _channels = 4;

        public GetMetersCommand(int channels)
        {
            _channels = channels;
        }
    }

    /// <summary>
    /// Subclasses fix the count so that each has its own CommandId.
    /// </summary>
    public class Get2ChMetersCommand : GetMetersCommand
    {
        public Get2ChMetersCommand() : base(2)
        {
        }
    }


    public class Get4ChMetersCommand : GetMetersCommand
    {
        public Get4ChMetersCommand() : base(4)
        {
        }
    }
}
