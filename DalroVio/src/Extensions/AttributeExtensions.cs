/*
 * Reads one value from a type's attribute of a given kind, with inherited attributes included,
 * through a caller-supplied selector.
 */
using System;
using System.Linq;

namespace DalroVio.Extensions
{
    public static class AttributeExtensions
    {
        public static TValue GetAttributeValue<TAttribute, TValue>(
            this Type type,
            Func<TAttribute, TValue> valueSelector)
        where TAttribute : Attribute
        {
            var att = type.GetCustomAttributes(
                typeof(TAttribute), true
            ).FirstOrDefault() as TAttribute;
            if (att != null)
            {
                return valueSelector(att);
            }
            // With no such attribute the selector never runs, and the type's default (null or 0)
            // is returned.
            return default(TValue);
        }
    }
}
