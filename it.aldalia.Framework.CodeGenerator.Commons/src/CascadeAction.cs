namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// This enum is used by code generator as attribute of the
  /// ]]]]><![CDATA[<cascade>
  /// ]]>]]>
  /// NHibernate mapping.
  /// </summary>
  public enum CascadeAction {
    /// <summary>
    /// Action equivalent to the string "all"
    /// </summary>
    All = 0,
    /// <summary>
    /// Action equivalent to the string "all-delete-orphan"
    /// </summary>
    AllDeleteOrphan = 1,
    /// <summary>
    /// Action corresponding to the empty string
    /// </summary>
    None = 2,
    /// <summary>
    /// Action equivalent to the string "save-update"
    /// </summary>
    SaveUpdate = 3,
    /// <summary>
    /// Action equivalent to the string "delete"
    /// </summary>
    Delete = 4,
    /// <summary>
    /// Action equivalent to the string "delete-orphan"
    /// </summary>
    DeleteOrphan = 5
  }
}
