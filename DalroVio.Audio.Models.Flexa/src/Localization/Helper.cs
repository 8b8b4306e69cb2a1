/*
 * Provides one shared localization source, built from this assembly's name and the table name
 * LocalizationTable.
 */
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Localization
{
    public static class Helper
    {
        public static LocalizationSource LocalizationSource
        {
            get => m_LocalizationSource;
        }

        /// <summary>
        /// Created once when the class is initialized, so every read of the property returns this
        /// same instance.
        /// </summary>
        static readonly LocalizationSource m_LocalizationSource = new(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
    }
}
