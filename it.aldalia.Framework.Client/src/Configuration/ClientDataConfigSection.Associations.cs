/*
 * A configuration section that names assemblies and loads them on demand to supply type lists for
 * entities, shared entities, service proxies and DTOs. Every assembly-backed property calls
 * Assembly.Load each time it is read and caches nothing. The service proxy assemblies combine one
 * single-name attribute with a collection of elements. The DTO assemblies come from one
 * semicolon-separated string, split by getAssemblies and flattened into types by getTypes. The
 * shared instance is obtained through ConfigurationSingleton.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using it.aldalia.Util.Config;

namespace it.aldalia.Framework.Client.Configuration
{
    public class ClientDataConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Returns the shared section instance, so callers don't create or load their own.
        /// </summary>
        public static ClientDataConfigSection Instance
        {
            get
            {
                return ConfigurationSingleton<ClientDataConfigSection>.Instance;
            }
        }

        [ConfigurationProperty("entitiesAssemblyName")]
        public string EntitiesAssemblyName
        {
            get
            {
                return (string)base["entitiesAssemblyName"];
            }
            set
            {
                base["entitiesAssemblyName"] = value;
            }
        }

        /// <summary>
        /// Loads the assembly again on each read, so EntitiesAssemblyName must be set before this
        /// or Entities is used.
        /// </summary>
        public Assembly EntitiesAssembly
        {
            get
            {
                return Assembly.Load(EntitiesAssemblyName);
            }
        }

        public Type[] Entities
        {
            get
            {
                return EntitiesAssembly.GetTypes();
            }
        }

        [ConfigurationProperty("entitiesSharedAssemblyName")]
        public string EntitiesSharedAssemblyName
        {
            get
            {
                return (string)base["entitiesSharedAssemblyName"];
            }
            set
            {
                base["entitiesSharedAssemblyName"] = value;
            }
        }

        public Assembly EntitiesSharedAssembly
        {
            get
            {
                // A missing or empty name gives null instead of attempting a load, and
                // EntitiesShared turns that null into an empty type array.
                if (string.IsNullOrEmpty(EntitiesSharedAssemblyName)) return null;
                return Assembly.Load(EntitiesSharedAssemblyName);
            }
        }

        public Type[] EntitiesShared
        {
            get
            {
                // EntitiesSharedAssembly is read twice here, so the assembly load runs twice for
                // one call.
                if (EntitiesSharedAssembly == null) return new Type[0];
                return EntitiesSharedAssembly.GetTypes();
            }
        }

        [ConfigurationProperty("serviceProxiesAssemblyName")]
        public string ServiceProxiesAssemblyName
        {
            get
            {

                return (string)base["serviceProxiesAssemblyName"];

            }

            set
            {
                base["serviceProxiesAssemblyName"] = value;
            }
        }

        /// <summary>
        /// The entries are keyed by assembly name through
        /// ServiceProxyAssemblyNameElementCollection, so the same name can't be added twice within
        /// this collection.
        /// </summary>
        [ConfigurationProperty("serviceProxyAssemblyNames", IsDefaultCollection = false)]
        public ServiceProxyAssemblyNameElementCollection ServiceProxyAssemblyNames
        {
            get
            {
                return (ServiceProxyAssemblyNameElementCollection)base["serviceProxyAssemblyNames"];
            }
        }

        public Assembly ServiceProxiesAssembly
        {
            get
            {
                return Assembly.Load(ServiceProxiesAssemblyName);
            }
        }

        public Assembly[] ServiceProxyAssemblies
        {
            get
            {
                // The single serviceProxiesAssemblyName assembly comes first, then each collection
                // entry in config order. A name that appears both here and in the collection is
                // loaded and listed twice.
                List<Assembly> assemblies = new List<Assembly>();
                assemblies.Add(ServiceProxiesAssembly);
                foreach (AssemblyNameElement aE in ServiceProxyAssemblyNames)
                {
                    assemblies.Add(Assembly.Load(aE.AssemblyName));
                }

                return assemblies.ToArray();
            }
        }
        public Type[] ServiceProxies
        {
            get
            {
                // Types from all proxy assemblies are concatenated in the order of
                // ServiceProxyAssemblies, with no removal of duplicates.
                Assembly[] assemblies = ServiceProxyAssemblies;

                List<Type> res = new List<Type>();
                foreach (Assembly a in assemblies)
                {
                    res.AddRange(a.GetTypes());
                }

                return res.ToArray();
            }
        }

        [ConfigurationProperty("clientCredentialProviderTypeName")]
        public string ClientCredentialProviderTypeName
        {
            get
            {
                return (string)base["clientCredentialProviderTypeName"];
            }

            set
            {
                base["clientCredentialProviderTypeName"] = value;
            }
        }

        /// <summary>
        /// Every type from every DTO assembly, in the order the names appear in DTOAssemblyNames.
        /// </summary>
        public Type[] DTO
        {
            get
            {
                return getTypes(DTOAssemblies);
            }
        }

        public List<Assembly> DTOAssemblies
        {
            get
            {
                return getAssemblies(DTOAssemblyNames);
            }
        }

        private static Type[] getTypes(List<Assembly> assemblies)
        {
            
            List<Type> res = new List<Type>();
            
            foreach (Assembly a in assemblies)
            {
                res.AddRange(new List<Type>(a.GetTypes()));
            }

            return res.ToArray(); ;
        }

        /// <summary>
        /// Splits on ';' without trimming or dropping empty pieces. For example, "A;B" loads A and
        /// then B. Each piece must therefore be a loadable name, and DTOAssemblyNames must be set
        /// before DTO or DTOAssemblies is read.
        /// </summary>
        private static List<Assembly> getAssemblies(string assemblyNames)
        {
            List<Assembly> res = new List<Assembly>();
            foreach (string name in assemblyNames.Split(';'))
            {
                res.Add(Assembly.Load(name));

            }
            return res;
        }

        [ConfigurationProperty("dtosAssemblyNames")]
        public string DTOAssemblyNames
        {
            get
            {					
                return (string)base["dtosAssemblyNames"];

            }

            set
            {
                base["dtosAssemblyNames"] = value;
            }
        }




    }

    /// <summary>
    /// Creates AssemblyNameElement entries and uses their AssemblyName as the key, so two entries
    /// with the same name count as duplicates.
    /// </summary>
    public class ServiceProxyAssemblyNameElementCollection : ConfigurationElementCollection
    {

        protected override ConfigurationElement CreateNewElement()
        {
            return new AssemblyNameElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((AssemblyNameElement)element).AssemblyName;
        }
    }

    public class AssemblyNameElement : ConfigurationElement
    {
        /// <summary>
        /// Required and used as the key: an entry without assemblyName makes the section fail to
        /// load.
        /// </summary>
        [ConfigurationProperty("assemblyName", IsRequired = true, IsKey = true)]
        public string AssemblyName
        {
            get
            {
                return (string)base["assemblyName"];
            }
            set
            {
                base["assemblyName"] = value;
            }
        }
    }
}
