/*
 * Exposes one localization source, created once from this assembly's name and the
 * LocalizationTable name, for resolving text keys.
 */
using DalroVio.Globalization;

namespace Armonia.RemoteEntitiesList.Localization
{
    public static class Helper
    {
        public static LocalizationSource LocalizationSource => m_LocalizationSource;


        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, nameof(LocalizationTable));
    }
}
