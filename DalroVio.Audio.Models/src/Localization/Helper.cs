/*
 * Holds one shared LocalizationSource, built once from this assembly's name and a table named
 * LocalizationTable, and exposes it read-only.
 */
namespace DalroVio.Audio.Models.Localization
{
    using DalroVio.Globalization;

    public static class Helper
    {
        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");

        public static LocalizationSource LocalizationSource
        {
            get { return m_LocalizationSource; }
        }
    }
}
