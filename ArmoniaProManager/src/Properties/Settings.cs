namespace ArmoniaProManager.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's user settings, kept by the settings provider between runs.
    /// A setting never saved reads as its default, or else as its type's empty value.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        public string Culture
        {
            get { return (string)this["Culture"]; }
            set { this["Culture"] = value; }
        }

        [UserScopedSetting]
        public string CurrentMeasureSystem
        {
            get { return (string)this["CurrentMeasureSystem"]; }
            set { this["CurrentMeasureSystem"] = value; }
        }

        [UserScopedSetting]
        public string LogDirectory
        {
            get { return (string)this["LogDirectory"]; }
            set { this["LogDirectory"] = value; }
        }

        [UserScopedSetting]
        public string GeneralLogFilename
        {
            get { return (string)this["GeneralLogFilename"]; }
            set { this["GeneralLogFilename"] = value; }
        }

        /// <summary>
        /// The filter of the sibling program's release build: errors, warnings and information (LogMessageFilter.Informations)
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("63")]
        public int GlobalLogFilter
        {
            get { return (int)this["GlobalLogFilter"]; }
            set { this["GlobalLogFilter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LogCompressionThreshold
        {
            get { return (int)this["LogCompressionThreshold"]; }
            set { this["LogCompressionThreshold"] = value; }
        }

        /// <summary>
        /// True until the program has been run once after its installation
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsFirstRun
        {
            get { return (bool)this["IsFirstRun"]; }
            set { this["IsFirstRun"] = value; }
        }

        [UserScopedSetting]
        public string PluginsDirectory
        {
            get { return (string)this["PluginsDirectory"]; }
            set { this["PluginsDirectory"] = value; }
        }

        [UserScopedSetting]
        public string AutoSaveDirectory
        {
            get { return (string)this["AutoSaveDirectory"]; }
            set { this["AutoSaveDirectory"] = value; }
        }

        /// <summary>
        /// No delay unless set (the host clamps it at zero); a time span setting needs a default to be read
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("00:00:00")]
        public System.TimeSpan MinInvokeDelay
        {
            get { return (System.TimeSpan)this["MinInvokeDelay"]; }
            set { this["MinInvokeDelay"] = value; }
        }

        /// <summary>
        /// No delay unless set (the host clamps it at zero); a time span setting needs a default to be read
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("00:00:00")]
        public System.TimeSpan MinProbeDelay
        {
            get { return (System.TimeSpan)this["MinProbeDelay"]; }
            set { this["MinProbeDelay"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int PrioritiesCount
        {
            get { return (int)this["PrioritiesCount"]; }
            set { this["PrioritiesCount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int UnhandledThreshold
        {
            get { return (int)this["UnhandledThreshold"]; }
            set { this["UnhandledThreshold"] = value; }
        }

        [UserScopedSetting]
        public string SelectedNIC
        {
            get { return (string)this["SelectedNIC"]; }
            set { this["SelectedNIC"] = value; }
        }

        [UserScopedSetting]
        public string IPAddress
        {
            get { return (string)this["IPAddress"]; }
            set { this["IPAddress"] = value; }
        }

        [UserScopedSetting]
        public string UDPPort
        {
            get { return (string)this["UDPPort"]; }
            set { this["UDPPort"] = value; }
        }

        /// <summary>
        /// Empty while no serial port is chosen (no serial link)
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SerialPort
        {
            get { return (string)this["SerialPort"]; }
            set { this["SerialPort"] = value; }
        }
    }
}
