using DalroVio.Globalization;

namespace DalroVio.Audio.Features.SystemList.Localization
{
    /// <summary>
    /// Localization source of the system list feature: its own LocalizationTable in this assembly.
    /// </summary>
    public static class Helper
    {
        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");

        public static LocalizationSource LocalizationSource
        {
            get { return m_LocalizationSource; }
        }
    }
}
