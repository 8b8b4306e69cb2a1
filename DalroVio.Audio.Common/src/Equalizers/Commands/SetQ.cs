/*
 * A command carrying a double Q value, a path and parameters to BaseSetCommand.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetQ : BaseSetCommand<double>
    {
        public SetQ(double value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
