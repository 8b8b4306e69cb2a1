/*
 * Static guard methods that check arguments and throw ArgumentNullException or ArgumentException
 * naming the parameter when a check fails, returning silently otherwise. The generic assignability
 * overloads pass typeof(T) to their Type-based versions. The two assignability pairs test opposite
 * directions, so choosing the wrong one inverts the check.
 */
using System;

using DalroVio.Extensions;

namespace DalroVio.Diagnostics
{

    public static class Argument
    {
        public static void NotNull<T>(T value, string name) where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void NotNullOrEmpty(string value, string name)
        {
            // Empty strings are rejected along with null, but whitespace-only strings pass.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("The value cannot be neither null nor empty", name);
            }
        }

        public static void IsArgumentTypeAssignableFromType<T>(Type value, string name)
        {
            Argument.IsArgumentTypeAssignableFromType(typeof(T), value, name);
        }

        /// <summary>
        /// Passes when a value of type can be stored in a variable of value: type string with value
        /// object passes, and swapping them throws.
        /// </summary>
        public static void IsArgumentTypeAssignableFromType(Type type, Type value, string name)
        {
            if (!value.IsAssignableFrom(type))
            {
                throw new ArgumentException("The argument type " + value + " is not assignable from " + type, name);
            }
        }

        public static void IsTypeAssignableFromArgumentType<T>(Type value, string name)
        {
            Argument.IsTypeAssignableFromArgumentType(typeof(T), value, name);
        }

        /// <summary>
        /// This is the reverse direction: type object with value string passes, while type string
        /// with value object throws.
        /// </summary>
        public static void IsTypeAssignableFromArgumentType(Type type, Type value, string name)
        {
            if (!type.IsAssignableFrom(value))
            {
                throw new ArgumentException("The type " + type + " is not assignable from the argument type " + value, name);
            }
        }

        /// <summary>
        /// Unlike the assignability guards, this calls the extension method directly rather than
        /// delegating to ImplementationOf.
        /// </summary>
        public static void IsImplementationOf<T>(Type value, string name)
        {
            if (!Extensions.TypeExtensions.IsImplementationOf(value, typeof(T)))
            {
                throw new ArgumentException("The type " + value + " does not implement " + typeof(T), name);
            }
        }

        public static void ImplementationOf(Type type, Type value, string name)
        {
            if (!Extensions.TypeExtensions.IsImplementationOf(value, type))
            {
                throw new ArgumentException("The type " + value + " does not implement " + type, name);
            }
        }

        /// <summary>
        /// A non-null value must be an instance assignable to type, while a null value is judged by
        /// the AcceptsNullAsValidValue extension instead.
        /// </summary>
        public static void IsValueAcceptableByType(Type type, object? value, string name)
        {
            if (value != null)
            {
                if (!type.IsAssignableFrom(value.GetType()))
                {
                    throw new ArgumentException("The value " + value + " is not a valid " + type + " value", name);
                }
            }
            else if (!type.AcceptsNullAsValidValue())
            {
                throw new ArgumentException("Null is not a valid " + type + " value");
            }
        }
    }
}
