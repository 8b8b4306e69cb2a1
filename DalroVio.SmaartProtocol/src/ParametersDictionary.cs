using System.Collections.Generic;

namespace DalroVio.SmaartProtocol
{
    /// <summary>
    /// Typed parameter values of a reply, by key.
    /// </summary>
    public class ParametersDictionary : Dictionary<string, object>
    {
        /// <summary>
        /// False (and default) when the key is missing or its value is not a T.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            if (base.TryGetValue(key, out object item) && item is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }
    }
}
