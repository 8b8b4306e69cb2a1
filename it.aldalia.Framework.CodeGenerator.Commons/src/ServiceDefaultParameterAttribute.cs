using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// Attribute to decorate arguments of methods of interfaces of entities, if by any chance
  /// the arguments are optional and may not have a come from within the process - so the value should be a default.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public class ServiceDefaultParameterAttribute : Attribute {
    /// <summary>
    /// The false initializer is always replaced by the constructor argument, which may itself be
    /// null.
    /// </summary>
    private object _defValue = false;
    public object DefaultValue {
      get { return _defValue; }
      set { _defValue = value; }
    }
    public ServiceDefaultParameterAttribute(object defValue) {
      this._defValue = defValue;
    }
  }
}
