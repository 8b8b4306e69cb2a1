namespace Armonia.Workspace.Localization
{
    /// <summary>
    /// The workspace's resource table (LocalizationTable.resx beside this file), which the room and
    /// text-key converters read by key. The sources give no table entries, so the table ships empty
    /// and every lookup falls back to the key the converters pass.
    /// </summary>
    internal class LocalizationTable
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal LocalizationTable()
        {
        }

        /// <summary>
        /// Created on first use from this assembly's embedded table.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Armonia.Workspace.Localization.LocalizationTable", typeof(LocalizationTable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Null until set, so each lookup uses the calling thread's UI culture.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
