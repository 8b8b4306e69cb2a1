/*
 * Records an assembly name and type name that a type formerly had; several of these attributes may
 * be stacked on one type, and derived types do not inherit them.
 */
using System;

namespace DalroVio.Serialization
{
  /// <summary>
  /// Defines type and assembly names to be able to transparently deserialize an old item and convert it to the current state.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false, AllowMultiple = true)]
  public sealed class TypeMigratedFromAttribute : Attribute
  {
    public string OldAssemblyName { get; }
    public string OldTypeName { get; }

    /// <summary>
    /// Empty strings are rejected the same way as null, and both raise ArgumentNullException.
    /// </summary>
    public TypeMigratedFromAttribute(string oldAssemblyName, string oldTypeName)
    {
      if (string.IsNullOrEmpty(oldAssemblyName))
      {
        throw new ArgumentNullException(nameof(oldAssemblyName), "old assembly name required to convert old type a new type");
      }
      if (string.IsNullOrEmpty(oldTypeName))
      {
        throw new ArgumentNullException(nameof(oldTypeName), "old type name required to convert old type to a new type");
      }
      OldAssemblyName = oldAssemblyName;
      OldTypeName = oldTypeName;
    }
  }
}
