/*
 * Plugin entry point that gives the host the monitor's feature factory singleton and its resource
 * dictionary, and adds a measurement-logging options group. OnInitialize loads the
 * DataTemplates.xaml dictionary that PluginResources later yields. OnActivate builds a localized
 * group holding one LogMeasuresSettingsOptionItem and adds it to the options pane taken from IoC.
 */
using System.Collections.Generic;
using System;
using System.Windows;
using Armonia.UI.Options;
using Armonia.UI.ViewModels.Options;
using Caliburn.Micro;
using DalroVio.Audio.Features.Monitor.Localization;
using DalroVio.Audio.Features.Monitor.ViewModels.Options;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.MVVM.Windows.Extensions;
using Armonia.Common;
using DalroVio.MVVM;

namespace DalroVio.Audio.Features.Monitor
{
    /// <summary>
    /// The Guid in this attribute is the value MonitorFeatureFactory.PluginGuid returns.
    /// </summary>
    [PluginInformation("4CBA7A44-429D-4bd1-BE43-2C9614AE2ED2", "Monitor", typeof(DalroVio.Audio.Windows.FeaturePlugin), Author = "Jane Doe", Description = "Monitor", Version = "1.1.1.1", Signature = "DED1CEB9B5D21AD46C5500FC3AC893850C0D44EECCB94D0F25C5AC0804E24111E4CA38ACACE159CFB3259F0CEFF046D79D5C72350A21E55DCCC08C3BF19D4A780FEB27C80FB8A4235BB0B3A2B0B4CBE2DB767CF93622653F8D53CB0D96CD355A5C53466FC16B88B09820CF85D24B8917CC6DCB8183AE677340EBC6DEFEB49FD6")]
    public class MonitorFeaturePlugin : FeaturePlugin
    {
        /// <summary>
        /// Null until OnInitialize runs, so PluginResources yields null if it is read earlier.
        /// </summary>
        private ResourceDictionary m_Resources;

        public override IEnumerable<ResourceDictionary> PluginResources
        {
            get
            {
                yield return m_Resources;
            }
        }

        public override IEnumerable<FeatureFactory> FeatureFactories
        {
            get
            {
                // Always the same singleton, so every plugin instance shares one factory, one set
                // of timers and one reference time.
                yield return MonitorFeatureFactory.Instance;
            }
        }

        protected MonitorFeaturePlugin(IAudioPluginHost host)
            : base(host)
        { }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Loading resources
            m_Resources = new ResourceDictionary();
            // Pack URI pointing at the DataTemplates.xaml compiled into this assembly.
            m_Resources.TrySetSource("pack://application:,,,/DalroVio.Audio.Features.Monitor;component/DataTemplates.xaml");
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Each activation builds a new group and item and appends it to the pane's groups.
            IOptionsPane optionPane = IoC.Get<IOptionsPane>();
            OptionItemGroup log_options = new OptionItemGroup(UIGuids.Options.Groups.MeasurementLogging);
            log_options.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, TextKeys.MeasurementLoggingSettingsTitle);
            log_options.Priority = 2;

            // The item's constructor reads the current logging settings from the log service.
            LogMeasuresSettingsOptionItem logItem = new LogMeasuresSettingsOptionItem();
            logItem.SetLocalized(x => x.DisplayName, Localization.Helper.LocalizationSource, TextKeys.MeasurementLoggingEnableTitle);

            log_options.Items.Add(logItem);
            optionPane.Groups.Add(log_options);
        }
    }
}
