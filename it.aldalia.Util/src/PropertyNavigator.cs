using System;
using System.Reflection;
using it.aldalia.Util.Reflection;

namespace it.aldalia.Util {
    /// <summary>
    /// Reads and writes a property reached through a dotted path, e.g. "Customer.Address.City".
    /// Properties are looked up with TypeHelper.DeepGetProperty, so interface properties are found.
    /// </summary>
    public class PropertyNavigator {
        /// <summary>
        /// Returns null when the object or any step before the last is null.
        /// </summary>
        public static object GetPropertyValue(object obj, string propertyPath) {
            foreach(string name in propertyPath.Split('.')) {
                if(obj == null) return null;
                obj = GetProperty(obj, name).GetValue(obj, null);
            }
            return obj;
        }

        public static void SetPropertyValue(object obj, object value, string propertyPath) {
            int lastDot = propertyPath.LastIndexOf('.');
            if(lastDot >= 0) {
                obj = GetPropertyValue(obj, propertyPath.Substring(0, lastDot));
            }
            if(obj == null) throw new ArgumentException(string.Format("Unable to set {0} property on a null pointer.", propertyPath));
            string name = propertyPath.Substring(lastDot + 1);
            GetProperty(obj, name).SetValue(obj, value, null);
        }

        private static PropertyInfo GetProperty(object obj, string name) {
            PropertyInfo pi = TypeHelper.DeepGetProperty(obj.GetType(), name);
            if(pi == null) throw new ArgumentException(string.Format("Property {0} not found on type {1}.", name, obj.GetType()));
            return pi;
        }
    }
}
