using System;

namespace it.aldalia.Framework.CodeGenerator.Commons {
  /// <summary>
  /// Custom attribute to attach entity services methods customizations for the
  /// provider and the client
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
  public class ServiceMethodCustomizerAttribute : Attribute {
    private Type _declaringType;
    private string _declaringTypeQualifiedName;
    private string _methodName;
    public ServiceMethodCustomizerAttribute(Type declaringType, string methodName) {
      this._declaringType = declaringType;
      this._methodName = methodName;
      // This reads AssemblyQualifiedName from the type, so a null declaringType throws
      // NullReferenceException here.
      this._declaringTypeQualifiedName = declaringType.AssemblyQualifiedName;
    }
    /// <summary>
    /// There are cases when the type is not the type contained into the assembly at project compilation 
    /// but it is the type at runtime, this is used to extend the isEqual method
    /// </summary>
    /// <param name="declaringTypeQualifiedName"></param>
    /// <param name="methodName"></param>
    public ServiceMethodCustomizerAttribute(string declaringTypeQualifiedName, string methodName) {
      // Only the name is known in this form, so DeclaringType stays null; callers that use the
      // attribute must handle a null type.
      this._declaringType = null;
      this._methodName = methodName;
      this._declaringTypeQualifiedName = declaringTypeQualifiedName;
    }
    public Type DeclaringType {
      get { return _declaringType; }
      set { _declaringType = value; }
    }
    public string DeclaringTypeQualifiedName{
      get { return _declaringTypeQualifiedName; }
      set { _declaringTypeQualifiedName = value; }
    }
    public string MethodName {
      get { return _methodName; }
      set { _methodName = value; }
    }
  }
}
