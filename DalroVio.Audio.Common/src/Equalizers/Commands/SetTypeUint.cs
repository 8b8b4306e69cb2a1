/*
 * A command carrying the type as a uint, with its path and parameters.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetTypeUint : BaseSetCommand<uint>
    {
        public SetTypeUint(uint value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
