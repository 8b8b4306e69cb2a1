using System;
using System.Reflection;
using System.IO;
using System.Resources;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Security.Policy;

namespace it.aldalia.Util
{
    public class AssemblyHelper
    {
        private static string _emptyTempPath = null;

        /// <summary>
        /// One random, empty temp directory per process, created on first use and shared by all
        /// calls. Used as an application base, it leaves nothing to probe but the GAC.
        /// </summary>
        private static string EmptyTempPath
        {
            get
            {
                if (_emptyTempPath == null)
                {
                    _emptyTempPath = Path.GetRandomFileName();
                    _emptyTempPath = Path.Combine(Path.GetTempPath(), _emptyTempPath);
                    if (Directory.Exists(_emptyTempPath))
                    {
                        Directory.Delete(_emptyTempPath, true);
                    }

                    Directory.CreateDirectory(_emptyTempPath);
                }
                return _emptyTempPath;
            }
        }

        /// <summary>
        /// Recupera un byte[] da un file embedded
        /// </summary>
        public static byte[] GetEmbeddedResourcesBytes(Assembly assembly, string resourceModule, string resourceName)
        {
            try
            {
                // resourceModule names a .resources stream, and resourceName names an entry inside
                // it, which must be a byte[]. Every failure, including a missing stream or a wrong
                // entry type, ends in null.
                ResourceReader rr = new ResourceReader(assembly.GetManifestResourceStream(resourceModule));

                IDictionaryEnumerator de = rr.GetEnumerator();
                byte[] file = null;
                while (de.MoveNext())
                {
                    if (de.Key.Equals(resourceName))
                    {
                        file = (byte[])de.Value;
                    }
                }

                return file;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Recupera un byte[] da un file embedded
        /// </summary>
        public static byte[] GetEmbeddedResourcesBytesFromFile(string filename, string resourceModule, string resourceName)
        {
            try
            {
                // LoadFile loads the assembly into the current AppDomain, where it stays until the
                // process ends.
                Assembly assembly = Assembly.LoadFile(filename);
                return GetEmbeddedResourcesBytes(assembly, resourceModule, resourceName);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Recupera un byte[] da un file embedded
        /// </summary>
        public static byte[] GetEmbeddedResourcesBytesFromAssemblyName(string assemblyName, string resourceModule, string resourceName)
        {
            try
            {
                Assembly assembly = Assembly.Load(assemblyName);
                return GetEmbeddedResourcesBytes(assembly, resourceModule, resourceName);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Recupera un byte[] da un file embedded
        /// </summary>
        public static byte[] GetEmbeddedResourcesBytesFromAssemblyName(string assemblyName, string resourceName)
        {
            byte[] file = null;
            try
            {
                Assembly assembly = Assembly.Load(assemblyName);
                // Every manifest resource is tried in turn, and the first one holding the entry
                // wins. Streams that are not .resources files fail inside and count as no match.
                foreach(string resourceModule in assembly.GetManifestResourceNames())
                {
                    if((file = GetEmbeddedResourcesBytes(assembly, resourceModule, resourceName)) != null)
                    {
                        break;
                    }
                }
                
            }
            catch { }

            return file;
        }

        /// <summary>
        /// Verify if the given assembly name point is in the Global Assembly
        /// </summary>
        public static bool IsInGlobalAssemblyCache(string assemblyName)
        {
            AppDomain ad = null;
            try
            {
                // A file name is not an assembly display name, so nothing is loaded and the answer
                // is false.
                if(IsExecutableFilename(assemblyName))
                {
                    //meglio non cercare
                    return false;
                }
                // Loading happens in a throwaway domain, so probed assemblies never stay loaded in
                // the caller's domain.
                ad = CreateAppDomain(EmptyTempPath);
                // The helper runs in the other domain through a proxy. Only bools and strings come
                // back, never Assembly objects.
                return CreateAssemblyHelperPrivate(ad).IsInGlobalAssemblyCache(assemblyName);
            }
            catch
            {
                return false;
            }
            finally
            {
                // The domain is unloaded on every path, including failures.
                if (ad != null)
                {
                    AppDomain.Unload(ad);
                }
            }
        }

        /// <summary>
        /// Verify if the given assembly name point to a real file and returns its location
        /// </summary>
        public static string FindAssemblyLocationInPath(string assemblyName, string path)
        {
            AppDomain ad = null;
            try
            {
                if (IsExecutableFilename(assemblyName))
                {
                    // A file name is loaded by its full path, so the application base does not
                    // matter here.
                    ad = CreateAppDomain(EmptyTempPath);
                    return CreateAssemblyHelperPrivate(ad).ExistAssemblyFile(Path.Combine(path, assemblyName));
                }


                // A display name is probed with path as the application base. The GAC is still
                // checked first, and then the GAC location is returned.
                ad = CreateAppDomain(path);
                return CreateAssemblyHelperPrivate(ad).ExistAssembly(assemblyName);
            }
            catch
            {
                return null;
            }
            finally
            {
                if (ad != null)
                {
                    AppDomain.Unload(ad);
                }
            }
        }

        /// <summary>
        /// The first path that yields a location wins. Returns null when none match or no paths are
        /// given.
        /// </summary>
        public static string FindAssemblyLocationInPaths(string assemblyName, params string[] paths)
        {
            string location = null;
            foreach (string path in paths)
            {
                location = FindAssemblyLocationInPath(assemblyName, path);
                if (location != null)
                {
                    return location;
                }
            }
            return location;
        }

        /// <summary>
        /// Create a new AppDomain to execute the code
        /// </summary>
        private static AppDomain CreateAppDomain(string applicationBase)
        {
            AppDomainSetup setup = new AppDomainSetup();
            AppDomain ad = null;

            Random random = new Random((int)DateTime.Now.Ticks);

            setup.ApplicationBase = applicationBase;
            // The name is informational, e.g. "AssemblyHelper_7_123456" from a thread id and a
            // random number.
            setup.ApplicationName = String.Format("AssemblyHelper_{0}_{1}",
                                                Thread.CurrentThread.ManagedThreadId,
                                                random.Next());

            ad = AppDomain.CreateDomain(setup.ApplicationName, null, setup);

            return ad;
        }

        private static AssemblyHelperPrivate CreateAssemblyHelperPrivate(AppDomain ad)
        {
            // Loads this library into the new domain from its own file and returns a proxy, which
            // requires MarshalByRefObject.
            AssemblyHelperPrivate ahp = ad.CreateInstanceFromAndUnwrap(typeof(AssemblyHelperPrivate).Assembly.Location, typeof(AssemblyHelperPrivate).FullName) as AssemblyHelperPrivate;
            return ahp;
        }

        private class AssemblyHelperPrivate : MarshalByRefObject
        {
            public bool IsInGlobalAssemblyCache(string assemblyName)
            {
                try
                {
                    Assembly assemblyT = Assembly.Load(assemblyName);
                    return assemblyT.GlobalAssemblyCache;
                }
                catch
                {
                    return false;
                }
            }

            public string ExistAssemblyFile(string filename)
            {
                try
                {
                    Assembly assemblyT = Assembly.LoadFile(filename);
                    return assemblyT.Location;
                }
                catch
                {
                    return null;
                }
            }

            internal string ExistAssembly(string assemblyName)
            {
                try
                {
                    Assembly assemblyT = Assembly.Load(assemblyName);
                    return assemblyT.Location;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns true if the name ends with the .exe or .dll extension
        /// </summary>
        public static bool IsExecutableFilename(string assemblyName)
        {
            // Only trailing whitespace is trimmed and the comparison ignores case, so "Foo.DLL "
            // counts. A null name throws.
            string assemblyNameNoSpace = assemblyName.TrimEnd();
            assemblyNameNoSpace = assemblyNameNoSpace.ToLower();

            return assemblyNameNoSpace.EndsWith(".exe") || assemblyNameNoSpace.EndsWith(".dll");
        }
    }
}
