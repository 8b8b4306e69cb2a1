/*
 * Scans a directory, and optionally its subdirectories breadth-first, for assemblies marked with
 * PluginAssemblyAttribute, and returns a token for each plugin type found in them. Each directory
 * is first inspected through a MetadataLoadContext, so no code runs while an assembly's
 * attributes, type hierarchy and reference graph are checked. Only assemblies whose references all
 * resolve are then loaded for real with Assembly.LoadFrom, their resolved dependencies first.
 * Their candidate types are filtered by the configured base type and checked for plugin
 * information, inheritance and constructor shape. Problems are logged and also gathered as
 * messages next to the returned tokens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Plugins
{
    /// <summary>
    /// Utility object to retrieve information about plugins in a given path.
    /// </summary>
    internal class _PluginFinder : MarshalByRefObject
    {
        /// <summary>
        /// Load context that resolves managed and unmanaged dependencies through the .deps.json of
        /// the plugin path it is given; returning null or IntPtr.Zero for an unresolved name leaves
        /// the lookup to the default context.
        /// </summary>
        class PluginLoadContext : AssemblyLoadContext
        {
            /// <summary>
            /// Built from the plugin path in the constructor and used for every lookup in this
            /// context.
            /// </summary>
            private readonly AssemblyDependencyResolver _resolver;

            public PluginLoadContext(string pluginPath)
            {
                _resolver = new AssemblyDependencyResolver(pluginPath);
            }

            protected override Assembly Load(AssemblyName assemblyName)
            {
                string assemblyPath = _resolver.ResolveAssemblyToPath(assemblyName);
                if (assemblyPath != null)
                {
                    return LoadFromAssemblyPath(assemblyPath);
                }

                return null;
            }

            protected override IntPtr LoadUnmanagedDll(string unmanagedDllName)
            {
                string libraryPath = _resolver.ResolveUnmanagedDllToPath(unmanagedDllName);
                if (libraryPath != null)
                {
                    return LoadUnmanagedDllFromPath(libraryPath);
                }

                return IntPtr.Zero;
            }
        }
        
        /// <summary>
        /// Set to IPluginHost in the constructor; a plugin's single constructor parameter must be
        /// assignable to this type.
        /// </summary>
        private readonly Type m_hostType;
        /// <summary>
        /// Base type that candidate types must be assignable to before they are checked in detail.
        /// </summary>
        private readonly Type m_pluginType;

        #region Constructors

        /// <summary>
        /// basePluginType narrows which exported or manifest-listed types are considered; the host
        /// type is fixed.
        /// </summary>
        internal _PluginFinder(Type basePluginType)
        {
            m_pluginType = basePluginType;
            m_hostType = typeof(IPluginHost);
        }

        #endregion

        #region References validation

        /// <summary>
        /// Walks the reference graph depth-first and collects the file paths of resolved references
        /// and their sub-references in dependenciesPaths. alreadyCheckedAssemblies is shared across
        /// the recursion, so each full name is visited once and a reference seen earlier adds no
        /// path here. Returns false on the first reference that cannot be resolved by either
        /// resolver or whose own references fail.
        /// </summary>
        private static bool areReferencesValid(
            Assembly assembly, 
            MetadataLoadContext context, 
            MetadataAssemblyResolver resolver,
            AssemblyDependencyResolver dependencyResolver,
            out HashSet<string> dependenciesPaths,
            ref HashSet<string> alreadyCheckedAssemblies)
        {
            dependenciesPaths = new HashSet<string>();
            foreach (AssemblyName referenced in assembly.GetReferencedAssemblies())
            {
                // Add returns false for a full name already visited, which also stops cycles
                // between assemblies.
                if (alreadyCheckedAssemblies.Add(referenced.FullName))
                {
                    Assembly referencedAssembly;
                    try
                    {
                        referencedAssembly = resolver.Resolve(context, referenced);
                    }
                    catch (FileLoadException ex)
                    {
                        // A FileLoadException skips only this reference; the walk goes on and the
                        // result can still be true.
                        LogManager.WriteTrace($"Can't load assembly {referenced} but in this phase we can ignore it: {ex.Message}");
                        continue;
                    }

                    // Looks the reference up in the scanned directory's dependency manifest; null
                    // means the manifest does not list it.
                    string location = dependencyResolver.ResolveAssemblyToPath(referenced);
                    
                    // Falls back to loading from the manifest path only when the path-based
                    // resolver found nothing.
                    if(referencedAssembly == null && location != null)
                    {
                        try
                        {
                            referencedAssembly = context.LoadFromAssemblyPath(location);
                        }
                        catch (FileLoadException ex)
                        {
                            LogManager.WriteTrace($"Can't load assembly {referenced} but in this phase we can ignore it even if it is suspicious: {ex.Message}");
                            continue;
                        }
                    }

                    if (referencedAssembly != null)
                    {
                        // A reference resolved without a manifest location, such as one found
                        // among the crawled runtime files, counts as valid but is neither recursed
                        // into nor added to the dependency paths.
                        if (location != null)
                        {
                            if (areReferencesValid(referencedAssembly, context, resolver, dependencyResolver, out var subDependencies, 
                                    ref alreadyCheckedAssemblies))
                            {
                                dependenciesPaths.Add(location);
                                foreach (string subDependency in subDependencies)
                                    dependenciesPaths.Add(subDependency);
                            }
                            else
                            {
                                LogManager.WriteError(
                                    $"Can't resolve dependencies of assembly '{referenced}' referenced by plugin {assembly}");
                                return false;
                            }
                        }
                    }
                    else
                    {
                        LogManager.WriteError($"Can't resolve assembly '{referenced}' referenced by plugin {assembly}");
                        return false;
                    }
                }
            }
            
            return true;
        }

        #endregion

        #region Plugin Type Lookup

        /// <summary>
        /// Collects the first string constructor argument of every PluginManifestEntryAttribute;
        /// matching is by full name because the data may come from another load context. Attributes
        /// without arguments or with a non-string first argument are skipped.
        /// </summary>
        private static List<string> readPluginManifestEntries(IList<CustomAttributeData> customAttributes)
        {
            List<string> result = new List<string>();
            string attributeFullName = typeof(PluginManifestEntryAttribute).FullName;
            foreach (var c in customAttributes)
            {
                if (c.AttributeType.FullName == attributeFullName)
                {
                    if (c.ConstructorArguments.Count > 0)
                    {
                        if(c.ConstructorArguments[0].Value is string value)
                            result.Add(value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Applies the plugin checks in order: plugin information present, type assignable to the
        /// declared base type, exactly one non-public instance constructor taking a single
        /// IPluginHost-compatible parameter. The first failing step sets warning and yields false
        /// with a null proxy. The proxy is built before the checks but is only handed out on
        /// success.
        /// </summary>
        private bool checkIsValidPluginType(Assembly assembly, Type type, out _PluginTokenProxy proxy, out string warning)
        {
            //Is decorated
            if (Plugin.TryGetPluginInformation(type, out var pluginId, out var pluginTitle, out var pluginBaseType, out Version pluginVersion, out string pluginAuthor,
                    out string pluginCopyright, out string pluginNotice, out int pluginRank))
            {
                _PluginTokenProxy result = new _PluginTokenProxy(
                    assembly.Location,
                    assembly.FullName,
                    type.FullName,
                    pluginId,
                    pluginTitle,
                    pluginBaseType.AssemblyQualifiedName,
                    pluginAuthor,
                    pluginCopyright,
                    pluginVersion,
                    pluginNotice,
                    pluginRank);
                
                //Is inheriting properly
                if (pluginBaseType.IsAssignableFrom(type))
                {
                    // Only non-public instance constructors are returned here, so public
                    // constructors do not count toward the single-constructor rule.
                    ConstructorInfo[] cInfos = type.GetConstructors(BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic);

                    //Has only one non-public constructor
                    if (cInfos.Length == 0)
                    {
                        warning = $"[{assembly.FullName}] Plugin '{type}' has no non-public constructor";
                    }
                    else if (cInfos.Length > 1)
                    {
                        warning = $"[{assembly.FullName}] Plugin '{type}' can only implement the costructor that replicate the base one";
                    }
                    else
                    {
                        //Has a single constructor that takes the "IHost" interface as input
                        var parameters = cInfos[0].GetParameters();
                        // For example, a single protected constructor taking one IPluginHost
                        // argument passes; one taking two arguments, or none, falls through to the
                        // warning below.
                        if (parameters.Length == 1 && m_hostType.IsAssignableFrom(parameters[0].ParameterType))
                        {
                            warning = null;
                            proxy = result;
                            return true;
                        }
                        
                        warning = $"[{assembly.FullName}] Plugin {type} constructor does not match the base one, accepting an IHost as unique input parameter";
                    }
                }
                else
                {
                    warning = $"[{assembly.FullName}] Plugin {type} does not inherit from the specified base type {pluginBaseType}";
                }
            }
            else
            {
                warning = $"[{assembly.FullName}] Plugin {type} is not decorated with proper plugin information";
            }
            
            proxy = null;
            return false;
        }

        /// <summary>
        /// Feeds tokens and messages into the caller's lists; each directory taken from the queue
        /// goes through metadata inspection, dependency loading, then plugin type extraction.
        /// </summary>
        private void FindPlugins(string path, string filters, bool recursive, List<_PluginTokenProxy> retrievedTokens, List<string> messages)
        {
            string pluginAttributeTypeName = typeof(PluginAssemblyAttribute).FullName;
            
            List<string> assemblyFilesToCrawl = new List<string>();
            // Directories whose DLLs are offered to the metadata resolver, starting with the
            // runtime directory so framework references and the core library can be found.
            List<string> runtimeDirs = new List<string>()
            {
                RuntimeEnvironment.GetRuntimeDirectory()
            };
            // Passed to the directory helper so the directories collected below are written the
            // same way as the runtime directory and compare equal to it.
            bool endsWithSlash = runtimeDirs[0].EndsWith(Path.DirectorySeparatorChar);

            Assembly entryAssembly = Assembly.GetEntryAssembly();
            string basePath;
            if (entryAssembly != null)
            {
                basePath = Path.GetDirectoryName(entryAssembly.Location);

                // The predicate stops recursion into assemblies located in one of the listed
                // runtime directories; every other referenced assembly's directory is added unless
                // it lies under the application base path.
                foreach (var referencedAssembly in entryAssembly.GetReferencedAssembliesRecursive(loadAssemblies: true,
                             assembly => {
                                 string directory = DalroVio.IO.Path.GetDirectoryName(assembly.Location, endsWithSlash);
                                 return !runtimeDirs.Contains(directory);
                             }))
                {
                    string assemblyDir = DalroVio.IO.Path.GetDirectoryName(referencedAssembly.Location, endsWithSlash);
                    if (!runtimeDirs.Contains(assemblyDir) && !assemblyDir.StartsWith(basePath, StringComparison.Ordinal))
                        runtimeDirs.Add(assemblyDir);
                }
            }
            else
            {
                basePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            // The base directory's DLLs are added only when the search path differs from it; when
            // they match, that directory's files come in through the filter scan below.
            if (basePath != null && basePath != path)
            {
                var dllFilesThere = Directory.GetFiles(basePath, "*.dll").Where(file => DalroVio.IO.Path.IsAssemblyFile(file)).ToList();
                assemblyFilesToCrawl.AddRange(dllFilesThere);
            }

            foreach (var runtimeDir in runtimeDirs)
            {
                assemblyFilesToCrawl.AddRange(Directory.GetFiles(runtimeDir, "*.dll"));    
            }
            
            // Full names already validated for earlier plugins, kept across directories so shared
            // references are walked once.
            HashSet<string> alreadyCheckedAssemblies = new HashSet<string>();
            Queue<string> pathsToCheck = new Queue<string>();
            pathsToCheck.Enqueue(path);
            do
            {
                string currentPath = pathsToCheck.Dequeue();
                // filters holds semicolon-separated patterns, for example "*.dll;*.exe" gives two
                // GetFiles calls whose results are joined. Overlapping patterns can list a file
                // twice; readyAssemblies is keyed by file name, so a file is validated once.
                var dllFiles = filters.Split(';').SelectMany(filter => Directory.GetFiles(currentPath, filter)).Where(file => DalroVio.IO.Path.IsAssemblyFile(file)).ToList();
                // assemblyFilesToCrawl only grows, so DLLs from directories scanned earlier stay
                // resolvable for later ones.
                assemblyFilesToCrawl.AddRange(dllFiles);

                PathAssemblyResolver resolver = new PathAssemblyResolver(assemblyFilesToCrawl);
                List<string> pluginsPath = new List<string>();
                HashSet<string> dependencies = new HashSet<string>();
                // Built for the current directory, so only that directory's dependency manifest is
                // used for manifest lookups.
                AssemblyDependencyResolver dependencyResolver = new AssemblyDependencyResolver(currentPath);

                // With no core assembly name, MetadataLoadContext looks for a core library among
                // the resolver's paths, which the runtime directory supplies.
                using (MetadataLoadContext context = new MetadataLoadContext(resolver, /*coreAssemblyName:*/ null))
                {
                    var readyAssemblies = new Dictionary<string, Assembly>();
                    foreach (string dllFile in dllFiles)
                    {
                        Assembly assembly;
                        IList<CustomAttributeData> attributes;
                        try
                        {
                            assembly = context.LoadFromAssemblyPath(dllFile);
                            attributes = assembly.GetCustomAttributesData();
                        }
                        catch (Exception ex)
                        {
                            LogManager.WriteTrace($"Error while getting assembly infos from file {dllFile}: {ex.Message}");
                            continue;
                        }

                        foreach (var attribute in attributes)
                        {
                            try
                            {
                                // Only the first PluginAssemblyAttribute matters: after it the
                                // loop breaks whether or not the assembly is valid.
                                if (attribute.AttributeType.FullName != pluginAttributeTypeName)
                                    continue;

                                bool isValid = true;
                                foreach (var type in assembly.GetTypes())
                                {
                                    try
                                    {
                                        // Walking every base type forces each base class to be
                                        // resolved in the metadata context; a base from an
                                        // unresolvable assembly throws, which marks the whole
                                        // assembly invalid.
                                        for (Type t = type.BaseType; t != null; t = t.BaseType)
                                        {
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogManager.WriteError(ex.GetLogMessage($"Can't load all types from assembly {assembly}"));
                                        isValid = false;
                                        break;
                                    }
                                }

                                if (isValid)
                                    readyAssemblies[dllFile] = assembly;
                                break;
                            }
                            catch (Exception ex)
                            {
                                LogManager.WriteError($"Error while getting attribute type for assembly {assembly}: {ex.Message}");
                            }
                        }
                    }
                    
                    foreach(var ready in readyAssemblies)
                    {
                        (string filename, Assembly pluginAssembly) = ready;
                        // Works on a copy so names visited while checking a plugin that fails are
                        // not recorded; they are merged into the shared set only on success.
                        var currentChecked = new HashSet<string>(alreadyCheckedAssemblies);
                        if (areReferencesValid(pluginAssembly, context, resolver, dependencyResolver, out var assemblyDependencies, ref currentChecked))
                        {
                            pluginsPath.Add(filename);
                            
                            foreach (string dependency in assemblyDependencies)
                                dependencies.Add(dependency);

                            foreach (var alreadyChecked in currentChecked)
                            {
                                alreadyCheckedAssemblies.Add(alreadyChecked);
                            }
                        }
                        else
                        {
                            LogManager.WriteError($"Assembly Plugin {pluginAssembly} in '{filename}' has some invalid references");
                        }
                    }
                }
                
                // Dependencies are loaded into the default context before the plugin assemblies; a
                // failure is logged and the remaining dependencies and plugins are still tried.
                foreach (string dependency in dependencies)
                {
                    try
                    {
                        Assembly.LoadFrom(dependency);
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteError(ex.GetLogMessage($"Can't load plugin dependency {dependency}"));
                    }
                }
                
                foreach(string filteredFilePath in pluginsPath)
                {
                    try
                    {
                        var loadedAssembly = Assembly.LoadFrom(filteredFilePath);
               
                        var manifest = readPluginManifestEntries(loadedAssembly.GetCustomAttributesData());
                        // With manifest entries, only the listed type names are looked up and
                        // names not found come back null; without entries, every exported type is
                        // a candidate.
                        var candidateTypes = manifest.Count > 0
                            ? manifest.Select(loadedAssembly.GetType!)
                            : loadedAssembly.GetExportedTypes();

                        // Null and abstract types are dropped, as is any type not assignable to
                        // the configured base type, before the detailed checks.
                        foreach (Type type in candidateTypes.Where(t => t != null && !t.IsAbstract && m_pluginType.IsAssignableFrom(t)))
                        {
                            if (checkIsValidPluginType(loadedAssembly, type, out var token, out var warning))
                            {
                                retrievedTokens.Add(token);
                            }
                            else
                            {
                                LogManager.WriteWarning($"Invalid plugin file {filteredFilePath}: {warning}");
                                messages.Add(warning);
                            }
                        }
                    }
                    catch (Exception invalidAssembly)
                    {
                        LogManager.WriteWarning(invalidAssembly.GetLogMessage("Warning: Could not load assembly file '" + filteredFilePath + "'"));
                        // Any exception while loading or inspecting this file adds a message with
                        // the full exception text and moves on to the next file.
                        messages.Add($"Warning: Could not load assembly file '{filteredFilePath}'{Environment.NewLine}{invalidAssembly}");
                    }
                }
                
                // Subdirectories join the end of the queue, so the scan is breadth-first; with
                // recursive false only the starting path is scanned.
                if (recursive)
                {
                    string[] subdirs = Directory.GetDirectories(currentPath);
                    foreach (var sudDir in subdirs)
                        pathsToCheck.Enqueue(sudDir);    
                }
            } while (pathsToCheck.Count > 0);
        }
        
        #endregion
        
        #region Interface (MarshalByRef)

        /// <summary>
        /// Returns arrays of the collected tokens and messages; both arrays may be empty when
        /// nothing matches.
        /// </summary>
        public _PluginTokenProxy[] FindPlugins(string path, string filters, bool recursive, out string[] messages)
        {
            var messagesList = new List<string>();
            var retrieved = new List<_PluginTokenProxy>();
            FindPlugins(path, filters, recursive, retrieved, messagesList);

            messages = messagesList.ToArray();
            return retrieved.ToArray();
        }
        
        #endregion
    }
}
