/*
 * Exposes one shared LocalizationSource, built once from this assembly's name and the
 * "LocalizationTable" table, so every caller reads the same instance.
 */
using DalroVio.Globalization;

namespace Armonia.Workspace.Localization
{
    public static class Helper
    {
        private readonly static LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
        public static LocalizationSource LocalizationSource
        {
            get
            {
                return m_LocalizationSource;
            }
        }
    }
}
