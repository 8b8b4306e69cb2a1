using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Helpers for a <see cref="ResourceDictionary"/>.
    /// </summary>
    public static class ResourceDictionaryExtensions
    {
        /// <summary>
        /// The entries of <paramref name="current"/> with a string key and a value, by key; with
        /// <paramref name="ensureFreeze"/> each value (and each element of an enumerable value) is
        /// frozen where it can be, so the cached resources can be shared across threads.
        /// </summary>
        public static Dictionary<string, object> ToDictionary(this ResourceDictionary current, bool ensureFreeze = true)
        {
            var dictionary = new Dictionary<string, object>();
            foreach (DictionaryEntry element in current)
            {
                if (element.Key is string key && element.Value != null)
                {
                    if (ensureFreeze)
                    {
                        deepFreeze(element.Value);
                    }
                    dictionary.Add(key, element.Value);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Sets the <see cref="ResourceDictionary.Source"/> of <paramref name="current"/> to
        /// <paramref name="uri"/>; a missing or unreadable dictionary leaves it as it was and gives false.
        /// </summary>
        public static bool TrySetSource(this ResourceDictionary current, string uri)
        {
            try
            {
                current.Source = new Uri(uri, UriKind.RelativeOrAbsolute);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void deepFreeze(object value)
        {
            if (value is Freezable freezable && freezable.CanFreeze && !freezable.IsFrozen)
            {
                freezable.Freeze();
            }

            if (value is IEnumerable enumerable && !(value is string))
            {
                foreach (var element in enumerable)
                {
                    deepFreeze(element);
                }
            }
        }
    }
}
