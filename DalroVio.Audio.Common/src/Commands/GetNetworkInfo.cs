/*
 * A request command with no parameters and no CommandId override.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class GetNetworkInfo : Command
    {
        public GetNetworkInfo() { }
    }
}
