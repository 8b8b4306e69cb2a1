/*
 * A command carrying the type as a short, with its path and parameters.
 */
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetTypeShort: BaseSetCommand<short>
    {
        public SetTypeShort(short value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
