using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// Attribute to be used to declare custom column names for a the primary key
  /// of a class.
  /// Usually this attribute is not used as the column name for the primary key
  /// is taken from the class 
  /// <see cref="TableNamesAttribute" />
  /// .
  /// First type argument is the 
  /// ]]]]><![CDATA[<name>
  /// ]]>]]>
  /// of the property to be affected by the assignment of the column
  /// Second type argument is the database column name to be used in the 
  /// ]]]]><![CDATA[<column>
  /// ]]>]]>
  /// element of the NHibernate mapping file.
  /// </summary>
  [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
  public class EntityIdColumnAttribute : Attribute {
    private string _idPropertyName;
    private string _column;
    /// <summary>
    /// With no arguments the column is "id" and the id property name is empty.
    /// </summary>
    public EntityIdColumnAttribute() : this("id") { }
    /// <summary>
    /// A single string is the column, not the property name.
    /// </summary>
    public EntityIdColumnAttribute(string column) : this(string.Empty, column) { }
    /// <summary>
    /// Arguments are (idPropertyName, column), in that order.
    /// </summary>
    public EntityIdColumnAttribute(string idPropertyName, string column) {
      this._idPropertyName = idPropertyName;
      this._column = column;
    }
    public string IdPropertyName {
      get { return _idPropertyName; }
      set { _idPropertyName = value; }
    }
    public string Column {
      get { return _column; }
      set { _column = value; }
    }
  }
}
