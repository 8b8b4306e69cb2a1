/*
 * Exposes one shared LocalizationSource, created once at type initialization from this assembly's
 * simple name and the "LocalizationTable" resource table.
 */
using System.Reflection;

using DalroVio.Globalization;

namespace DalroVio.Audio.Models.DSP4.Localization
{
    public static class Helper
    {
        public static LocalizationSource LocalizationSource => m_LocalizationSource;

        private static readonly LocalizationSource m_LocalizationSource = new(Assembly.GetAssembly(typeof(Helper))!.GetName().Name!, "LocalizationTable");
    }
}
