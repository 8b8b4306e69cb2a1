/*
 * Scans a directory tree for DLL files, loads each one, and records every class that implements an
 * interface with the same simple name as the type parameter. Each record keeps the class's full
 * name and its assembly. It creates an instance only when MakeInstance is first read, and caches
 * it after that. DiscoverClassInfos stays empty until Discover is called. Any load or
 * type-enumeration failure stops the whole scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace it.aldalia.Util
{
    #region ClassDiscoveryInfo

    public class ClassDiscoveryInfo<DiscoverySuperType> where DiscoverySuperType : class
    {
        private Assembly assembly;
        private DiscoverySuperType instance;
        private String className;

        public Assembly InnerAssembly
        {
            get
            {
                return assembly;
            }
            set
            {
                assembly = value;
            }
        }

        public String ClassName
        {
            get
            {
                return className;
            }
            set
            {
                className = value;
            }
        }        

        public ClassDiscoveryInfo(String className, Assembly assembly)
        {
            ClassName = className;
            InnerAssembly = assembly;
        }
        
        public DiscoverySuperType MakeInstance
        {            
            get
            {
                // The instance is created once and reused. If the class cannot be cast to
                // DiscoverySuperType, the 'as' cast leaves it null, and the next read tries again.
                if (instance == null)
                {
                    try
                    {
                        // Passing true makes GetType throw when the name is missing from the
                        // assembly. That error, and any constructor failure, is rethrown with the
                        // inner message appended.
                        instance = Activator.CreateInstance(InnerAssembly.GetType(ClassName, true)) as DiscoverySuperType;
                    } 
                    catch (Exception e)
                    {
                        throw new Exception("Impossibile caricare il parser.\n" + e.Message);
                    }
                }

                return instance;
            }
        }
    }
    #endregion

    #region ClassDiscovery
    public class ClassDiscovery<DiscoverSuperType> where DiscoverSuperType : class
    {
        private String directory;
        private List<ClassDiscoveryInfo<DiscoverSuperType>> infos;
        
        public List<ClassDiscoveryInfo<DiscoverSuperType>> DiscoverClassInfos
        {
            get
            {
                return infos;
            }
            set
            {
                infos = value;
            }
        }

        public String SearchingDirectory
        {
            get
            {
                return directory;
            }
            set
            {
                directory = value;
            }
        }

        public ClassDiscovery(String dir)
        {
            SearchingDirectory = dir;
            infos = new List<ClassDiscoveryInfo<DiscoverSuperType>>();
        }

        public void Discover()
        {
            // Clearing first makes a repeated call replace the earlier results instead of adding
            // to them.
            infos.Clear();

            String[] files = Directory.GetFiles(SearchingDirectory, "*.dll", SearchOption.AllDirectories);
            
            foreach (String file in files)
            {
                try
                {
                    Assembly assembly = Assembly.LoadFile(file);                    

                    foreach (Type t in assembly.GetTypes())
                    {
                        // The match uses only the interface's simple name, so a same-named
                        // interface from another namespace also matches. Abstract classes also
                        // pass IsClass.
                        if(t.IsClass && t.GetInterface(typeof(DiscoverSuperType).Name) != null)
                        {
                            infos.Add(new ClassDiscoveryInfo<DiscoverSuperType>(t.FullName, assembly));
                        }
                    }
                }
                catch (Exception e)
                {
                    // Rethrowing ends the loop. Later files are not scanned, and infos keeps only
                    // the classes found before the failure.
                    throw new Exception("Caricamento non riuscito: " + e.Message);
                }
            }
        }
    }
    #endregion
}
