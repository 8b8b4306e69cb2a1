namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// This enumerator is used as a parameter of the attribute
  /// <see cref="DBMappingAttribute" />
  /// to declare
  /// the type of RelationShip (as seen by the O/R-MAPPING artifact).
  /// Currently, these data values
  /// are used only by the 
  /// <see cref="Structure.NHibernateCodeGenerator">NHibernateCodeGenerator</see>
  /// </summary>
  public enum Relation {
    /// <summary>
    /// Should be used to declare the relation as a property/field of primitive kind
    /// or of a complex but non ClassInfoAttribute decorated (that is non-entity) type
    /// </summary>
    Property = 0,
    /// <summary>
    /// Should be used to declare a relation as a List, Set collection of primitive or complex
    /// kind or Dictionaries (with key as primitive and value as primitive or complex kind).
    /// In this case the relationship mapping is of NHibernate 
    /// ]]]]><![CDATA[<many-to-any>
    /// ]]>]]>
    /// </summary>
    PropertyList = 1,
    /// <summary>
    /// Should be used to mark a relation as 1-1 (it can be used on both side of the relationsip)
    /// </summary>
    OneToOne = 2,
    /// <summary>
    /// Should be used to mark a relation on the external relation's side as M-1
    /// </summary>
    ManyToOne = 3,
    /// <summary>
    /// Should be used to mark a relation on the external relation's side as 1-M
    /// </summary>
    OneToMany = 4,
    /// <summary>
    /// Should be used to mark a relation as N-M
    /// </summary>
    ManyToMany = 5
  }
}
