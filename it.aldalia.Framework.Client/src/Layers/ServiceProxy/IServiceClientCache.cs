/*
 * Lookup of service client proxies, either generically by type parameter or by runtime Type.
 */
using System;

namespace it.aldalia.Framework.Client.Layers.ServiceProxy {
    public interface IServiceClientCache {
        T GetServiceClient<T>() where T : class, new();
        object GetServiceClient(Type proxyType);
    }
}
