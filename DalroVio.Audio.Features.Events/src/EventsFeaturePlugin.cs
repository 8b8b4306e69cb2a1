using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using DalroVio.Audio.Features.Events.Localization;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Controls.Extensions;
using DalroVio.Diagnostics.Logging;
using DalroVio.Events.Logging;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Features.Events
{
    /// <summary>
    /// Provides a <see cref="FeaturePlugin"/> class that serves as a base class to define a plugin that operates in the context of an Audio application
    /// </summary>
    [PluginInformation("61A5B378-49D3-4188-AB7E-1CE48FA09BBE", "Events",
        typeof(FeaturePlugin),
        Author = "Alex Sample & Robin Example",
        Description = "Events manager",
        Version = "2.0.0.0",
        LoadPriority = 50,
        Signature = "E57D184E18E7435C7B62946E9AB6A2F0D569C1D583C56D03BF9DBFCD2D015ED823A9C9D8BD06415C87F20D4B2DD0CC8C7234E9F9D14F4A16B15FA4516B5A1A2061FD3DBF7F08A3FEA2045CE16EC990427C9F090D9630F1FD687089BBC275A909437514CEA02A96EAF6D775061C8161054333578BAC18F2B38EFDF96A5757EF76")]
    public class EventsFeaturePlugin : FeaturePlugin
    {
        private const string DEFAULT_LOG_FILE_NAME = "EventLog.xml";
        private const string DEFAULT_NOTIFICATION_SETTINGS_FILE_NAME = "NotificationSettings.xml";
        #region Private Fields
        /// <summary>
        /// Starts at 1000 and is replaced only when the loaded configuration holds an Int32 under
        /// MaxRegistryCount.
        /// </summary>
        static int m_MaxRegistryCount = 1000;
        /// <summary>
        /// Static, so the most recently constructed plugin instance sets the log manager used by
        /// every static Log call.
        /// </summary>
        static ILogWriterManager m_CurrentLogManager;   // we want to log directly to the used log manager, don't rely on the IPluginHost
        /// <summary>
        /// Stays null until OnInitialize runs, so PluginResources yields null before then.
        /// </summary>
        ResourceDictionary m_Resources;                 // the set of resource dictionaries (for data templates) to be merged onto the application global set
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the max entity count for events registry
        /// </summary>
        public static int MaxRegistryCount
        {
            get
            {
                return m_MaxRegistryCount;
            }
        }
        #endregion
        /// <summary>
        /// The static constructor registers the event group and event localization keys before any
        /// instance exists, so names resolve as soon as the type is touched.
        /// </summary>
        static EventsFeaturePlugin()
        {
            Armonia.Common.Events.Localization.LocalizationRegister.EventGroups.Register(
                Armonia.Common.Events.EventGroupIdentifiers.ApplicationRunning,
                "EVENT_GROUP_ID_ApplicationRunning",
                Helper.LocalizationSource);
            Armonia.Common.Events.Localization.LocalizationRegister.EventGroups.Register(
                Armonia.Common.Events.EventGroupIdentifiers.LinkLost,
                "EVENT_GROUP_ID_LinkLost",
                Helper.LocalizationSource);
            // The event ids are registered as braced GUID strings; the same text must be used
            // wherever these events are looked up.
            Armonia.Common.Events.Localization.LocalizationRegister.Events.Register(
                "{8ED0EB72-5235-44fa-8408-F7D0CF774605}",
                "EVENT_ID_ApplicationRunning",
                Helper.LocalizationSource);
            Armonia.Common.Events.Localization.LocalizationRegister.Events.Register(
                "{3C0442F2-4B4C-4da3-B2D9-60BF06FEDF85}",
                "EVENT_ID_LinkLost",
                Helper.LocalizationSource);
        }

        #region Public Methods
        /// <summary>
        /// Logs an information message
        /// </summary>
        /// <param name="text">The text to log</param>
        public static void Log(string text)
        {
            // Logging is silently skipped until a plugin instance has stored the log manager.
            if (m_CurrentLogManager != null)
            {
                m_CurrentLogManager.Write(LogMessageType.Information, "[EventsFeaturePlugin] " + text);
            }
        }
        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="text">The text to log</param>
        public static void LogError(string text)
        {
            if (m_CurrentLogManager != null)
            {
                m_CurrentLogManager.Write(LogMessageType.Error, "[EventsFeaturePlugin] " + text);
            }
        }
        #endregion
        #region Plugin overrides

        /// <summary>
        /// Gets the resources (if any) provided by the plugin
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ResourceDictionary> PluginResources
        {
            get
            {
                // Always yields exactly one item, even when m_Resources is still null.
                yield return m_Resources;
            }
        }
        /// <summary>
        /// Gets a value that indicates the feature controllers that are hosted in the plugin, if any
        /// </summary>
        public override System.Collections.Generic.IEnumerable<FeatureFactory> FeatureFactories
        {
            get
            {
                yield return EventsFeatureFactory.Instance;
            }
        }

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EventsFeaturePlugin"/> class.
        /// </summary>
        /// <param name="host">The instance of the plugin host</param>
        protected EventsFeaturePlugin(IAudioPluginHost host)
            : base(host)
        {
            // The host is cast to IPluginHost to reach LogManager; a host that does not implement
            // it throws here.
            m_CurrentLogManager = host.LogManager;
        }
        #endregion
        #region Internal Methods

        /// <summary>
        /// Initialization of the plugin. This method must never throw any exception, because initialization is required by the system
        /// </summary>
        /// <remarks>Since this method is also invoked by the designer, implementers should <b>never</b> throw any exception</remarks>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_Resources = new ResourceDictionary();
            // TrySetSource is used so a missing or bad DataTemplates.xaml does not throw, keeping
            // initialization free of exceptions as required.
            m_Resources.TrySetSource("pack://application:,,,/DalroVio.Audio.Features.Events;component/DataTemplates.xaml");
        }

        /// <summary>
        /// This is called during initialization if no configuration exists to define the configuration of the plugin
        /// </summary>
        /// <param name="configuration">The instance of the <see cref="PluginConfiguration"/> class to be configured</param>
        protected override void OnCreateDefaultConfiguration(PluginConfiguration configuration)
        {
            base.OnCreateDefaultConfiguration(configuration);
            // These defaults mirror the fallbacks in OnConfigurationLoaded; change both together.
            configuration.Fields["MaxRegistryCount"] = 1000;
            configuration.Fields["EventLogFileName"] = DEFAULT_LOG_FILE_NAME;
            configuration.Fields["NotificationSettingsFileName"] = DEFAULT_NOTIFICATION_SETTINGS_FILE_NAME;
        }

        /// <summary>
        /// This is called during initialization if a configuration exists and has been successful loaded
        /// </summary>
        protected override void OnConfigurationLoaded()
        {
            base.OnConfigurationLoaded();
            try
            {
                object val = null;
                // A value of the wrong type is ignored and the current limit kept, rather than
                // failing.
                if (Configuration.Fields.TryGetValue("MaxRegistryCount", out val) && val is Int32)
                    m_MaxRegistryCount = (Int32)val;
                string logFileName = DEFAULT_LOG_FILE_NAME;
                if (Configuration.Fields.TryGetValue("EventLogFileName", out val) && val is string)
                    logFileName = (string)val;
                string notificationSettingsFileName = DEFAULT_NOTIFICATION_SETTINGS_FILE_NAME;
                if (Configuration.Fields.TryGetValue("NotificationSettingsFileName", out val) && val is string)
                    notificationSettingsFileName = (string)val;
                // Both files live in the host's AppDataDirectory; a rooted file name in
                // configuration replaces that directory, since Path.Combine keeps the second path
                // when it is rooted.
                EventsFeatureFactory.Instance.EventLogPath = Path.Combine(((IHostApplication)(object)Host).Info.AppDataDirectory, logFileName);
                EventsFeatureFactory.Instance.NotificationSettingsPath = Path.Combine(((IHostApplication)(object)Host).Info.AppDataDirectory, notificationSettingsFileName);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// This is called during shutdown for any finalization processing required before the application terminates
        /// </summary>
        protected override void OnShutdown()
        {
            // FeatureFactories yields the singleton factory, so this reaches
            // EventsFeatureFactory.Instance.
            EventsFeatureFactory factory = this.FeatureFactories.FirstOrDefault() as EventsFeatureFactory;
            if (factory != null)
                factory._SignalSave();
            base.OnShutdown();
        }
        #endregion

    }
}
