/*
 * Command with no payload; constructing it only runs the base constructor.
 */
using DalroVio;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Commands
{
    public class PingCommand : BaseCommand
    {
        public PingCommand()
            : base()
        {
        }
    }
}
