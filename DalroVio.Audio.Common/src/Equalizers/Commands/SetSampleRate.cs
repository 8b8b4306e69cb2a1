/*
 * A command carrying a SamplingRate value, its path and extra parameters, all passed straight to
 * BaseSetCommand.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Commands
{
    public class SetSampleRate : BaseSetCommand<SamplingRate>
    {
        public SetSampleRate(SamplingRate value, string path, params object[] parameters) : base(value, path, parameters)
        { }
    }
}
