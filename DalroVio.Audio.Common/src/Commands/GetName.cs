/*
 * A request command with no data of its own and no CommandId override.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class GetName : Command
    {
        public GetName() 
        {
        }
    }
}
