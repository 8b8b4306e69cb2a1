namespace DalroVio.Audio.Extensions.GreyBoxes.Localization
{
    /// <summary>
    /// The chiavi delle stringhe utilizzate nel modulo
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// GREYBOXES_AmplifierName
        /// </summary>
        public static string AmplifierName => "GREYBOXES_AmplifierName";

        /// <summary>
        /// GREYBOXES_ConfirmOverrideSettings
        /// </summary>
        public static string ConfirmOverrideSettings => "GREYBOXES_ConfirmOverrideSettings";        

        /// <summary>
        /// GREYBOXES_OverrideSettingsQuestion
        /// </summary>
        public static string OverrideSettingsQuestion => "GREYBOXES_OverrideSettingsQuestion";

        /// <summary>
        /// GREYBOXES_AddAll
        /// </summary>
        public static string AddAll => "GREYBOXES_AddAll";
    }
}
