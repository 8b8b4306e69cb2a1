using System.Collections.Generic;
using System.Windows;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Plugin that gives the audio system its group overview document. The guid is not given by the
    /// sources.
    /// </summary>
    [PluginInformation("BF2226BB-D7B1-48FD-9E0F-A21CE5B13FC0"
         , "Group overview"
         , typeof(FeaturePlugin)
         , Description = "Plugin used to show the channels of the advanced groups"
         , Version = "1.0.0.0"
         )]
    public class GroupOverviewPlugin : FeaturePlugin
    {
        /// <summary>
        /// Built once and shared by every plugin instance; it maps the feature to its control.
        /// </summary>
        private static readonly ResourceDictionary m_Resources;

        static GroupOverviewPlugin()
        {
            m_Resources = new ResourceDictionary();
            m_Resources.TrySetSource("pack://application:,,,/DalroVio.Audio.Features.GroupOverview;component/DataTemplates.xaml");
        }

        public override IEnumerable<ResourceDictionary> PluginResources { get { yield return m_Resources; } }

        public override IEnumerable<FeatureFactory> FeatureFactories { get { yield return GroupOverviewFeatureFactory.Instance; } }

        protected GroupOverviewPlugin(IAudioPluginHost host)
            : base(host)
        {
        }
    }
}
