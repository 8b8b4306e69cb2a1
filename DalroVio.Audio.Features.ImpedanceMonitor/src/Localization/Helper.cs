using DalroVio.Globalization;

namespace DalroVio.Audio.Features.ImpedanceMonitor.Localization
{
    public static class Helper
    {
        public static LocalizationSource LocalizationSource
        {
            get
            {
                return m_LocalizationSource;
            }
        }

        /// <summary>
        /// The source is named after this assembly, so texts resolve against its own LocalizationTable.
        /// </summary>
        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");
    }
}
