using System.Collections.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Verso.Commands
{
    /// <summary>
    /// Writes values to a Verso, each under its program key (a component path of the Verso entity).
    /// </summary>
    public class SetValuesCommand : Command
    {
        public IReadOnlyList<KeyValuePair<string, object>> Values { get; }

        public SetValuesCommand(params KeyValuePair<string, object>[] values)
        {
            Values = values ?? new KeyValuePair<string, object>[0];
        }
    }
}
