/*
 * Supplies a plugin holding a fixed set of speaker entity models and the data templates that
 * display them. A static constructor builds both once per process, before any instance exists, and
 * the Resources and Models getters hand those shared objects to the host. Models come back in the
 * order they were constructed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Models.Speaker.Model;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Speaker
{
    [PluginInformation("2F15F98D-95D7-4CC6-8BFA-4AA66061E6C2",
        "Speakers Models",
        typeof(EntityModelPlugin),
        LoadPriority = 90,
        Description = "Plugin used to store speakers models",
        Author = "Jordan Rivers",
        Version = "2.2.3.16",
        Signature = "PLUGIN_SIGNATURE_PLACEHOLDER")]
    public class SpeakersPlugin : WpfEntityModelPlugin
    {
        #region Fields
        private static readonly IEntityModel[] m_models;
        private static readonly ResourceDictionary m_resources;
        #endregion //Fields

        #region Properties - Protected
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                if (m_resources != null)
                    yield return m_resources;
            }
        }

        public override IEnumerable<IEntityModel> Models
        {
            get
            {
                foreach (var item in m_models)
                    yield return item;
            }
        }
        #endregion //Properties - Protected

        #region Constructor
        static SpeakersPlugin()
        {
            m_resources = new ResourceDictionary();
            // Building the pack URI from the executing assembly's name keeps it pointing at this
            // assembly's own Resources/DataTemplates.xaml, even if the assembly is renamed.
            m_resources.TrySetSource(String.Format("pack://application:,,,/{0};component/Resources/DataTemplates.xaml", Assembly.GetExecutingAssembly().GetName().Name));

            // The Models getter yields this array in order, so reordering entries here changes the
            // order the host receives them.
            m_models = new IEntityModel[]
            {
                new LineArraySpeakerModel(),
                new DoubleSubSpeakerModel(),
                new SingleSubSpeakerModel(),
                new PointSourceSpeakerModel(),
                new WedgeSpeakerModel(),
                new MediumSubSpeakerModel(),
                new CardioStackSpeakerModel(),
                new ColumnSpeakerModel(),
                new CeilingSpeakerModel(),
                new MoverSpeakerModel()
            };
        }

        /// <summary>
        /// Protected, so instances come only from the plugin framework or subclasses; the host is
        /// passed straight to the base class.
        /// </summary>
        protected SpeakersPlugin(IEntityModelPluginHost host) : base(host) { }
        #endregion
    }
}
