/*
 * Defines an internal attribute that stores nullability flags as bytes. It may appear once on
 * classes, members, parameters, return values and generic parameters, and it is not inherited.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte a)
        {
            // A single byte is wrapped in a one-element array, so both constructors expose the
            // flags as an array.
            NullableFlags = new byte[] { a };
        }
        public NullableAttribute(byte[] a)
        {
            // The caller's array is stored by reference and is not copied.
            NullableFlags = a;
        }
    }
}

#pragma warning restore
