using System;
using System.Collections.Generic;
using System.Globalization;

namespace DalroVio.Entities
{
    /// <summary>
    /// A dictionary kept in a status: each entry is a registry entry named after its key, and the
    /// dictionary is read back by converting the names to the key type.
    /// </summary>
    public static class BaseStatusDictionaryExtensions
    {
        public static BaseStatus GetStatus<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            var status = new BaseStatus();
            foreach (var entry in dictionary)
            {
                status.Registry[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = entry.Value;
            }
            return status;
        }

        public static Dictionary<TKey, TValue> FromStatus<TKey, TValue>(this BaseStatus status)
        {
            var dictionary = new Dictionary<TKey, TValue>();
            foreach (var entry in status.Registry)
            {
                var key = (TKey)Convert.ChangeType(entry.Key, typeof(TKey), CultureInfo.InvariantCulture);
                dictionary[key] = (TValue)Convert.ChangeType(entry.Value, typeof(TValue), CultureInfo.InvariantCulture);
            }
            return dictionary;
        }
    }
}
