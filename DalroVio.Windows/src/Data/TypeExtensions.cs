using System;
using System.Reflection;

namespace DalroVio.Windows.Data
{
    /// <summary>
    /// Reflection lookups used by the property sort and filter descriptions.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Like <see cref="Type.GetProperty(string, BindingFlags)"/>, with the name matched
        /// case-insensitively when <paramref name="ignoreCase"/> is true.
        /// </summary>
        public static PropertyInfo GetProperty(this Type type, string name, BindingFlags bindingAttr, bool ignoreCase)
        {
            return type.GetProperty(name, ignoreCase ? bindingAttr | BindingFlags.IgnoreCase : bindingAttr);
        }
    }
}
