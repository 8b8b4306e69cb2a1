/*
 * Holds one static LocalizationSource, created once from this assembly's simple name and the table
 * name LocalizationTable.
 */
using DalroVio.Globalization;

namespace Armonia.UI.Views.Localization
{
    public static class Helper
    {
        #region Properties

        public static LocalizationSource LocalizationSource { get { return m_LocalizationSource; } }

        #endregion

        #region Members

        /// <summary>
        /// Being static readonly, it is built when the type initializes, and the property returns
        /// this same instance.
        /// </summary>
        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");

        #endregion
    }
}
