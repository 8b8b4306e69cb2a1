/*
 * Generic base for commands that carry one value, which is set once in the constructor and is
 * read-only afterwards.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    public abstract class BaseSetCommand<T> : Command
    {
        public T Value { get; }

        protected BaseSetCommand(T value)
        {
            Value = value;
        }
    }
}
