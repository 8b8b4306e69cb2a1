// Stand-in for System.ServiceModel.ServiceBehaviorAttribute (server-side WCF, not served for .NET 10).
namespace System.ServiceModel
{
    /// <summary>
    /// Marks a service class with the instancing a host uses for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; } = InstanceContextMode.PerSession;
    }
}
