using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// This attribute is used to decorate domain entities. It is used to
  /// retrieve information about the domain entity such as the table to be used
  /// to store and retrieve records on the storage layer, the base class of the entity and so on
  /// </summary>
  [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
  public class ClassInfoAttribute : Attribute {
    /// <summary>
    /// Unless overridden, entities are persistent, keyed by Guid and use the mapped version.
    /// </summary>
    private bool _isPersistent = true;

    public bool IsPersistent {
      get { return _isPersistent; }
      set { _isPersistent = value; }
    }
    private Type _idType = typeof(Guid);

    public Type IdType {
      get { return _idType; }
      set { _idType = value; }
    }
    private string _classBaseName;
    public string ClassBaseName {
      get { return _classBaseName; }
      set { _classBaseName = value; }
    }
    /// <summary>
    /// BaseEntity and Table stay null when not given as named arguments.
    /// </summary>
    private Type _baseEntity;
    public Type BaseEntity {
      get { return _baseEntity; }
      set { _baseEntity = value; }
    }
    private string _table;
    public string Table {
      get { return _table; }
      set { _table = value; }
    }
    private bool _useMappedVersion = true;

    public bool UseMappedVersion {
      get { return _useMappedVersion; }
      set { _useMappedVersion = value; }
    }
    public ClassInfoAttribute(string classBaseName) {
      this._classBaseName = classBaseName;
    }
  }
}
