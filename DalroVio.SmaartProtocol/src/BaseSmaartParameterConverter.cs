using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DalroVio.SmaartProtocol
{
    /// <summary>
    /// Holds the value type of each named parameter of a protocol and turns the parameter texts of
    /// a reply into typed values. Parameters it does not know keep their text.
    /// </summary>
    public abstract class BaseSmaartParameterConverter
    {
        protected Dictionary<string, ParamType> ParamConversionDictionary { get; } = new Dictionary<string, ParamType>();

        /// <summary>
        /// Null when one value does not convert to its key's type.
        /// </summary>
        public ParametersDictionary Convert(IDictionary<string, string> parameters)
        {
            var values = new ParametersDictionary();
            foreach (var parameter in parameters)
            {
                object value = Convert(parameter.Key, parameter.Value);
                if (value == null)
                {
                    return null;
                }
                values[parameter.Key] = value;
            }
            return values;
        }

        /// <summary>
        /// Null when the text does not convert to the key's type.
        /// </summary>
        public object Convert(string key, string text)
        {
            if (!ParamConversionDictionary.TryGetValue(key, out ParamType type))
            {
                return text;
            }

            var culture = CultureInfo.InvariantCulture;
            switch (type)
            {
                case ParamType.String:
                    return text;
                case ParamType.Int:
                case ParamType.Integer:
                case ParamType.Enum:
                    return int.TryParse(text, NumberStyles.Integer, culture, out int i) ? i : null;
                case ParamType.Long:
                    return long.TryParse(text, NumberStyles.Integer, culture, out long l) ? l : null;
                case ParamType.ULong:
                    return ulong.TryParse(text, NumberStyles.Integer, culture, out ulong u) ? u : null;
                case ParamType.Float:
                    return float.TryParse(text, NumberStyles.Float, culture, out float f) ? f : null;
                case ParamType.FloatArry:
                    var floats = new List<float>();
                    foreach (string item in splitList(text))
                    {
                        if (!float.TryParse(item, NumberStyles.Float, culture, out float itemValue))
                        {
                            return null;
                        }
                        floats.Add(itemValue);
                    }
                    return floats;
                default:
                    return splitList(text).ToList();
            }
        }

        private static string[] splitList(string text)
        {
            return text.Split(new[] { SAPIConstants.SAPI_DELIM_LIST }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
