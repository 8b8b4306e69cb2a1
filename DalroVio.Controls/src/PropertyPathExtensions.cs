using System;
using System.Reflection;

namespace DalroVio.Controls
{
    public static class PropertyPathExtensions
    {
        /// <summary>
        /// Reads the value at a dotted property path ("Owner.Address.City") of <paramref name="source"/>.
        /// A null part of the path gives null; a path naming a property that does not exist throws
        /// <see cref="ArgumentException"/>. A value that is not a <typeparamref name="T"/> is given as its
        /// text when <typeparamref name="T"/> is string, else it throws <see cref="InvalidCastException"/>.
        /// </summary>
        public static T GetPropertyValueFromPath<T>(this object source, string path) where T : class
        {
            object current = source;

            foreach (var name in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (current == null)
                {
                    return null;
                }

                var property = current.GetType().GetProperty(name.Trim(), BindingFlags.Instance | BindingFlags.Public);
                if (property == null)
                {
                    throw new ArgumentException($"'{current.GetType().Name}' has no property '{name}' (path '{path}').", nameof(path));
                }

                current = property.GetValue(current, null);
            }

            if (current == null || current is T)
            {
                return (T)current;
            }

            if (typeof(T) == typeof(string))
            {
                return (T)(object)current.ToString();
            }

            throw new InvalidCastException($"The value at '{path}' is a '{current.GetType().Name}', not a '{typeof(T).Name}'.");
        }
    }
}
