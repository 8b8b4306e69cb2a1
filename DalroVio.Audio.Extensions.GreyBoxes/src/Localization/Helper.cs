using DalroVio.Globalization;

namespace DalroVio.Audio.Extensions.GreyBoxes.Localization
{
    public static class Helper
    {
        private static readonly LocalizationSource m_LocalizationSource = new LocalizationSource(typeof(Helper).Assembly.GetName().Name, "LocalizationTable");

        public static LocalizationSource LocalizationSource
        {
            get { return m_LocalizationSource; }
        }
    }
}
