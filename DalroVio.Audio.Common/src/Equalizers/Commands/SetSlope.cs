/*
 * A command carrying a double slope, its path and parameters to BaseSetCommand.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetSlope : BaseSetCommand<double>
    {
        public SetSlope(double value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
