/*
 * A command carrying an int type value, a path and parameters to BaseSetCommand.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetType : BaseSetCommand<int>
    {
        public SetType(int value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
