/*
 * A request command with no parameters, relying entirely on Command.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class GetMeters : Command
    {
        public GetMeters() 
        {
        }
    }
}
