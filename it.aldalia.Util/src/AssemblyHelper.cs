using System;
using System.Reflection;
using System.IO;
using System.Resources;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Security.Policy;
using System.Runtime.Loader;
using System.Runtime.InteropServices;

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
            AssemblyLoadContext ad = null;
            try
            {
                // A file name is not an assembly display name, so nothing is loaded and the answer
                // is false.
                if(IsExecutableFilename(assemblyName))
                {
                    //meglio non cercare
                    return false;
                }
                // Loading happens in a throwaway collectible load context (.NET has no AppDomain
                // isolation), so probed assemblies never stay loaded in the caller's context.
                ad = CreateAppDomain(EmptyTempPath);
                // The helper loads through the other context. Only bools and strings come back,
                // never Assembly objects.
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
                    ad.Unload();
                }
            }
        }

        /// <summary>
        /// Verify if the given assembly name point to a real file and returns its location
        /// </summary>
        public static string FindAssemblyLocationInPath(string assemblyName, string path)
        {
            AssemblyLoadContext ad = null;
            try
            {
                if (IsExecutableFilename(assemblyName))
                {
                    // A file name is loaded by its full path, so the application base does not
                    // matter here.
                    ad = CreateAppDomain(EmptyTempPath);
                    return CreateAssemblyHelperPrivate(ad).ExistAssemblyFile(Path.Combine(path, assemblyName));
                }


                // A display name is probed with path as the application base. The shared framework
                // is still checked first, and then its location is returned.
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
                    ad.Unload();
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
        /// Create a new collectible load context to load the assemblies in
        /// </summary>
        private static AssemblyLoadContext CreateAppDomain(string applicationBase)
        {
            Random random = new Random((int)DateTime.Now.Ticks);

            // The name is informational, e.g. "AssemblyHelper_7_123456" from a thread id and a
            // random number.
            return new AssemblyHelperLoadContext(applicationBase, String.Format("AssemblyHelper_{0}_{1}",
                                                Thread.CurrentThread.ManagedThreadId,
                                                random.Next()));
        }

        private static AssemblyHelperPrivate CreateAssemblyHelperPrivate(AssemblyLoadContext ad)
        {
            return new AssemblyHelperPrivate(ad);
        }

        /// <summary>
        /// Resolves a name from the shared framework, which stands where the GAC stood, then only
        /// from the application base.
        /// </summary>
        private class AssemblyHelperLoadContext : AssemblyLoadContext
        {
            private readonly string _applicationBase;

            public AssemblyHelperLoadContext(string applicationBase, string name) : base(name, true)
            {
                _applicationBase = applicationBase;
            }

            protected override Assembly Load(AssemblyName assemblyName)
            {
                if (File.Exists(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), assemblyName.Name + ".dll")))
                {
                    return null;
                }
                return LoadFromAssemblyPath(Path.Combine(_applicationBase, assemblyName.Name + ".dll"));
            }
        }

        private class AssemblyHelperPrivate : MarshalByRefObject
        {
            private readonly AssemblyLoadContext _context;

            public AssemblyHelperPrivate(AssemblyLoadContext context)
            {
                _context = context;
            }

            public bool IsInGlobalAssemblyCache(string assemblyName)
            {
                try
                {
                    Assembly assemblyT = _context.LoadFromAssemblyName(new AssemblyName(assemblyName));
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
                    Assembly assemblyT = _context.LoadFromAssemblyPath(filename);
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
                    Assembly assemblyT = _context.LoadFromAssemblyName(new AssemblyName(assemblyName));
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
