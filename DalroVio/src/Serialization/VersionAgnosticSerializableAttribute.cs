using System;

namespace DalroVio.Serialization {
  /// <summary>
  /// Indicates that an entity can be serialized.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Delegate, Inherited = false)]
  public sealed class VersionAgnosticSerializableAttribute : Attribute { }
}
