/*
 * Lazily builds a single process-wide service client cache and hands the same instance to every
 * caller. The cache class is taken from a name in configuration, or a StandaloneServiceClientCache
 * is created when that yields nothing.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using it.aldalia.Framework.Client.Configuration;

namespace it.aldalia.Framework.Client.Layers.ServiceProxy
{
    public static class ServiceClientCacheProvider
    {
        private static IServiceClientCache _serviceClientCache = null;
        private static object _serviceClientCacheSync = new object();
        public static IServiceClientCache ServiceClientCache
        {
            get
            {
                // The lock makes the null check and the creation a single step, so concurrent
                // first callers all receive the same instance.
                lock (_serviceClientCacheSync)
                {
                    // Se non ne ho già istanziata una provo ad istanziarne una ottenendo il nome della classe
                    // dal file di config
                    if (_serviceClientCache == null)
                    {
                        Type serviceClientCacheType = null;
                        if (!string.IsNullOrEmpty(ServiceProviderConfigSection.Instance.ServiceClientCacheClassName))
                        {
                            serviceClientCacheType = Type.GetType(ServiceProviderConfigSection.Instance.ServiceClientCacheClassName);
                            // A type that resolves but does not implement IServiceClientCache
                            // gives null through the as cast, and then falls through to the
                            // standalone cache below.
                            _serviceClientCache = Assembly.GetAssembly(serviceClientCacheType).CreateInstance(serviceClientCacheType.FullName) as IServiceClientCache;
                        }

                        // Se non sono riuscito ad ottenerla la istanzio client-side
                        if (_serviceClientCache == null) _serviceClientCache = new StandaloneServiceClientCache();
                    }

                    return _serviceClientCache;
                }
            }
        }
    }
}
