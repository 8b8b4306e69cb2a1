namespace Armonia.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's user settings, kept by the settings provider between runs.
    /// A setting never saved reads as its type's empty value.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double SpeakerMateCarrierVoltage
        {
            get { return (double)this["SpeakerMateCarrierVoltage"]; }
            set { this["SpeakerMateCarrierVoltage"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double SpeakerMateMinMeasuredVoltage
        {
            get { return (double)this["SpeakerMateMinMeasuredVoltage"]; }
            set { this["SpeakerMateMinMeasuredVoltage"] = value; }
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
        public string MeasurementDirectory
        {
            get { return (string)this["MeasurementDirectory"]; }
            set { this["MeasurementDirectory"] = value; }
        }

        [UserScopedSetting]
        public string GeneralLogFilename
        {
            get { return (string)this["GeneralLogFilename"]; }
            set { this["GeneralLogFilename"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int GlobalLogFilter
        {
            get { return (int)this["GlobalLogFilter"]; }
            set { this["GlobalLogFilter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LogFilterReset
        {
            get { return (int)this["LogFilterReset"]; }
            set { this["LogFilterReset"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int LogCompressionThreshold
        {
            get { return (int)this["LogCompressionThreshold"]; }
            set { this["LogCompressionThreshold"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MeasuresCompressionThreshold
        {
            get { return (int)this["MeasuresCompressionThreshold"]; }
            set { this["MeasuresCompressionThreshold"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int MeasuresSamplingTime
        {
            get { return (int)this["MeasuresSamplingTime"]; }
            set { this["MeasuresSamplingTime"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool LoggingMeasurementActivation
        {
            get { return (bool)this["LoggingMeasurementActivation"]; }
            set { this["LoggingMeasurementActivation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public System.Windows.WindowState WindowMainState
        {
            get { return (System.Windows.WindowState)this["WindowMainState"]; }
            set { this["WindowMainState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0,0")]
        public System.Windows.Point WindowMainLocation
        {
            get { return (System.Windows.Point)this["WindowMainLocation"]; }
            set { this["WindowMainLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0,0")]
        public System.Windows.Size WindowMainSize
        {
            get { return (System.Windows.Size)this["WindowMainSize"]; }
            set { this["WindowMainSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShouldResetLogFilter
        {
            get { return (bool)this["ShouldResetLogFilter"]; }
            set { this["ShouldResetLogFilter"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int AutoSaveDelay
        {
            get { return (int)this["AutoSaveDelay"]; }
            set { this["AutoSaveDelay"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int AutoSaveMaxFiles
        {
            get { return (int)this["AutoSaveMaxFiles"]; }
            set { this["AutoSaveMaxFiles"] = value; }
        }

        [UserScopedSetting]
        public string DefaultSerialPort
        {
            get { return (string)this["DefaultSerialPort"]; }
            set { this["DefaultSerialPort"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("00:00:00")]
        public System.TimeSpan MinInvokeDelay
        {
            get { return (System.TimeSpan)this["MinInvokeDelay"]; }
            set { this["MinInvokeDelay"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("00:00:00")]
        public System.TimeSpan MinProbeDelay
        {
            get { return (System.TimeSpan)this["MinProbeDelay"]; }
            set { this["MinProbeDelay"] = value; }
        }
    }
}
