using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// This attribute is used to decode available info on the mapping of entity's properties to the
  /// DB layer. It is used at runtime by the CodeGenerator to know how to map entities... 
  /// If the attribute is not specified, the code generator may decorate the entities interfaces and methods
  /// with useful suggestions. An example is provided here by the mapping of the IOperation interface.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  public class DBMappingAttribute : System.Attribute {
    private bool _unique = false;

    public bool Unique {
      get { return _unique; }
      set { _unique = value; }
    }

    /// <summary>
    /// Without this attribute setting, a property maps as a plain Property with no cascade, not
    /// unique and nullable.
    /// </summary>
    private Relation _relation = Relation.Property;

    public Relation Relation {
      get { return _relation; }
      set { _relation = value; }
    }

    /// <summary>
    /// The default is CascadeAction.None, whose underlying value is 2, not 0, so
    /// default(CascadeAction) is All.
    /// </summary>
    private CascadeAction _cascadeAction = CascadeAction.None;

    public CascadeAction CascadeAction {
      get { return _cascadeAction; }
      set { _cascadeAction = value; }
    }

    /// <summary>
    /// BaseEntityProperty applies only to OneToOne and ManyToOne relations and is null unless set.
    /// </summary>
    private string _baseEntityProperty;
    /// <summary>
    /// Used for OneToOne and ManyToOne relationship to specify the base entity property to be used in the OnToOne
    /// relation and for ManyToOne fields to be used in the mapping of the relation.
    /// </summary>
    public string BaseEntityProperty {
      get { return _baseEntityProperty; }
      set { _baseEntityProperty = value; }
    }
    private bool _parent;
    public bool Parent {
      get { return _parent; }
      set { _parent = value; }
    }
    /// <summary>
    /// Column and MappedType stay null when not set as named arguments.
    /// </summary>
    private string _column;
    public string Column {
      get { return _column; }
      set { _column = value; }
    }
    private Type _mappedType;
    public Type MappedType {
      get { return _mappedType; }
      set { _mappedType = value; }
    }
    private bool _notNull = false;
    public bool NotNull {
      get { return _notNull; }
      set { _notNull = value; }
    }
    /// <summary>
    /// AddToGroupKey and Serialized are off by default.
    /// </summary>
    private bool _addToGroupKey = false;
    public bool AddToGroupKey {
      get { return _addToGroupKey; }
      set { _addToGroupKey = value; }
    }
    private bool _serialized = false;

    public bool Serialized {
      get { return _serialized; }
      set { _serialized = value; }
    }
  }
}
