/*
 * Returns the retry count to use for a given command.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideCommandRetries
    {
        int GetCommandRetries(Command command);
    }
}
