using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace CloudMonitorGateway.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Reads the value under the key as T. A value of another type (a number read as text, a
        /// JSON token) is converted; a missing key or a value that cannot be converted gives false.
        /// </summary>
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            value = default;
            return dictionary.TryGetValue(key, out object raw) && tryConvert(raw, out value);
        }

        /// <summary>
        /// Same as TryGetValue, for the collectors' read keys.
        /// </summary>
        public static bool TryGetValueAndConvert<T>(this IDictionary<string, object> dictionary, string key, out T value)
            => dictionary.TryGetValue(key, out value);

        private static bool tryConvert<T>(object raw, out T value)
        {
            switch (raw)
            {
                case T typed:
                    value = typed;
                    return true;
                case JToken token:
                    try
                    {
                        value = token.ToObject<T>();
                        return true;
                    }
                    catch (Exception)
                    {
                        value = default;
                        return false;
                    }
                case IConvertible convertible:
                    try
                    {
                        var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                        value = (T)(target.IsEnum ? Enum.ToObject(target, convertible) : convertible.ToType(target, CultureInfo.InvariantCulture));
                        return true;
                    }
                    catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or ArgumentException)
                    {
                        value = default;
                        return false;
                    }
                default:
                    value = default;
                    return false;
            }
        }
    }
}
