using System;
using System.Globalization;
using System.Reflection;
using DalroVio.Extensions;
using DalroVio.Globalization.Enums;
using DalroVio.Globalization.Exceptions;
using DalroVio.Globalization.Interfaces;

namespace DalroVio.Globalization
{
    // Wrapper class for the custom localization management
    public static class LocalizationManager
    {
        private static ICultureHost m_cultureHost;
        

        public static CultureInfo GetCurrentCulture()
        {
            // The culture host is resolved once on first use and cached; later registrations in
            // the container are not picked up.
            return (m_cultureHost ??= Utilities.PIoC.Get<ICultureHost>()).Culture;
        }

        /// <summary>
        /// Builds keys such as "COLOR_RED_short" for enum type Color, member Red and suffix
        /// "Short".
        /// </summary>
        public static string GetEnumLocalizationKey(Enum e, string suffix = null)
        {
            if (suffix != null)
            {
                suffix = "_" + suffix.ToLower();
            }

            // Flag combinations print as "A, B"; removing the separator turns them into "AB" so
            // the key has no spaces.
            return e.GetType().Name.ToUpper() + "_" + e.ToString().Replace(", ", string.Empty) + suffix;
        }


        /// <summary>
        /// UseResourceKey is tried first and wins when the "#"-prefixed key converts to T;
        /// otherwise UseCustomValue decides between the caller's value and default(T).
        /// </summary>
        public static T GetFallbackValue<T>(
            FallbackValueStrategy strategy,
            string key,
            T customValue)
        {
            if (strategy.HasFlag(FallbackValueStrategy.UseResourceKey))
            {
                if (key != null)
                {
                    // The "#" prefix makes an untranslated text visible on screen as a raw key,
                    // e.g. "#Title".
                    key = "#" + key;
                    
                    // Attempt to convert the key string (starting with "#") to the final type
                    if (key.TryConvertTo<T>(out var keyAsValue))
                    {
                        return keyAsValue;
                    }
                }
            }

            if (!strategy.HasFlag(FallbackValueStrategy.UseCustomValue))
            {
                return default;
            }

            return customValue;
        }

    
        // Simple convenient overload to retrieve a resource from the "LocalizationTable" in the default (current) culture,
        // using the closest (usually the default) Assembly name
        public static T GetResource<T>(string key)
        {
            // Uses the entry assembly and "LocalizationTable"; when there is no entry assembly the
            // source constructor throws because the name is empty.
            return GetResource<T>(new LocalizationSource(), key);
        }
        
        // Simple convenient overload to retrieve a resource from the specified table name in the default (current) culture
        public static T GetResource<T>(string assemblyName, string tableName, string key)
        {
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, GetCurrentCulture());
        }
            
        public static T GetResource<T>(string assemblyName, string tableName, string key, CultureInfo culture)
        {
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, culture);
        }

        // In case the resource is missing, we want to use a custom localized fallback value in default (current) culture
        public static T GetResource<T>(string assemblyName, string tableName, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue)
        {
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, missingPolicy, fallbackValue, GetCurrentCulture());
        }

        public static T GetResource<T>(string assemblyName, string tableName, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue, CultureInfo culture)
        {
            return GetResource<T>(new LocalizationSource(assemblyName, tableName), key, missingPolicy, fallbackValue, culture);
        }


        // Text overloads: the resource as a string
        public static string GetResource(string key)
        {
            return GetResource<string>(key);
        }

        public static string GetResource(TextKey k)
        {
            return GetResource<string>(k);
        }

        public static T GetResource<T>(TextKey k)
        {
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
            // Default policy returns the "#key" text when T accepts it, otherwise default(T),
            // since the fallback value passed here is default.
            return GetResource<T>(localizationSource, key, MissingLocalizationPolicy.Default, default, culture);
        }

        public static T GetResource<T>(LocalizationSource localizationSource, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue)
        {
            return GetResource<T>(localizationSource, key, missingPolicy, fallbackValue, GetCurrentCulture());
        }
        
        // It is assumed that we already know the type of the localized resource being retrieved
        // (it's T), that we know the assembly to look into and the table name, the key and the
        // missing policy, and the fallback value and strategy with the chosen culture.
        public static T GetResource<T>(LocalizationSource localizationSource, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue, CultureInfo culture)
        {
            // Extract the string values out of the sources
            var assemblyName = localizationSource.AssemblyName;
            var tableName = localizationSource.TableName;
            
            // Try to the resource if it is present. If it's present, we just turn it into T and return it
            if (LocalizedResourceManager.TryGetResource(assemblyName, tableName, key, culture, out T resource))
            {
                return resource;
            }
            
            // Resource not present, we apply the missing policy
            switch (missingPolicy.Behaviour)
            {
                // Raised only when the policy asks for it; the Default policy never throws on a
                // missing resource.
                case MissingLocalizationBehaviour.ThrowException:
                    throw new LocalizedResourceNotFoundException(assemblyName, tableName, key);
                case MissingLocalizationBehaviour.UseFallbackValue:
                    var strategy = missingPolicy.FallbackStrategy;
                    return GetFallbackValue(strategy, key, fallbackValue);
                default:
                    // Reached only for a Behaviour value outside the two handled cases.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
