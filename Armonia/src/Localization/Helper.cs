/*
 * Holds one shared localization source for this assembly, exposed through a read-only property.
 */
using DalroVio.Globalization;
using System.Reflection;

namespace Armonia.Localization
{
    public static class Helper
    {
        /// <summary>
        /// Created once, at type initialization, from the assembly's simple name and a fixed table
        /// name.
        /// </summary>
        static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
        public static LocalizationSource LocalizationSource { get { return m_LocalizationSource; } }
    }
}
