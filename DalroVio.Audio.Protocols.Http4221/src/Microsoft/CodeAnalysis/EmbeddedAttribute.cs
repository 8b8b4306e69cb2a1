/*
 * Declares an internal, data-free marker attribute for classes, structs, enums, delegates and
 * interfaces, with all warnings suppressed.
 */
#pragma warning disable

namespace Microsoft.CodeAnalysis
{
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct |
        System.AttributeTargets.Enum | System.AttributeTargets.Delegate | System.AttributeTargets.Interface)]
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        public EmbeddedAttribute() {}
    }
}
