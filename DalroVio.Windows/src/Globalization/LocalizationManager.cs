/*
 * Resolves a localized resource of type T. Each GetResource overload fills in what its caller left
 * out and forwards until the overload taking a converter hands the lookup to that converter. A
 * missing culture comes from GetCurrentCulture, a missing policy becomes
 * MissingLocalizationPolicy.Default with default(T) as fallback, and a missing converter becomes
 * KeyToLocalizedResourceConverter<T>.Default. CurrentCulture is a static override shared by all
 * callers; when it is null, the culture is read from the WPF application's dispatcher thread, or
 * from the calling thread if there is no Application.
 */
using DalroVio.Globalization;
using DalroVio.Windows.Markup.Localization;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace DalroVio.Windows.Globalization
{
    public static class LocalizationManager
    {
        public static T GetResource<T>(string key)
        {
            // Uses a LocalizationSource built with no arguments, then resolves the culture through
            // GetCurrentCulture.
            return GetResource<T>(new LocalizationSource(), key);
        }
        
        public static T GetResource<T>(string assemblyName, string tableName, string key)
        {
            // A new LocalizationSource is built from assemblyName and tableName on every call.
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, GetCurrentCulture());
        }
        public static T GetResource<T>(string assemblyName, string tableName, string key, CultureInfo culture)
        {
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, culture);
        }
        public static T GetResource<T>(string assemblyName, string tableName, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue)
        {
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, missingPolicy, fallbackValue, GetCurrentCulture());
        }
        public static T GetResource<T>(string assemblyName, string tableName, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue, CultureInfo culture)
        {
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, missingPolicy, fallbackValue, culture);
        }
        
        public static T GetResource<T>(TextKey k)
        {
            // Only the source and key of the TextKey are used; the culture is resolved later by
            // GetCurrentCulture.
            return GetResource<T>(k.LocalizationSource, k.Key);
        }
        public static T GetResource<T>(TextKey k, CultureInfo culture)
        {
            return GetResource<T>(k.LocalizationSource, k.Key, culture);
        }
        
        public static T GetResource<T>(LocalizationSource localizationSource, string key)
        {
            return GetResource<T>(localizationSource, key, GetCurrentCulture());
        }
        public static T GetResource<T>(LocalizationSource localizationSource, string key, CultureInfo culture)
        {
            // Without a policy or fallback, the Default policy and default(T) are used, for
            // example null for string and 0 for int.
            return GetResource<T>(localizationSource, key, MissingLocalizationPolicy.Default, default, culture);
        }
        public static T GetResource<T>(LocalizationSource localizationSource, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue)
        {
            return GetResource<T>(localizationSource, key, missingPolicy, fallbackValue, GetCurrentCulture());
        }
        public static T GetResource<T>(LocalizationSource localizationSource, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue, CultureInfo culture)
        {
            return GetResource(localizationSource, key,  missingPolicy,  fallbackValue, culture, KeyToLocalizedResourceConverter<T>.Default);
        }
        public static T GetResource<T>(LocalizationSource localizationSource, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue, CultureInfo culture, KeyToLocalizedResourceConverter<T> converter)
        {
            // Every other overload ends here, so a custom converter changes how all of them look
            // up and convert.
            return converter.GetResource(localizationSource, key, missingPolicy, fallbackValue, culture);
        }

        #region support for CurrentCulture

        /// <summary>
        /// When set, every call that omits a culture uses this value, from any thread, instead of
        /// detecting one.
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; }

        public static CultureInfo GetCurrentCulture()
        {
            if (CurrentCulture != null) return CurrentCulture;

            var a = Application.Current;
            // Without a WPF Application there is no dispatcher, so the calling thread's culture is
            // used.
            if (a == null) return Thread.CurrentThread.CurrentCulture;

            Thread thread = null;
            CultureInfo culture = null;
            Dispatcher dispatcher = a.Dispatcher;

            thread = dispatcher.Thread;

            // The culture is read on the dispatcher's own thread; from another thread, Invoke
            // blocks until the lambda has stored it.
            if (dispatcher.CheckAccess())
            {
                culture = thread.CurrentCulture;
            }
            else
            {
                dispatcher.Invoke(() => { culture = thread.CurrentCulture; });
            }
            // If nothing was read, the calling thread's culture is returned instead.
            return culture ?? Thread.CurrentThread.CurrentCulture;
        }


        #endregion
    }
}
