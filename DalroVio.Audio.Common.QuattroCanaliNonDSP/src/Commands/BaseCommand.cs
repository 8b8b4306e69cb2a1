/*
 * Base command whose identifier is simply the runtime type name of the concrete subclass.
 */
using DalroVio.Entities;


namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public class BaseCommand : Command
    {
        public override string CommandId => GetType().Name;
    }
}
