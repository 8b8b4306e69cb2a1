namespace Armonia.UI.ViewModels.Localization
{
    /// <summary>
    /// Keys of the strings of this assembly's LocalizationTable (see <see cref="Helper.LocalizationSource"/>)
    /// </summary>
    public static class TextKeys
    {
        public static string CheckLicenseWindowTitle { get { return "TITLE_CheckLicense"; } }
        public static string ExitArmoniaNoSaveMsg { get { return "MESSAGE_ExitArmoniaNoSave"; } }
        public static string ExitArmoniaTitle { get { return "TITLE_ExitArmonia"; } }
        public static string RecentTemplate_NewProject { get { return "RecentTemplate_NewProject"; } }
    }
}
