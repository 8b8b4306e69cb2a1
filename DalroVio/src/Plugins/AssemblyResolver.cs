/*
 * Finds assemblies the runtime cannot locate by comparing the requested simple name with
 * already-loaded assemblies, then with names cached from earlier directory scans, then with files
 * in a list of probe directories. Attach and ReflectionOnlyAttach hook static handlers onto the
 * current domain's resolve events. Both routes share one search routine and differ only in the
 * loader and the loaded set they pass in. Update sets the file patterns and extra directories
 * through a MarshalByRefObject. These settings sit in static fields that are read during each
 * resolve, so they affect only lookups made after Update runs. The name cache is shared by both
 * routes and grows across calls.
 */
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DalroVio.Plugins
{
    static class _AssemblyResolver
    {
        #region Embedded Types

        /// <summary>
        /// Derives from MarshalByRefObject, so calls made through the unwrapped handle run on the
        /// instance inside the domain that created it and write that domain's static settings.
        /// </summary>
        class AssemblyResolverConfigurator : MarshalByRefObject
        {
            public void Update(string fileFilters, IEnumerable<string> resolvePath)
            {
                SetFileFilters(fileFilters);
                SetCustomResolvePaths(resolvePath);
            }

            /// <summary>
            /// Obtains a lifetime service object to control the lifetime policy for this instance.
            /// </summary>
            /// <returns>An object of type <see cref="T:System.Runtime.Remoting.Lifetime.ILease"/> used to control the lifetime policy for this instance. 
            /// This is the current lifetime service object for this instance if one exists; otherwise, a new lifetime service object initialized to the value of the <see cref="P:System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseManagerPollTime"/> property.</returns>
            public override object InitializeLifetimeService()
            {
                // A null lease means the remoting lifetime manager never expires this object, so
                // the proxy held by the caller stays usable.
                return null;
            }
        }

        #endregion

        #region Constants

        const string LIBRARY_FILES_FILTER = "*.dll";

        #endregion

        #region Properties
        #region Private

        /// <summary>
        /// Stays null until SetCustomResolvePaths runs, which GetProbePaths checks before adding
        /// custom directories.
        /// </summary>
        static IList<string> m_ResolvePaths;

        #endregion
        #region Static

        /// <summary>
        /// Holds one or more semicolon-separated search patterns, each trimmed before use; for
        /// example "*.dll; *.exe" gives two patterns.
        /// </summary>
        static String m_Filters = LIBRARY_FILES_FILTER;

        /// <summary>
        /// Maps a probed file path to the AssemblyName read from it, so a file is opened once and
        /// later lookups for other names can match it without rescanning. Within this class entries
        /// are only added.
        /// </summary>
        static Dictionary<string, AssemblyName> m_assemblyNamesCache = new Dictionary<string, AssemblyName>();

        #endregion
        #endregion
        #region Events
        #region Private

        private static Assembly OnCurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // For a name that IsSatelliteAssembly accepts, null tells the runtime this handler has
            // no result.
            if (args.Name.IsSatelliteAssembly())
            {
                return null;
            }

            int indexOfComa = args.Name.IndexOf(',');

            return TryResolveAssembly(MatchByName, args.Name.Substring(0, indexOfComa < 0 ? args.Name.Length : indexOfComa));
        }

        private static Assembly OnCurrentDomainReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Gets the same simple name by splitting on commas; this route has no satellite check.
            return TryResolveReflectionOnlyAssembly(MatchByName, args.Name.Split(',').FirstOrDefault());
        }

        #endregion
		#endregion
		#region Methods
		#region Static
		#region Public

        public static void Update(AppDomain domain, string fileFilters, IEnumerable<string> resolvePaths)
        {
            // Creates the configurator from this assembly's file through the given domain, so its
            // Update sets the filters and paths used by the resolver there.
            var configurator =
                (AssemblyResolverConfigurator)domain.CreateInstanceFromAndUnwrap(
                    typeof(_AssemblyResolver).Assembly.Location,
                    typeof(AssemblyResolverConfigurator).FullName ?? String.Empty,
                    false,
                    BindingFlags.CreateInstance, null, null,
                    System.Globalization.CultureInfo.CurrentCulture, null);

            // Passes a materialized array rather than a lazy sequence.
            configurator.Update(fileFilters, resolvePaths.ToArray<string>());
        }

        public static void Attach(AppDomain domain)
        {
            // .NET has a single application domain, so the handler goes on the current one.
            Attach();
        }

        public static void Detach(AppDomain domain)
        {
            // .NET has a single application domain, so the handler goes on the current one.
            Detach();
        }

        public static void Attach()
        {
            // Removing first keeps repeated Attach calls from subscribing the handler twice;
            // removing an absent handler has no effect.
            Detach();

            AppDomain.CurrentDomain.AssemblyResolve += OnCurrentDomainAssemblyResolve;
        }

        public static void Detach()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnCurrentDomainAssemblyResolve;
        }

        public static void ReflectionOnlyAttach(AppDomain domain)
        {
            // .NET has a single application domain, so the handler goes on the current one.
            ReflectionOnlyAttach();
        }

        public static void ReflectionOnlyDetach(AppDomain domain)
        {
            // .NET has a single application domain, so the handler goes on the current one.
            ReflectionOnlyDetach();
        }
        
        #endregion
        #region Private

        private static void ReflectionOnlyAttach()
        {
            // Detaches first for the same reason as Attach, so the reflection-only handler is
            // registered once at most.
            ReflectionOnlyDetach();

            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += OnCurrentDomainReflectionOnlyAssemblyResolve;
        }

        private static void ReflectionOnlyDetach()
        {
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= OnCurrentDomainReflectionOnlyAssemblyResolve;
        }

        private static void SetCustomResolvePaths(IEnumerable<string> resolvePaths)
        {
            m_ResolvePaths = resolvePaths.AsList();
        }

        private static void SetFileFilters(string filters)
        {
            if (String.IsNullOrEmpty(filters))
            {
                // A null or empty value falls back to "*.dll" instead of leaving no pattern.
                filters = LIBRARY_FILES_FILTER;
            }

            m_Filters = filters;
        }

        private static IEnumerable<string> GetProbePaths()
        {
            // Runs lazily, so m_ResolvePaths is read when the search enumerates, not when it
            // starts.
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            yield return AppDomain.CurrentDomain.BaseDirectory;

			string searchPath = AppDomain.CurrentDomain.RelativeSearchPath ?? String.Empty;

            // With no relative search path the split yields one empty entry, and combining it
            // gives the base directory again.
            foreach (string path in searchPath.Split(';'))
            {
                yield return Path.Combine(baseDir, path);
            }

            if (m_ResolvePaths != null)
            {
                // Custom paths are yielded as given, without being combined with the base
                // directory.
                foreach (string path in m_ResolvePaths)
                {
                    yield return path;
                }
            }
        }

        private static Assembly TryResolveAssembly<T>(Func<AssemblyName, T, bool> predicate, T predicateParameter)
        {
            return TryResolveAssembly(predicate, predicateParameter, Assembly.LoadFrom, AppDomain.CurrentDomain.GetAssemblies());
        }

        private static Assembly TryResolveReflectionOnlyAssembly<T>(Func<AssemblyName, T, bool> predicate, T predicateParameter)
        {
            return TryResolveAssembly(predicate, predicateParameter, Assembly.ReflectionOnlyLoadFrom, AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies());
        }

        /// <summary>
        /// Tries three sources in order and returns the first match, or null when none matches.
        /// </summary>
        private static Assembly TryResolveAssembly<T>(Func<AssemblyName, T, bool> predicate, T predicateParameter, Func<string, Assembly> loadFunction, IEnumerable<Assembly> assemblies)
        {
            // An assembly already loaded into the chosen set wins, so nothing is loaded twice.
            var resolvedAssembly = assemblies.FirstOrDefault(current => predicate(current.GetName(), predicateParameter));

            if (resolvedAssembly == null)
            {
                foreach (var assemblyNameCache in m_assemblyNamesCache)
                {
                    // Names cached by earlier scans are checked before any disk access, and a
                    // match is loaded from its cached path.
                    if (predicate(assemblyNameCache.Value, predicateParameter))
                    {
                        return loadFunction(assemblyNameCache.Key);
                    }
                }

                // Directories are dropped when IO.Path.IsValid rejects them or they do not exist,
                // so GetFiles is never called on them.
                foreach (var currentPath in GetProbePaths().Where(path => IO.Path.IsValid(path) && Directory.Exists(path))) // filter by check if the directory exists, and also is a valid diretory
                {
                    try
                    {
                        // GetFiles searches only the top level of each directory, once per
                        // pattern.
                        foreach (var currentAssemblyPath in m_Filters.Split(';').SelectMany(filter => Directory.GetFiles(currentPath, filter.Trim())))
                        {
                            try
                            {
                                if (m_assemblyNamesCache.ContainsKey(currentAssemblyPath))
                                {
                                    // Cached paths were already checked in the cache loop above,
                                    // so they are skipped here.
                                    continue;
                                }

                                if (!IO.Path.IsAssemblyFile(currentAssemblyPath))
                                {
                                    continue;
                                }

                                var currentAssemblyName = AssemblyName.GetAssemblyName(currentAssemblyPath);

                                if (currentAssemblyName == null)
                                {
                                    continue;
                                }

                                // The name is cached before the predicate runs, so a file that
                                // does not match now can still serve a later request for its name.
                                m_assemblyNamesCache.Add(currentAssemblyPath, currentAssemblyName);

                                if (predicate(currentAssemblyName, predicateParameter))
                                {
                                    // The search stops at the first matching file; later files and
                                    // directories stay unscanned.
                                    return loadFunction(currentAssemblyPath);
                                }
                            }
                            catch (Exception)
                            {
                                // do nothing
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                }
            }

            return resolvedAssembly;
        }

        [Conditional("DEBUG")]
        static void ReportMismatchingAssemblyFullName(Assembly assembly, string assemblyFullName, string header)
        {
            if (assembly != null)
            {
                if (!string.Equals(assembly.FullName, assemblyFullName))
                {
                }
            }
        }

        static Boolean MatchByName(AssemblyName name, String assemblyName)
        {
            // Compares only the simple name, case-sensitively, so version, culture and public key
            // token are ignored and any version with that name matches.
            return string.Equals(name.Name, assemblyName, StringComparison.InvariantCulture);
        }

        #endregion
		#endregion
		#endregion
    }

    /// <summary>
    /// Stored as a byte, with members numbered 0, 1 and 2 in declaration order.
    /// </summary>
    public enum PluginAssemblyLoadTarget: byte
    {
        CurrentAppDomain,
        DedicatedAppDomain,
        SharedAppDomain,
    }
}
