using System;
using System.Collections.Generic;
using System.Globalization;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// Stores a dictionary in a status as a status of its own: one registry entry a pair, keyed by
    /// the key's invariant text, and reads it back (the input equalizer's filters transcoding
    /// table, one a remote board).
    /// </summary>
    internal static class DictionaryStatusHelper
    {
        public static BaseStatus GetStatus<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
        {
            var status = new BaseStatus();

            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                status.Registry[Convert.ToString(pair.Key, CultureInfo.InvariantCulture)] = pair.Value;
            }

            return status;
        }

        public static Dictionary<TKey, TValue> FromStatus<TKey, TValue>(BaseStatus status)
        {
            var dictionary = new Dictionary<TKey, TValue>();

            if (status?.Registry == null)
            {
                return dictionary;
            }

            foreach (KeyValuePair<string, object> pair in status.Registry)
            {
                var key = (TKey)Convert.ChangeType(pair.Key, typeof(TKey), CultureInfo.InvariantCulture);
                dictionary[key] = (TValue)Convert.ChangeType(pair.Value, typeof(TValue), CultureInfo.InvariantCulture);
            }

            return dictionary;
        }
    }
}
