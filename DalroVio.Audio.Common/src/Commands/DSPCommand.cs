/*
 * An abstract command base with no members of its own; its only constructor is protected.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public abstract class DSPCommand : Command
    {
        protected DSPCommand() { }
    }
}
