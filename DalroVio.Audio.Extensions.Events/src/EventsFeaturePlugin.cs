using System;
using System.Collections.Generic;
using System.Linq;
using Armonia.Common;
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.Events.Localization;
using DalroVio.Audio.Extensions.Events.ViewModels;
using DalroVio.Audio.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.Plugins;

namespace DalroVio.Audio.Extensions.Events
{
    /// <summary>
    /// The events extension: registers the names of its event groups and events, keeps the registry
    /// size and the column layouts of the events pane's grids in its configuration, and puts the
    /// (MEF-exported) events pane into the shell's panes while it is active. Its guid is the one the
    /// events pane checks its notification rights under (ARMONIA.PLUGINS.&lt;guid&gt;).
    /// </summary>
    [PluginInformation("61A5B378-49D3-4188-AB7E-1CE48FA09BBE", "Events",
        typeof(AudioSuitePlugin),
        Description = "Events manager",
        Version = "2.0.0.0")]
    public class EventsFeaturePlugin : AudioSuitePlugin
    {
        private const string MAX_REGISTRY_COUNT_FIELD = "MaxRegistryCount";
        private const string COLUMN_SETTINGS_REAL_TIME_FIELD = "ColumnSettingsRealTime";
        private const string COLUMN_SETTINGS_NOTIFICATION_FIELD = "ColumnSettingsNotification";
        private const string COLUMN_SETTINGS_RECIPIENTS_FIELD = "ColumnSettingsRecipients";
        private const string COLUMN_SETTINGS_REGISTRY_FIELD = "ColumnSettingsRegistry";

        private static int m_MaxRegistryCount = 1000;
        private EventsFeature m_pane;

        static EventsFeaturePlugin()
        {
            ColumnSettingsRealTime = new SimpleObservableCollection<ColumnSettings>();
            ColumnSettingsNotification = new SimpleObservableCollection<ColumnSettings>();
            ColumnSettingsRecipients = new SimpleObservableCollection<ColumnSettings>();
            ColumnSettingsRegistry = new SimpleObservableCollection<ColumnSettings>();

            Armonia.Common.Events.Localization.LocalizationRegister.EventGroups.Register(
                Armonia.Common.Events.EventGroupIdentifiers.ApplicationRunning,
                "EVENT_GROUP_ID_ApplicationRunning",
                Helper.LocalizationSource);
            Armonia.Common.Events.Localization.LocalizationRegister.EventGroups.Register(
                Armonia.Common.Events.EventGroupIdentifiers.LinkLost,
                "EVENT_GROUP_ID_LinkLost",
                Helper.LocalizationSource);
            Armonia.Common.Events.Localization.LocalizationRegister.Events.Register(
                "{8ED0EB72-5235-44fa-8408-F7D0CF774605}",
                "EVENT_ID_ApplicationRunning",
                Helper.LocalizationSource);
            Armonia.Common.Events.Localization.LocalizationRegister.Events.Register(
                "{3C0442F2-4B4C-4da3-B2D9-60BF06FEDF85}",
                "EVENT_ID_LinkLost",
                Helper.LocalizationSource);
        }

        protected EventsFeaturePlugin(IAudioPluginHost host)
            : base(host)
        {
        }

        /// <summary>
        /// Gets the max entry count of the events registry.
        /// </summary>
        public static int MaxRegistryCount
        {
            get { return m_MaxRegistryCount; }
        }

        /// <summary>
        /// Column layouts of the real-time events grid, by column field name.
        /// </summary>
        public static SimpleObservableCollection<ColumnSettings> ColumnSettingsRealTime { get; private set; }

        public static SimpleObservableCollection<ColumnSettings> ColumnSettingsNotification { get; private set; }

        public static SimpleObservableCollection<ColumnSettings> ColumnSettingsRecipients { get; private set; }

        public static SimpleObservableCollection<ColumnSettings> ColumnSettingsRegistry { get; private set; }

        protected override void OnCreateDefaultConfiguration(PluginConfiguration configuration)
        {
            base.OnCreateDefaultConfiguration(configuration);
            configuration.Fields[MAX_REGISTRY_COUNT_FIELD] = 1000;
        }

        protected override void OnConfigurationLoaded()
        {
            base.OnConfigurationLoaded();
            object val;
            // A value of the wrong type is ignored and the current value kept.
            if (Configuration.Fields.TryGetValue(MAX_REGISTRY_COUNT_FIELD, out val) && val is int)
                m_MaxRegistryCount = (int)val;
            loadColumnSettings(COLUMN_SETTINGS_REAL_TIME_FIELD, ColumnSettingsRealTime);
            loadColumnSettings(COLUMN_SETTINGS_NOTIFICATION_FIELD, ColumnSettingsNotification);
            loadColumnSettings(COLUMN_SETTINGS_RECIPIENTS_FIELD, ColumnSettingsRecipients);
            loadColumnSettings(COLUMN_SETTINGS_REGISTRY_FIELD, ColumnSettingsRegistry);
        }

        protected override void OnConfigurationSaving()
        {
            base.OnConfigurationSaving();
            Configuration.Fields[MAX_REGISTRY_COUNT_FIELD] = m_MaxRegistryCount;
            Configuration.Fields[COLUMN_SETTINGS_REAL_TIME_FIELD] = new ColumnSettingsList { Columns = ColumnSettingsRealTime.ToList() };
            Configuration.Fields[COLUMN_SETTINGS_NOTIFICATION_FIELD] = new ColumnSettingsList { Columns = ColumnSettingsNotification.ToList() };
            Configuration.Fields[COLUMN_SETTINGS_RECIPIENTS_FIELD] = new ColumnSettingsList { Columns = ColumnSettingsRecipients.ToList() };
            Configuration.Fields[COLUMN_SETTINGS_REGISTRY_FIELD] = new ColumnSettingsList { Columns = ColumnSettingsRegistry.ToList() };
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            var shell = IoC.Get<IShell>();
            m_pane = IoC.Get<EventsFeature>();
            if (!shell.Panes.Contains(m_pane))
                shell.Panes.Add(m_pane);
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            if (m_pane != null)
            {
                IoC.Get<IShell>().Panes.Remove(m_pane);
                m_pane = null;
            }
        }

        /// <summary>
        /// A stored list replaces the current layout of its grid; a missing or unreadable field
        /// leaves it as it is.
        /// </summary>
        private void loadColumnSettings(string field, SimpleObservableCollection<ColumnSettings> target)
        {
            object val;
            if (Configuration.Fields.TryGetValue(field, out val) && val is ColumnSettingsList list)
            {
                target.Clear();
                target.AddRange(list.Columns);
            }
        }
    }
}
