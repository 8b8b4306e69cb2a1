/*
 * Exposes two read-only properties, each returning a fixed uppercase key string.
 */
namespace DalroVio.Audio.Models.Speaker.Localization
{
    public static class TextKeys
    {
        /// <summary>
        /// Expression-bodied getters return the same literal on every access.
        /// </summary>
        public static string NotLinkedDescription => "DESCRIPTION_NOT_LINKED";
        public static string EqNotSupportedDescription => "DESCRIPTION_EQ_NOT_SUPPORTED";
    }
}
