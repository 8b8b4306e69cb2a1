using System.Globalization;
using DalroVio.Windows.Globalization;
using TextKey = DalroVio.Globalization.TextKey;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Provides useful extension methods for the <see cref="TextKey"/> class.
    /// </summary>
    public static class TextKeyExtensions
    {
        /// <summary>
        /// Retrieves a resource with the specified text key.
        /// </summary>
        /// <typeparam name="T"> The type of the requested resource. </typeparam>
        /// <param name="key"> The key of the requested text. </param>
        /// <returns> The respective resource. </returns>
        public static T GetResource<T>(this TextKey key)
        {
            // Looks up the resource through LocalizationManager without passing a culture, so
            // whatever culture the manager uses by default applies.
            return LocalizationManager.GetResource<T>(key);
        }

        /// <summary>
        /// Retrieves a resource with the specified text key.
        /// </summary>
        /// <typeparam name="T"> The type of the requested resource. </typeparam>
        /// <param name="key"> The key of the requested text. </param>
        /// <param name="culture"> The requested culture.</param>
        /// <returns> The respective resource. </returns>
        public static T GetResource<T>(this TextKey key, CultureInfo culture)
        {
            // The caller's culture is passed straight to LocalizationManager, so the lookup does
            // not depend on the current UI culture.
            return LocalizationManager.GetResource<T>(key, culture);
        }

        /// <summary>
        /// Retrieves a <see cref="string"/> resource with the specified text key.
        /// </summary>
        /// <param name="key"> The key of the requested text. </param>
        /// <returns> The respective resource. </returns>
        public static string GetString(this TextKey key)
        {
            // This is shorthand for GetResource<string> with the same default-culture lookup.
            return key.GetResource<string>();
        }

        /// <summary>
        /// Retrieves a <see cref="string"/> resource with the specified text key.
        /// </summary>
        /// <param name="key"> The key of the requested text. </param>
        /// <param name="culture"> The requested culture.</param>
        /// <returns> The respective resource. </returns>
        public static string GetString(this TextKey key, CultureInfo culture)
        {
            // This is shorthand for GetResource<string> using the culture that is passed in.
            return key.GetResource<string>(culture);
        }
    }
}
