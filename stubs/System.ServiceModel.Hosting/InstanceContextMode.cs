// Stand-in for System.ServiceModel.InstanceContextMode (server-side WCF, not served for .NET 10).
namespace System.ServiceModel
{
    /// <summary>
    /// How many service instances a host creates for incoming calls.
    /// </summary>
    public enum InstanceContextMode
    {
        PerSession = 0,
        PerCall = 1,
        Single = 2,
    }
}
