namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Localization
{
    /// <summary>
    /// Keys of the X-series firmware updater's texts (looked up in Helper.LocalizationSource), named
    /// as the system list's keys for the same firmware-update states.
    /// </summary>
    public static class TextKeys
    {
        public static string Name => "PLUGIN_Name";
        public static string UpdateReady => "TEXT_UpdateReady";
        public static string UpToDateFirmwareShort => "TEXT_UpToDateFirmwareShort";
        public static string DownloadingFirmware => "TEXT_DownloadingFirmware";
        public static string DownloadNeeded => "TEXT_DownloadNeeded";
        public static string Installing => "TEXT_Installing";
        public static string Uploading => "TEXT_Uploading";
        public static string Initialization => "TEXT_Init";
        public static string InstallationError => "TEXT_InstallationError";
        public static string InstallationSuccess => "TEXT_InstallationSuccess";
    }
}
