/*
 * Provides the IPAL UI plugin. It declares an empty subclass of the IPAL view model, marked with
 * MEF's Export so the container can supply it, and a WPF resources plugin that hands its host two
 * data-template dictionaries. The static constructor builds both dictionaries once, before the
 * type is first used, and every instance shares them. The Resources getter replays them lazily in
 * array order. On activation the plugin checks its host type and only logs a warning when the host
 * is not an audio host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Helpers;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;
using DalroVio.Controls;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Audio.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Plugins;



namespace DalroVio.Audio.Models.Ipal.IPAL
{
    /// <summary>
    ///     Exported IPAL view model
    /// </summary>
    [Export]
    public class IPALViewModel : Models.Ipal.UI.ViewModels.IPALViewModel
    {
    }
}

namespace DalroVio.Audio.Models.Ipal.UI
{
    /// <summary>
    ///     Plugin used to manage the series UI
    /// </summary>
    [PluginInformation("39F16044-22FE-4EB2-9155-E542C36138F4", "IPAL-MDrive UI", typeof(WpfResourcesPlugin), Author = "Jane Doe", Description = "Plugin used to store IPAL models", LoadPriority = 83, Signature = "D76D4644726126321642B488D0D33C87A97F770E82291933F92FCAC87A962B8B47D905CB91C1196F76262617DA658784012F52059147B26C9B8196B4243FA54F2B2D3EDC622DA9C5C94A5D12B386A396E0B9BC58C54FE00E5247F7BCD4BC7A9DF010A05082B7FC9CCB2857F236829A3C33B9F28AA04396D7897DC9D5061043E2", Version = "1.0.1.16")]
    public class IPALSeriesUIPlugin : WpfResourcesPlugin
    {
        #region Private resourcedictionaries
        /// <summary>
        ///     Collection of local resources
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Initialize on static constructor used")] private static readonly ResourceDictionary[] m_resources = null;
        #endregion

        #region Public properties
        /// <summary>
        ///     Gets the resources defined in by this object
        /// </summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            // Iterator getter: nothing runs until the caller enumerates, and each enumeration
            // walks the shared static array again, yielding index 0 then index 1.
            get
            {
                // The null check yields an empty sequence instead of throwing if the array was
                // never assigned.
                if (m_resources != null)
                    foreach (ResourceDictionary res in m_resources)
                        yield return res;
            }
        }
        #endregion

        #region Static constructor
        /// <summary>
        ///     Static constructor, noted as static since its statements initialize static fields only
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Initialize on static constructor used")]
        static IPALSeriesUIPlugin()
        {
            // Both dictionaries are created before either source is set, so the array always has
            // exactly two entries even if a source fails to load.
            m_resources = new[]
            {
                new ResourceDictionary(),
                new ResourceDictionary()
            };

            // A pack URI of the form application:,,,/Assembly;component/path points at a XAML
            // resource compiled into that assembly; this one holds the IPAL data templates.
            m_resources[0].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.Ipal.UI;component/Resources/DataTemplatesIpal.xaml");
            // Second dictionary, holding the MDrive data templates; Resources yields it after the
            // IPAL one.
            m_resources[1].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.Ipal.UI;component/Resources/DataTemplatesMDrive.xaml");
           
        }
        #endregion

        #region Constructor
        /// <summary>
        ///     Parametric ctor
        /// </summary>
        /// <param name="host">Host of the plugin</param>
        private IPALSeriesUIPlugin(IEntityModelPluginHost host) : base(host) { }
        #endregion

        #region Protected method
        /// <summary>
        ///     Overrides the OnActivate method to check the plugin host
        /// </summary>
        protected override void OnActivate()
        {
            // Base activation always runs first, whatever the host type; the check below only
            // decides whether to log.
            base.OnActivate();
            // A host implementing IAudioPluginHost ends activation silently.
            if (Host is IAudioPluginHost)
                return;
            // Any other host gets a warning naming the missing interface, and activation still
            // completes without an exception.
            LogManager.Write(LogMessageType.Warning, "Could not add periodic invocations to the audio system since the plugin Host does not implement " + typeof(IAudioPluginHost).Name);
        }
        #endregion
    }
}
