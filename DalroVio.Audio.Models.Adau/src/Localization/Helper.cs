/*
 * Exposes one LocalizationSource for this assembly, built from the assembly's name and the
 * "LocalizationTable" table.
 */
using System.Reflection;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.Localization
{

    public static class Helper
    {
        /// <summary>
        /// Created once when the type initializes, so every caller gets the same instance.
        /// </summary>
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
