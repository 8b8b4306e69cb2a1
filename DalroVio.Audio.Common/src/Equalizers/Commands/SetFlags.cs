/*
 * A command carrying an int flags value, a path and parameters to BaseSetCommand.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetFlags : BaseSetCommand<int>
    {
        public SetFlags(int value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
