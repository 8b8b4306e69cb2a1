namespace DalroVio.Audio.Features.Monitor.Localization
{
    /// <summary>
    /// Keys of the monitor feature's localized texts (looked up in Helper.LocalizationSource). The
    /// sources give no resource names for them, so each key is its member's name.
    /// </summary>
    public static class TextKeys
    {
        public static string MeasurementLoggingSettingsTitle => nameof(MeasurementLoggingSettingsTitle);

        public static string MeasurementLoggingEnableTitle => nameof(MeasurementLoggingEnableTitle);
    }
}
