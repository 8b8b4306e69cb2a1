/*
 * A command carrying the slope as an int, with its path and parameters.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetSlopeInt: BaseSetCommand<int>
    {
        public SetSlopeInt(int value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
