/*
 * Runs the plugin lifecycle as process-wide static state. Startup loads the configuration register
 * once. FindPlugins scans a directory and turns what it finds into tokens. PluginToken.Activate
 * and Deactivate call back into the internal members here to create, configure and release
 * instances. Shutdown saves configuration and shuts every active plugin down. The start and
 * shutdown flags are guarded by m_SyncRoot, so Startup must come first and each may succeed only
 * once; later calls throw.
 */
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DalroVio.Plugins
{
    public static class PluginManager
    {
        // filters
        private const string LIBRARY_FILES_FILTER = "*.dll";
        #region Fields
        private static readonly ThreadSafeList<Plugin> m_ActivePlugins;
        private static readonly ThreadSafeList<PluginToken> m_AvailablePlugins;
        private static readonly PluginConfigurationRegister m_ConfigurationRegister;
        /// <summary>
        /// Seeded with "*.dll" and only ever grown by MergeFileFilters, so filters seen once stay
        /// for the rest of the process.
        /// </summary>
        private static readonly ThreadSafeList<string> m_FiltersCache;
        private static readonly ThreadSafeList<string> m_ResolvePaths;
        private static readonly object m_SyncRoot;
        /// <summary>
        /// Read and written only under m_SyncRoot.
        /// </summary>
        private static bool m_HasBeenShutdown;
        private static bool m_HasBeenStarted;
        #endregion
        #region Static Constructors
        static PluginManager()
        {
            m_ActivePlugins = [];
            m_AvailablePlugins = [];
            m_ConfigurationRegister = new PluginConfigurationRegister();
            m_FiltersCache = [];
            m_SyncRoot = new object();
            m_ResolvePaths = [];

            m_FiltersCache.Add(LIBRARY_FILES_FILTER);

            // The public properties expose read-only views made once here from the private lists.
            ActivePlugins = m_ActivePlugins.AsReadOnly();
            AvailablePlugins = m_AvailablePlugins.AsReadOnly();
            ResolvePaths = m_ResolvePaths.AsReadOnly();
        }
        #endregion
        #region Events
        public static event EventHandler<PluginFoundEventArgs>? PluginFound;

        public static event EventHandler<PluginActivatedEventArgs>? PluginActivated;

        public static event EventHandler<PluginDeactivatedEventArgs>? PluginDeactivated;

        public static event EventHandler<PluginActivatingEventArgs>? PluginActivating;
        #endregion
        #region Properties
        public static ThreadSafeReadOnlyList<Plugin> ActivePlugins { get; }

        public static ThreadSafeReadOnlyList<PluginToken> AvailablePlugins { get; }

        public static bool HasBeenShutdown
        {
            get
            {
                lock (m_SyncRoot)
                    return m_HasBeenShutdown;
            }
        }

        public static bool HasBeenStarted
        {
            get
            {
                lock (m_SyncRoot)
                    return m_HasBeenStarted;
            }
        }

        public static ThreadSafeReadOnlyList<string> ResolvePaths { get; }
        #endregion
        #region Methods
        /// <summary>
        /// Builds a _PluginInstancer from this assembly's file in the current AppDomain through its
        /// non-public constructor, passing the host and the token's serializable proxy. The 'as'
        /// cast gives null if another type comes back, and the caller turns that null into an
        /// exception.
        /// </summary>
        private static Plugin? CreatePluginInstance(IPluginHost host, PluginToken token)
        {
            _PluginInstancer? instancer = AppDomain.CurrentDomain.CreateInstanceFromAndUnwrap(
                                              typeof(PluginManager).Assembly.Location,
                                              typeof(_PluginInstancer).FullName ?? throw new Exception("Can't get fullname of plugin instancer"),
                                              false,
                                              BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic,
                                              null,
                                              [host, token._Proxy],
                                              CultureInfo.CurrentCulture,
                                              null) as _PluginInstancer;

            return instancer?.CreatePluginInstance();
        }

        /// <summary>
        /// A missing or unreadable configuration file is ignored, leaving the register as it was.
        /// Configuration is then pushed again into plugins that are already active, and their
        /// messages are dropped.
        /// </summary>
        private static void Load(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    m_ConfigurationRegister.Load(path);
                }
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception)
#pragma warning restore CA1031 // Do not catch general exception types
            {
            }

            foreach (Plugin? plugin in m_ActivePlugins)
            {
                _ = UpdateConfiguration(plugin);
            }
        }

        /// <summary>
        /// Splits on ';' and adds only filters not already cached. Because the cache is shared, the
        /// result also holds earlier filters: with the cache at "*.dll", input "*.exe;*.dll" leaves
        /// it holding "*.dll" and "*.exe".
        /// </summary>
        private static string MergeFileFilters(string filters)
        {
            foreach (string filter in filters.Split(';'))
            {
                if (!m_FiltersCache.Contains(filter))
                    m_FiltersCache.Add(filter);
            }

            return m_FiltersCache.ToSequenceString(string.Empty, string.Empty, ";");
        }

        /// <summary>
        /// One plugin failing to save is logged and does not stop the rest. The register is written
        /// after all of them, so it holds their latest settings; a failure there is swallowed.
        /// </summary>
        private static void Save(string path)
        {
            foreach (Plugin? activePlugin in m_ActivePlugins)
            {
                try
                {
                    activePlugin._SaveConfiguration();
                }
                catch (Exception exc)
                {
                    _ = exc.LogAsError($@"Could not save the configuration of the '{activePlugin.Token.Name}' plugin");
                }
            }

            try
            {
                m_ConfigurationRegister.Save(path);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception)
#pragma warning restore CA1031 // Do not catch general exception types
            {
            }
        }

        /// <summary>
        /// Fetches this plugin's settings from the register and hands them to the plugin, returning
        /// the register's messages to the caller.
        /// </summary>
        private static string[] UpdateConfiguration(Plugin plugin)
        {
            plugin._LoadConfiguration(m_ConfigurationRegister.GetConfiguration(plugin, out string[] messages));

            return messages;
        }

        /// <summary>
        /// The order is: create, initialize with the token, load configuration, raise
        /// PluginActivating, activate. The instance is added to the lists only after all of these
        /// succeed, so a failure anywhere leaves them unchanged. Every exception, including the
        /// null-instance case, is rethrown wrapped in PluginActivationException.
        /// </summary>
        internal static Plugin? _ActivatePlugin(IPluginHost host, PluginToken token, out string[] messages)
        {
            try
            {
                Plugin? plugin = CreatePluginInstance(host, token) ?? throw new InvalidOperationException("Null plugin was created by plugin instancer");
                plugin._Initialize(token);
                messages = UpdateConfiguration(plugin);
                PluginActivating?.Invoke(null, new PluginActivatingEventArgs(token));
                plugin._Activate();

                _ = m_ActivePlugins.Add(plugin);
                // The token is recorded in AvailablePlugins here, on activation, not when
                // FindPlugins finds it.
                _ = m_AvailablePlugins.Add(token);
                return plugin;
            }
            catch (Exception exc)
            {
                throw new PluginActivationException(token, "Could not create a plugin instance", exc);
            }
        }

        /// <summary>
        /// Called from PluginToken.Deactivate inside the token's lock, before the token clears its
        /// instance, so Instance is still set on that path. Configuration is saved and handed to
        /// the register before the plugin itself is deactivated.
        /// </summary>
        internal static void _DeactivatePlugin(PluginToken token)
        {
            Plugin? plugin = token.Instance;

            if (plugin == null)
            {
                LogManager.WriteWarning($@"Double plugin deactivation {token.AssemblyFullName}");
                return;
            }

            plugin._SaveConfiguration();
            m_ConfigurationRegister.VirtualizeConfiguration(plugin);
            plugin._Deactivate();
        }

        internal static void _OnPluginActivated(PluginToken token)
        {
            PluginActivated?.Invoke(null, new PluginActivatedEventArgs(token));
        }

        internal static void _OnPluginDeactivated(PluginToken token)
        {
            PluginDeactivated?.Invoke(null, new PluginDeactivatedEventArgs(token));
        }

        public static void AddResolvePath(string path)
        {
            // The write lock makes the check and the add one step, so concurrent callers cannot
            // insert the same path twice.
            using (var token = m_ResolvePaths.Lock.CreateWriteToken())
            {
                _ = token.Acquire();

                if (!m_ResolvePaths.Contains(path))
                    m_ResolvePaths.Add(path);
            }
        }

        public static PluginToken[] FindPlugins<T>(string path, out string[] messages) where T : Plugin
        {
            return FindPlugins<T>(path, null, false, out messages);
        }

        /// <summary>
        /// Null or empty filters mean "*.dll" only; otherwise the merged cache is used. A missing
        /// directory is created rather than reported.
        /// </summary>
        public static PluginToken[] FindPlugins<T>(string path, string? filters, bool recursive, out string[] messages)
            where T : Plugin
        {
            filters = string.IsNullOrEmpty(filters) ? LIBRARY_FILES_FILTER : MergeFileFilters(filters);

            if (!Directory.Exists(path))
                _ = Directory.CreateDirectory(path);

            var finder = new _PluginFinder(typeof(T));
            _PluginTokenProxy[] proxies = finder.FindPlugins(path, filters, recursive, out messages);

            SerializationBinderHelper.AddConversionsFromAllAssemblies();

            var tokens = new List<PluginToken>();

            // Tokens come back highest LoadPriority first: priorities 1, 5, 3 give the order 5, 3,
            // 1. PluginFound is raised once per token, with the token itself as sender.
            foreach (PluginToken? token in proxies.Select(proxy => new PluginToken(proxy)).OrderByDescending(x => x.LoadPriority))
            {
                tokens.Add(token);
                PluginFound?.Invoke(token, new PluginFoundEventArgs(token));
            }

            return tokens.ToArray();
        }

        public static bool RemoveResolvePath(string path)
        {
            return m_ResolvePaths.Remove(path);
        }

        /// <summary>
        /// A null or empty path skips saving. The flag is set only at the end, after every plugin
        /// has had its _Shutdown call.
        /// </summary>
        public static void Shutdown(string? path)
        {
            lock (m_SyncRoot)
            {
                if (!m_HasBeenStarted)
                    throw new InvalidOperationException("Cannot signal a shutdown before a startup");

                if (m_HasBeenShutdown)
                    throw new InvalidOperationException("The plugin manager has already been signaled of a shutdown");

                if (path is { Length: > 0 })
                    Save(path);

                foreach (Plugin? activePlugin in m_ActivePlugins)
                {
                    LogManager.WriteInformation("PluginManager: shutting the '{0}' plugin down", activePlugin.Token.Name);
                    // Flushing first writes the message out before that plugin's shutdown code
                    // runs; an error from a plugin is logged and the loop goes on.
                    LogManager.WriterManager.Flush();
                    try
                    {
                        activePlugin._Shutdown();
                    }
                    catch (Exception exc)
                    {
                        _ = exc.LogAsError($@"Error while shutting the '{activePlugin.Token.Name}' plugin down");
                    }
                }

                try
                {
                    m_ConfigurationRegister.Cleanup();
                }
                catch (Exception exc)
                {
                    _ = exc.LogAsError("Could not clean the plugin configuration register up");
                }

                m_HasBeenShutdown = true;
            }
        }

        /// <summary>
        /// A null or empty path starts the manager without loading any configuration.
        /// </summary>
        public static void Startup(string path)
        {
            lock (m_SyncRoot)
            {
                if (m_HasBeenShutdown)
                    throw new InvalidOperationException("Cannot signal a startup after a shutdown");

                if (m_HasBeenStarted)
                    throw new InvalidOperationException("The plugin manager has already been signaled of a startup");

                if (path is { Length: > 0 })
                    Load(path);

                m_HasBeenStarted = true;
            }
        }
        #endregion
    }
}
