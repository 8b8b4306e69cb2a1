/*
 * Supplies the host with a resource dictionary holding the data templates for this device model's
 * views. The static constructor creates the dictionary and points its source at a XAML file in
 * this assembly once per application domain. The Resources property then yields that shared
 * dictionary each time the host enumerates it.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Entities.Interfaces;
using DalroVio.Windows.Extensions;
using DalroVio.Plugins;
using DalroVio.Windows.Plugins;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI
{
    /// <summary>
    /// Provides plugin for the <see cref="QuattroCanaliNonDSP"/> module.
    /// </summary>
    [PluginInformation("E05ADCD4-A797-4CBE-BF4E-0C59D6204827",
        "QuattroCanaliNonDSP Views",
        typeof(WpfResourcesPlugin),
        Author = "John Sample",
        Description = "Plugin used to store QuattroCanaliNonDSP views",
        LoadPriority = 83,
        Signature = "0E19ED505C1C8FD48A52D806BDC1F253DD54D653167B0828AF46FAF203CCDF05674C56D2F72E3436AE38C31CA7B886C8326F90A1AB63BCEDA8923DFB053361DACCE882A3209EB08CB30C1DD1AC270117C357FE0F0A75B1CADD4A0C795053B158B57F36071CC17DD04C9D9AC499D7DF7F589CF7A417626078AC9200DD72A9AC51",
        Version = "1.0.1.16")]
    public sealed class QuattroCanaliNonDSPUiPlugin : WpfResourcesPlugin
    {
        #region Resources
        /// <summary>
        /// Shared by all instances and set once by the static constructor, before any instance or
        /// the Resources getter can run.
        /// </summary>
        private static readonly ResourceDictionary[] m_resources;

        /// <summary>
        /// Gets the resource dictionaries provided by the plugin.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // The guard makes enumeration empty rather than throwing if the array was never
                // assigned.
                if (m_resources != null)
                {
                    foreach (ResourceDictionary resource in m_resources)
                    {
                        yield return resource;
                    }
                }
            }
        }

        #endregion

        #region Constructors

        static QuattroCanaliNonDSPUiPlugin()
        {
            // The array holds a single dictionary, so Resources yields exactly one item.
            m_resources = new[] { new ResourceDictionary() };
            // The pack URI names this assembly's component path, so the templates load from the
            // plugin's own compiled resources.
            m_resources[0].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.QuattroCanaliNonDSP.UI;component/Resources/DataTemplates.xaml");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuattroCanaliNonDSPUiPlugin" /> class.
        /// </summary>
        /// <param name="host">The <see cref="IEntityModelPluginHost"/> object which will host the instance.</param>
        private QuattroCanaliNonDSPUiPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        #endregion
    }
}
