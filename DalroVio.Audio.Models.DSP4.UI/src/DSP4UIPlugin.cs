/*
 * Plugin that contributes this assembly's WPF resource dictionaries to the host. A static
 * constructor loads two dictionaries, one for data templates and one for plot data templates, once
 * per process. Every plugin instance shares them and hands them out through Resources. On
 * activation, the plugin only logs a warning when its host is not an IAudioPluginHost.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Plugins;


namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Plugin metadata declaring WpfResourcesPlugin as the base type and a load priority of 83.
    /// </summary>
    [PluginInformation(
        guid: "ACA92652-127C-4B01-A1E0-5798EC724198",
        name: "DSP4 UI",
        baseType: typeof(WpfResourcesPlugin),
        Author = "Example Author",
        Description = "Plugin used to store DSP4 UI",
        Version = "1.0.1.16",
        LoadPriority = 83,
        Signature = "F7E71313A12064C39F56F25981CA2221EA0938C769ADC62588E84EA97F66A990E950DD0B57828CB8902E07E20763932AC913D01BF465AD7498A815BD414E1F10F8845C6DBAF8F7D17A719D7D6FF74A674FFA63313A09FB56B93FE72B376C6936093C18FB1A6B51F55C97D0E15E23E4199DE692362797D7C397E2C05A237BEC5E")]
    public class DSP4UIPlugin
        : WpfResourcesPlugin
    {
        #region Fields

        /// <summary>
        /// Shared by all instances of the plugin, since it is filled once in the static
        /// constructor.
        /// </summary>
        private static readonly ResourceDictionary[] m_resources;

        #endregion Fields


        #region Constructors

        static DSP4UIPlugin()
        {
            m_resources = new[]
            {
                new ResourceDictionary(),

                new ResourceDictionary(),
            };

            // The pack URIs are built from the assembly's own name, so they resolve to XAML
            // compiled into this assembly.
            m_resources[0 + 0].TrySetSource($"pack://application:,,,/{typeof(DSP4UIPlugin).Assembly.GetName().Name};component/Resources/DataTemplates.xaml");
            m_resources[0 + 1].TrySetSource($"pack://application:,,,/{typeof(DSP4UIPlugin).Assembly.GetName().Name};component/Resources/PlotDataTemplates.xaml");
        }


        private DSP4UIPlugin(IEntityModelPluginHost host)
            : base(host)
        {
            
        }

        #endregion


        #region Properties

        /// <summary>
        /// Yields the same two static dictionaries on every enumeration, in load order.
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                foreach (var resource in m_resources)
                    yield return resource;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// The base activation runs first. The host check only writes a warning and does not stop
        /// activation.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            if (!(Host is IAudioPluginHost))
            {
                LogManager.Write(LogMessageType.Warning, $"Could not add periodic invocations to the audio system since the plugin Host does not implement {nameof(IAudioPluginHost)}");
            }
        }

        #endregion Methods
    }
}
