using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// This attribute is used to decorate domain entities. It is used to
  /// retrieve information about the domain entity such as the name
  /// to be used for the extension of the class. This is attribute is
  /// Not to be generally used by users of th RCP infrastructural tools.
  /// </summary>
  [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
  public class EntityExtensionInfoAttribute : Attribute {
    /// <summary>
    /// Layer.None is the default when SpecificLayer is not set by a named argument.
    /// </summary>
    private Layer _specificLayer = Layer.None;

    public Layer SpecificLayer {
      get { return _specificLayer; }
      set { _specificLayer = value; }
    }
    private string _classBaseName;
    public string ClassBaseName {
      get { return _classBaseName; }
      set { _classBaseName = value; }
    }
    /// <summary>
    /// The base name is the only required value; SpecificLayer is an optional named setting.
    /// </summary>
    public EntityExtensionInfoAttribute(string classBaseName) {
      this._classBaseName = classBaseName;
    }
  }
}
