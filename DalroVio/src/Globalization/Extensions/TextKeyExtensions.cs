using System.Globalization;

namespace DalroVio.Globalization.Extensions
{
    public static class TextKeyExtensions
    {
        /// <summary>
        /// Looks the key up in the culture of the application's culture host.
        /// </summary>
        public static T GetResource<T>(this TextKey key)
        {
            return LocalizationManager.GetResource<T>(key);
        }

        public static T GetResource<T>(this TextKey key, CultureInfo culture)
        {
            return LocalizationManager.GetResource<T>(key, culture);
        }

        public static string GetString(this TextKey key)
        {
            return key.GetResource<string>();
        }

        public static string GetString(this TextKey key, CultureInfo culture)
        {
            return key.GetResource<string>(culture);
        }
    }
}
