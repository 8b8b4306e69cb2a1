/*
 * Copies a WPF resource dictionary into a plain dictionary keyed by string. By default it freezes
 * each value and everything the value enumerates, so the copied values are frozen before use,
 * which lets WPF share them across threads.
 */
using System.Windows;
using System.Collections;
using System.Collections.Generic;

namespace DalroVio.Audio
{
    public static class ResourceDictionaryExtension
    {
        /// <summary>
        /// Freezes the value when WPF allows it, then recurses into any enumerable contents. A
        /// string is also enumerable, so it recurses over its characters, which are never
        /// freezable.
        /// </summary>
        private static void deepFreeze(object value)
        {
            if (value is Freezable freezable && freezable.CanFreeze && !freezable.IsFrozen)
                freezable.Freeze();

            if (!(value is IEnumerable))
                return;

            var enumerable = (IEnumerable)value;
            foreach (var element in enumerable)
                deepFreeze(element);
        }

        public static Dictionary<string, object> ToDictionary(this ResourceDictionary current, bool ensureFreeze = true)
        {
            var dictionary = new Dictionary<string, object>();
            foreach (DictionaryEntry element in current)
            {
                // Entries with non-string keys, such as type keys, or with null values are left
                // out.
                var key = element.Key as string;
                var value = element.Value;
                if (key != null && value != null)
                {
                    if (ensureFreeze)
                        deepFreeze(value);
                    dictionary.Add(key, value);
                }
            }
            return dictionary;
        }
    }
}
