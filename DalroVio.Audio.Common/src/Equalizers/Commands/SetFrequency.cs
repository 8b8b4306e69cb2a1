/*
 * A command carrying a double frequency, a path and parameters to BaseSetCommand.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetFrequency : BaseSetCommand<double>
    {
        public SetFrequency(double value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
