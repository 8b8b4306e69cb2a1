using System.Collections.Generic;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Plugins;

namespace DalroVio.Audio.Features.SystemInformation
{
    /// <summary>
    /// The system-information plug-in: it hands the feature plug-in machinery its one factory, which
    /// extends the audio system.
    /// </summary>
    [PluginInformation("1BFAA68F-8594-4935-9A02-27E539FDEF5F", "System information",
        typeof(FeaturePlugin),
        Description = "System information",
        Version = "1.0.0.0")]
    public class SystemInformationFeaturePlugin : FeaturePlugin
    {
        protected SystemInformationFeaturePlugin(IAudioPluginHost host)
            : base(host)
        {
        }

        public override IEnumerable<FeatureFactory> FeatureFactories
        {
            get { yield return SystemInformationFeatureFactory.Instance; }
        }
    }
}
