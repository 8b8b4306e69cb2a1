/*
 * Holds one localization source for this assembly, built from the assembly's simple name and a
 * fixed table name.
 */
using DalroVio.Globalization;
using System.Reflection;

namespace DalroVio.Audio.Extensions.SystemList.Localization
{
    public static class Helper
    {
        public static LocalizationSource LocalizationSource { get { return m_LocalizationSource; } }

        /// <summary>
        /// Built once, when the class is first initialized, so every caller shares this instance.
        /// </summary>
        static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(Assembly.GetAssembly(typeof(Helper)).GetName().Name, "LocalizationTable");
    }
}
