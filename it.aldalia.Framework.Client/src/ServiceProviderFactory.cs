/*
 * Singleton registry that maps entity types to service proxy objects. The first GetService call
 * walks the proxy types listed in the client configuration. It keeps those with both an EntityType
 * property and a public static Instance property, fetches each Instance by reflection and indexes
 * it by the EntityType value it reports. Later calls only look up that dictionary and return null
 * for a type with no proxy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using it.aldalia.Framework.Client.Layers.ServiceProxy;
using it.aldalia.Framework.Client.Configuration;




namespace it.aldalia.Framework.Client
{
	/// <summary>
    /// Architetto secondo pattern: Singleton!
	/// </summary>
	public class ServiceProviderFactory
	{
        /// <summary>
        /// Protected, so outside code goes through Instance while subclasses can still call it.
        /// </summary>
        protected ServiceProviderFactory() {}
        private static ServiceProviderFactory _instance = null;
        private Dictionary<Type, IServiceProviderObj> _serviceProviders = null;

        public static ServiceProviderFactory Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ServiceProviderFactory();
                return _instance;
            }

        }


        public IServiceProviderObj GetServiceFromServiceType(Type serviceType)
        {
            // FlattenHierarchy lets the static Instance property come from a base class; the cast
            // throws if the value is not an IServiceProviderObj.
            object service = serviceType.InvokeMember("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty, null, null, null);
            return (IServiceProviderObj)service;
        }

        public IServiceProviderObj GetService(Type dcoType)
        {
            if (_serviceProviders == null)
            {
                _serviceProviders = new Dictionary<Type, IServiceProviderObj>();
                Type[] serviceProxyTypes = ClientDataConfigSection.Instance.ServiceProxies;

                foreach (Type serviceProxyType in serviceProxyTypes)
                {
					if(serviceProxyType.GetProperty("EntityType")!=null && serviceProxyType.GetProperty("Instance", BindingFlags.Static|BindingFlags.Public|BindingFlags.FlattenHierarchy) !=null){
						IServiceProviderObj service = GetServiceFromServiceType(serviceProxyType);
						// GetValue is called on the fetched instance, so EntityType may be either
						// a static or an instance property.
						Type type = (Type)serviceProxyType.GetProperty("EntityType").GetValue(service, null);
						// Add throws if two proxies report the same entity type.
						_serviceProviders.Add(type, service);						
					}
                }
            }

            if (_serviceProviders.ContainsKey(dcoType))
                return _serviceProviders[dcoType];
            else return null;
        }
    }
}
