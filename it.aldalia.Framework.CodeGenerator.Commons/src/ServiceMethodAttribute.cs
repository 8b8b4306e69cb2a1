using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// Attribute used to decorate methods of entity
  /// interfaces to let the code generator understand that we are not interested on exposing the service method in
  /// any layer in any case.
  /// The code generator will take this attribute in consideration and it will not expose the decorated method at
  /// any layer (otherwise exposes it).
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public class ServiceMethodAttribute : Attribute {
    private bool _expose = true;

    /// <summary>
    /// Passing false excludes the decorated method from every generated layer.
    /// </summary>
    public ServiceMethodAttribute(bool expose) {
      this._expose = expose;
    }
    /// <summary>
    /// Applying the attribute with no arguments keeps the method exposed, just as omitting it does.
    /// </summary>
    public ServiceMethodAttribute() : this(true) { }

    public bool Expose {
      get { return _expose; }
      set { _expose = value; }
    }
  }

}
