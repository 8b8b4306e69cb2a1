/*
 * A command carrying a sequence of double taps, a path and parameters to BaseSetCommand.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetTaps : BaseSetCommand<IEnumerable<double>>
    {
        public SetTaps(IEnumerable<double> value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
