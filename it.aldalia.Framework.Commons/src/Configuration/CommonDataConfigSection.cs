/*
 * Reads a semicolon-separated list of assembly names from configuration and loads each assembly.
 * It then flattens their types into one Type array that pairs every kept type with its List<T>,
 * plus List types for a few common scalars. Nothing is cached, so each read of EntitiesShared
 * re-reads the setting, reloads the assemblies and rebuilds the whole array.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using it.aldalia.Util.Config;

namespace it.aldalia.Framework.Commons.Configuration
{
    public class CommonDataConfigSection : ConfigurationSection
    {
        #region Instance
        /// <summary>
        /// Shared section instance, obtained from ConfigurationSingleton rather than constructed
        /// here.
        /// </summary>
        public static CommonDataConfigSection Instance
        {
            get { return it.aldalia.Util.Config.ConfigurationSingleton<CommonDataConfigSection>.Instance; }
        }
        #endregion

        #region Proprietà

        [ConfigurationProperty("entitiesSharedAssemblyNames")]
        public string EntitiesSharedAssemblyNames
        {
            get
            {
                return (string)this["entitiesSharedAssemblyNames"];
            }
            set
            {
                this["entitiesSharedAssemblyNames"] = value;
            }
        }

        public List<Assembly> EntitiesSharedAssemblies
        {
            get
            {
                return getAssemblies(EntitiesSharedAssemblyNames);
            }
        }

        public Type[] EntitiesShared
        {
            get
            {
                return getTypes(EntitiesSharedAssemblies);
                
            }
        }

        private static List<Assembly> getAssemblies(string assemblyNames)
        {
            List<Assembly> assemblies = new List<Assembly>();
            // Each segment is passed to Assembly.Load as it stands, so a name that cannot be
            // resolved throws and no list is returned.
            foreach (string assemblyName in assemblyNames.Split(';'))
            {
                assemblies.Add(Assembly.Load(assemblyName));
            }
            
            return assemblies;
        }

        private static Type[] getTypes(List<Assembly> assemblies)
        {
            List<Type> types = new List<Type>();

            foreach (Assembly assembly in assemblies)
            {
            
                List<Type> tempTypes = new List<Type>(assembly.GetTypes());
                foreach (Type tipo in tempTypes)
                {
                    Type tCurrent = tipo;
                    // Interfaces are dropped, as are types whose full name contains "c__Display";
                    // every remaining type is added together with its List<T>.
                    if (tCurrent.IsInterface)
                        continue;
                    if (tCurrent.FullName.Contains("c__Display"))
                        continue;
                    types.Add(tCurrent);
                    types.Add(typeof(List<>).MakeGenericType(tCurrent));

                }
            }
            // The scalars themselves are not added, only their lists: one assembly with class Foo
            // and interface IFoo yields Foo and List<Foo>, then the six List types, eight entries
            // in all.
            List<Type> commonTypes = new List<Type>(new Type[]{
                typeof(int),
                typeof(String),
                typeof(double),
                typeof(decimal),
                typeof(Guid),
                typeof(DateTime),
            });
            foreach (Type tipo in commonTypes)
            {
                Type tCurrent = tipo;
                types.Add(typeof(List<>).MakeGenericType(tCurrent));
            }
            return types.ToArray();
        }
        #endregion

    }
}
