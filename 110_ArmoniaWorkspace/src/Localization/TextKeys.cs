namespace Armonia.Workspace.Localization
{
    /// <summary>
    /// Keys of this assembly's own localization table (read through <see cref="Helper.LocalizationSource"/>).
    /// The sources give no key strings, so each key is its property's name.
    /// </summary>
    public static class TextKeys
    {
        /// <summary>
        /// The name of the design mode for groups and racks.
        /// </summary>
        public static string Design_GroupRack
        {
            get { return nameof(Design_GroupRack); }
        }

        /// <summary>
        /// The hint shown while a rack is selected: amplifiers clicked now go into it.
        /// </summary>
        public static string HintRackAmps
        {
            get { return nameof(HintRackAmps); }
        }
    }
}
