/*
 * A request command that carries no data beyond what Command provides.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class GetVoltages : Command
    {
        public GetVoltages()
        {
        }
    }
}
