using DalroVio.Globalization;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Features.PresetManager.Localization
{
    /// <summary>
    /// Represent a static helper class for featuring localization.
    /// </summary>
    public static class Helper
    {
        #region Private Static Fields
        /// <summary>
        /// Built once per application domain from the assembly's simple name and the table name
        /// "LocalizationTable", which matches the generated LocalizationTable resource class.
        /// </summary>
        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
        #endregion

        #region Public Static Properties

        /// <summary>
        /// Gets the localization source bound to this assembly's localization table.
        /// </summary>
        public static LocalizationSource LocalizationSource
        {
            get { return m_LocalizationSource; }
        }

        #endregion
    }
}
