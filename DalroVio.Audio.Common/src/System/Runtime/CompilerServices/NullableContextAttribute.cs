/*
 * Defines an internal attribute that holds one nullability flag byte. It may appear once on
 * classes, structs, methods, interfaces and delegates, and derived types do not inherit it.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Method |
        AttributeTargets.Interface |
        AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }
}

#pragma warning restore
