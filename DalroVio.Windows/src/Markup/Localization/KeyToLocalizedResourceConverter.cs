using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalroVio.Globalization;
using DalroVio.Globalization.Enums;
using DalroVio.Globalization.Exceptions;

namespace DalroVio.Windows.Markup.Localization
{
    /// <summary>
    /// Turns a localization key of a source into a resource of type <typeparamref name="T"/>.
    /// Derived converters change how the stored resource is read (TryGetResource); a missing
    /// resource is handled by the missing-localization policy.
    /// </summary>
    public class KeyToLocalizedResourceConverter<T>
    {
        // for thread safety and lazy instantiation
        static class Instancer
        {
            internal readonly static KeyToLocalizedResourceConverter<T> _Instance = new KeyToLocalizedResourceConverter<T>();
        }
        public static KeyToLocalizedResourceConverter<T> Default => Instancer._Instance;

        /// <summary>
        /// Reads the resource as stored in the localization table.
        /// </summary>
        protected virtual bool TryGetResource(string? assemblyName, string? tableName, string key, CultureInfo? localizationCulture, [MaybeNullWhen(false)] out T resource)
        {
            return LocalizedResourceManager.TryGetResource(assemblyName, tableName, key, localizationCulture, out resource);
        }

        /// <summary>
        /// The resource of the key, or, when it is missing, what the policy asks for: an exception
        /// or a fallback value.
        /// </summary>
        public T GetResource(LocalizationSource localizationSource, string key, MissingLocalizationPolicy missingPolicy, T fallbackValue, CultureInfo culture)
        {
            var assemblyName = localizationSource.AssemblyName;
            var tableName = localizationSource.TableName;

            if (TryGetResource(assemblyName, tableName, key, culture, out T resource))
            {
                return resource;
            }

            if (missingPolicy.Behaviour == MissingLocalizationBehaviour.ThrowException)
            {
                throw new LocalizedResourceNotFoundException(assemblyName, tableName, key);
            }

            return DalroVio.Globalization.LocalizationManager.GetFallbackValue(missingPolicy.FallbackStrategy, key, fallbackValue);
        }
    }
}
