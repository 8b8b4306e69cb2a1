using System.Collections.Generic;
using System.Windows;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Features.PresetManagement
{
    /// <summary>
    /// Plugin that gives preset-manageable devices their preset management tab. The guid is not given
    /// by the sources.
    /// </summary>
    [PluginInformation("3C0E1A46-10D8-4C00-8658-C12FDCD009A4"
         , "Preset management"
         , typeof(FeaturePlugin)
         , Description = "Plugin used to import, export and delete the presets of a device"
         , Version = "1.0.0.0"
         )]
    public class PresetManagementPlugin : FeaturePlugin
    {
        /// <summary>
        /// Built once and shared by every plugin instance; it maps the feature to its control.
        /// </summary>
        private static readonly ResourceDictionary m_Resources;

        static PresetManagementPlugin()
        {
            m_Resources = new ResourceDictionary();
            m_Resources.TrySetSource("pack://application:,,,/DalroVio.Audio.Features.PresetManagement;component/DataTemplates.xaml");
        }

        public override IEnumerable<ResourceDictionary> PluginResources { get { yield return m_Resources; } }

        public override IEnumerable<FeatureFactory> FeatureFactories { get { yield return PresetManagementFactory.Instance; } }

        protected PresetManagementPlugin(IAudioPluginHost host)
            : base(host)
        {
        }
    }
}
