/*
 * Supplies a fixed set of string keys, each made of the prefix TEXT_ followed by the property's
 * own name.
 */
namespace DalroVio.Audio.Extensions.Marketplace.Localization
{
    /// <summary>
    /// Holds no fields or state; every property is expression-bodied, so its string is produced
    /// anew on each read, and no instance is needed.
    /// </summary>
    public static class TextKeys
    {
	    /// <summary>
	    /// The $ prefix has no placeholders, so the value never varies; for example, reading
	    /// Install returns "TEXT_Install".
	    /// </summary>
	    public static string InstallationSucceded => $"TEXT_InstallationSucceded";
	    public static string UpdateAll => $"TEXT_UpdateAll";
	    public static string MarketPlaceOffline => $"TEXT_MarketPlaceOffline";
	    public static string Install => $"TEXT_Install";
	    public static string Uninstall => $"TEXT_Uninstall";
	    public static string Details => $"TEXT_Details";
	    public static string Online => $"TEXT_Online";
	    public static string NoUpdateAvailable => $"TEXT_NoUpdateAvailable";
	    public static string Installed => $"TEXT_Installed";
	    public static string Updates => $"TEXT_Updates";
	    public static string Publisher => $"TEXT_Publisher";
	    public static string Type => $"TEXT_Type";
	    public static string Downloads => $"TEXT_Downloads";
	    public static string InstalledVersion => $"TEXT_InstalledVersion";
	    public static string Version => $"TEXT_Version";
	    public static string Description => $"TEXT_Description";
	    public static string ReleaseNotes => $"TEXT_ReleaseNotes";
	    public static string Refresh => $"TEXT_Refresh";
	    public static string Filters => $"TEXT_Filters";
	    public static string Page => $"TEXT_Page";
		/// <summary>
		/// These entries keep the same pattern, so UninstallFailed returns "TEXT_UninstallFailed";
		/// new keys can match it.
		/// </summary>
		public static string InstallationFailed => $"TEXT_InstallationFailed";
		public static string UninstallFailed => $"TEXT_UninstallFailed";
		public static string UninstallSucceded => $"TEXT_UninstallSucceded";
		public static string RestartRequired => $"TEXT_RestartRequired";
    }
}
