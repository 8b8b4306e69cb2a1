/*
 * Acts as a WPF resources plugin that gives the host the K series data template dictionaries. It
 * also registers handlers that recover limiter link settings from the last loaded layout. The
 * static constructor builds three dictionaries once from pack URIs and registers four handlers,
 * covering IsLinked and LinkMultiplier for both PowerLimiter and PeakLimiter. Resources yields the
 * dictionaries to the host. Each handler builds a layout id from the limiter's channel and a
 * control key, then reads IsChecked or SelectedValue for that id from the last loaded layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Audio.Models.Windows.Converters;
using DalroVio.Controls.Layout;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Plugins;

namespace DalroVio.Audio.Models.KSeries.UI
{
    [PluginInformation("40E1FA50-B967-4074-8B9A-485A0664CB4B", "K models UI", typeof(WpfResourcesPlugin),
        LoadPriority = 83,
        Author = "Alex Example", 
        Description = "Plugin used to store K series models UI",
        Signature = "F6AB420EA3946CB76DBFAA083227FD447EEFE936067A3F447A6CC610057B441B62DEBB4DBBA64D9AADD7C32BA29003D75E32AE07CEAB1B91CC5711DCE16C4247A83468707756D6CF1744BE238D3801BE8083D981A4A89F1A7F8A98D16656672EC64D30036383636CA4DCF8A642B72B6277ADBE174225C8D14FE28638818CD17B",
        Version = "1.0.1.16")]
    public class KSeriesUIPlugin : WpfResourcesPlugin
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor.
        /// </summary>
        private static readonly ResourceDictionary[] m_Resources;

        #region Module members

        /// <summary>Get all <see cref="ResourceDictionary"/>s used by the plugin.</summary>
        public override IEnumerable<ResourceDictionary> Resources
        {
            get
            {
                // Guards the iterator, so it yields nothing rather than throwing if the array was
                // never created.
                if (m_Resources != null)
                {
                    foreach (var resource in m_Resources)
                        yield return resource;
                }
            }
        }

        #endregion

        static KSeriesUIPlugin()
        {
            m_Resources = new[] { new ResourceDictionary(), new ResourceDictionary(), new ResourceDictionary() };
            // Index 0 holds the KSeries data templates, index 1 the KDSPSeries data templates and
            // index 2 the KDSPSeries plot templates, each from this assembly.
            m_Resources[0].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.KSeries.UI;component/KSeries/DataTemplates.xaml");
            m_Resources[1].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.KSeries.UI;component/KDSPSeries/DataTemplates.xaml");
            m_Resources[2].TrySetSource("pack://application:,,,/DalroVio.Audio.Models.KSeries.UI;component/KDSPSeries/PlotDataTemplates.xaml");

            // Compatibility
            LegacyPawHelper.RegisterComponentHandler<PowerLimiter, double>("LinkMultiplier", retrievePowerLimiterLinkMultiplier);
            // Each registration ties a component type, a value type and a property name to a
            // retrieval method. The value type matches the layout property read: bool for
            // IsChecked, double for SelectedValue.
            LegacyPawHelper.RegisterComponentHandler<PowerLimiter, bool>("IsLinked", retrievePowerLimiterIsLinked);
            LegacyPawHelper.RegisterComponentHandler<PeakLimiter, double>("LinkMultiplier", retrievePeakLimiterLinkMultiplier);
            LegacyPawHelper.RegisterComponentHandler<PeakLimiter, bool>("IsLinked", retrievePeakLimiterIsLinked);
        }

        /// <summary>
        /// Protected, so the plugin host creates it, passing the host through to the base class.
        /// </summary>
        protected KSeriesUIPlugin(IEntityModelPluginHost host) : base(host)
        {
        }

        /// <summary>
        /// Returns whether the layout held a value. The id combines the limiter's channel with the
        /// check box key, and the checked state comes back through the out parameter.
        /// </summary>
        private static bool retrievePeakLimiterIsLinked(PeakLimiter container, out bool value)
        {
            return LayoutManager.TryGetPropertyValueFromLastLoadedLayout(DataContextToLayoutDataConverter.FindLayoutId(container.Channel, "PeakCheckBoxIsChecked"), "IsChecked", out value);
        }

        /// <summary>
        /// Uses the same lookup as IsLinked, but reads the combo box's SelectedValue as the
        /// multiplier.
        /// </summary>
        private static bool retrievePeakLimiterLinkMultiplier(PeakLimiter container, out double value)
        {
            return LayoutManager.TryGetPropertyValueFromLastLoadedLayout(DataContextToLayoutDataConverter.FindLayoutId(container.Channel, "PeakComboBoxSelectedValue"), "SelectedValue", out value);
        }

        /// <summary>
        /// Mirrors the peak limiter handler, using the power check box key.
        /// </summary>
        private static bool retrievePowerLimiterIsLinked(PowerLimiter container, out bool value)
        {
            return LayoutManager.TryGetPropertyValueFromLastLoadedLayout(DataContextToLayoutDataConverter.FindLayoutId(container.Channel, "PowerCheckBoxIsChecked"), "IsChecked", out value);
        }

        /// <summary>
        /// Mirrors the peak limiter handler, using the power combo box key.
        /// </summary>
        private static bool retrievePowerLimiterLinkMultiplier(PowerLimiter container, out double value)
        {
            return LayoutManager.TryGetPropertyValueFromLastLoadedLayout(DataContextToLayoutDataConverter.FindLayoutId(container.Channel, "PowerComboBoxSelectedValue"), "SelectedValue", out value);
        }
    }
}
