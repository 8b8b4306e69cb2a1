namespace DalroVio.Audio.Features.HistoryMonitor.Localization
{
    /// <summary>
    /// Each key is the property name prefixed with "MONITOR_", e.g. ModuleTemperature maps to
    /// "MONITOR_ModuleTemperature". Keep that pattern when adding keys, since the translation
    /// resources are looked up by these exact strings and a mismatch leaves the label untranslated.
    /// EmptyString is a const, so its value is compiled into any assembly that references it and
    /// those must be rebuilt if it changes; the other keys are properties returning a new literal
    /// on each get and can change without that. The "Short" keys sit beside the full ones so a
    /// narrow column can show an abbreviated label for the same measurement. SamplingTimeFormat
    /// names a format text for the sampling time, kept separate from the MeasuresSamplingTime label
    /// so each can be translated on its own.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// Empty string value
        /// </summary>
        public const string EmptyString = "MONITOR_EmptyString";

        /// <summary>
        /// Module temperature text key.
        /// </summary>
        public static string ModuleTemperature { get { return "MONITOR_ModuleTemperature"; } }

        /// <summary>
        /// Module temperature short text key.
        /// </summary>
        public static string ModuleTemperatureShort { get { return "MONITOR_ModuleTemperatureShort"; } }

        /// <summary>
        /// Output current name text key.
        /// </summary>
        public static string OutputCurrent { get { return "MONITOR_OutputCurrent"; } }

        /// <summary>
        /// Output current short text key.
        /// </summary>
        public static string OutputCurrentShort { get { return "MONITOR_OutputCurrentShort"; } }

        /// <summary>
        /// Output voltage text key.
        /// </summary>
        public static string OutputVoltage { get { return "MONITOR_OutputVoltage"; } }

        /// <summary>
        /// Output voltage short text key.
        /// </summary>
        public static string OutputVoltageShort { get { return "MONITOR_OutputVoltageShort"; } }

        /// <summary>
        /// Load impedance text key.
        /// </summary>
        public static string LoadImpedance { get { return "MONITOR_LoadImpedance"; } }

        /// <summary>
        /// Load impedance short text key.
        /// </summary>
        public static string LoadImpedanceShort { get { return "MONITOR_LoadImpedanceShort"; } }

        /// <summary>
        /// Computed load impedance text key.
        /// </summary>
        public static string AverageLoadImpedance { get { return "MONITOR_AverageLoadImpedance"; } }

        /// <summary>
        /// Computed load impedance short text key.
        /// </summary>
        public static string AverageLoadImpedanceShort { get { return "MONITOR_AverageLoadImpedanceShort"; } }


        ///<summary>
        /// Computed OutPower
        /// </summary>
        public static string ComputedOutPower { get { return "MONITOR_ComputedOutPower"; } }

        ///<summary>
        /// Computed OutPower short
        /// </summary>
        public static string ComputedOutPowerShort { get { return "MONITOR_ComputedOutPowerShort"; } }


        #region Measurement Logging

        ///<summary>
        /// Measurement logging settings title
        /// </summary>
        public static string MeasurementLoggingSettingsTitle { get { return "MONITOR_MeasurementLoggingSettingsTitle"; } }

        ///<summary>
        /// Enable measurement logging to file
        /// </summary>
        public static string MeasurementLoggingEnableTitle { get { return "MONITOR_MeasurementLoggingEnableTitle"; } }

        ///<summary>
        /// Measurement logging folder path
        /// </summary>
        public static string MeasurementLoggingFolderPath { get { return "MONITOR_MeasurementLoggingFolderPath"; } }


        ///<summary>
        /// Measures sampling time
        /// </summary>
        public static string MeasuresSamplingTime { get { return "MONITOR_MeasuresSamplingTime"; } }

        ///<summary>
        /// Measures sampling time format
        /// </summary>
        public static string SamplingTimeFormat { get { return "MONITOR_SamplingTimeFormat"; } }

        #endregion

    }
}
