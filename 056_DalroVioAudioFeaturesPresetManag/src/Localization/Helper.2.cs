using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Features.PresetManager.Localization
{
    /// <summary>
    /// Holds the single text table shared by this assembly's screens.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The source is keyed by this assembly's name, so the table is read from the assembly that
        /// holds Helper.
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
