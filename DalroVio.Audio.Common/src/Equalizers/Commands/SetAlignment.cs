/*
 * A command carrying a CrossoverFilterAlignment, a path and extra parameters, all passed straight
 * to SetEnumValue.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetAlignment : SetEnumValue
    {
        public SetAlignment(CrossoverFilterAlignment value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
