using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// Attribute to be used to declare custom column names for a the primary key
  /// of a referenced class that has a relationship with this class.
  /// Usually this attribute is not used as the column name for the primary key
  /// is taken from the class 
  /// First type argument is the 
  /// ]]]]><![CDATA[<name>
  /// ]]>]]>
  /// of the property to be affected by the assignment of the column
  /// Second type argument is the database column name to be used in the 
  /// ]]]]><![CDATA[<column>
  /// ]]>]]>
  /// element of the NHibernate mapping file.
  /// The third (optional) boolean parameter that specifies if the column belongs
  /// to the left side of the relationship (and so if the 
  /// ]]]]><![CDATA[<join>
  /// ]]>]]>
  /// element should be outer). 
  /// Default value is true
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
  public class EntityFkColumnAttribute : Attribute {
    private string _idPropertyName;
    private string _column;
    private bool _leftHandSide;
    /// <summary>
    /// With no arguments the column is "id", the id property name is empty and LeftHandSide is
    /// true.
    /// </summary>
    public EntityFkColumnAttribute() : this("id") { }
    /// <summary>
    /// A single string is the column, not the property name; the id property name is left empty.
    /// </summary>
    public EntityFkColumnAttribute(string column) : this(string.Empty, column) { }
    /// <summary>
    /// The two-string form is (idPropertyName, column), the opposite order from what the one-string
    /// form suggests, and LeftHandSide defaults to true.
    /// </summary>
    public EntityFkColumnAttribute(string idPropertyName, string column) : this(idPropertyName, column, true) { }
    /// <summary>
    /// This form also leaves the id property name empty but lets the caller set the side
    /// explicitly.
    /// </summary>
    public EntityFkColumnAttribute(string column, bool leftHandSide) : this(string.Empty, column, leftHandSide) { }
    public EntityFkColumnAttribute(string idPropertyName, string column, bool leftHandSide) {
      this._idPropertyName = idPropertyName;
      this._column = column;
      this._leftHandSide = leftHandSide;
    }
    public string IdPropertyName {
      get { return _idPropertyName; }
      set { _idPropertyName = value; }
    }
    public string Column {
      get { return _column; }
      set { _column = value; }
    }
    public bool LeftHandSide {
      get { return _leftHandSide; }
      set { _leftHandSide = value; }
    }
  }



}
