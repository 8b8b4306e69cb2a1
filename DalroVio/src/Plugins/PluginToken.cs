/*
 * Represents one discovered plugin to callers, reading its metadata from a proxy and holding at
 * most one live instance. Activate and Deactivate check and change that instance under m_syncRoot,
 * delegating the real work to PluginManager. They raise the manager's activated or deactivated
 * event only after the lock is released.
 */
using System;
using System.ComponentModel;

namespace DalroVio.Plugins
{
    public sealed class PluginToken : MarshalByRefObject
    {
        #region Fields
        private readonly _PluginTokenProxy m_proxy;
        private readonly object m_syncRoot = new();

        private Plugin? m_instance;
        #endregion
        #region Constructors
        internal PluginToken(_PluginTokenProxy proxy)
        {
            m_instance = null;
            m_proxy = proxy;
            // Type.GetType returns null when the name cannot be resolved, so a token whose base
            // type cannot be loaded fails here, at construction.
            var type = Type.GetType(proxy.BaseTypeAssemblyQualifiedName);

            BaseType = type ?? throw new Exception(@"Can't get plugin base type " + proxy.BaseTypeAssemblyQualifiedName);
        }
        #endregion
        #region Properties
        public Guid Guid => m_proxy.Guid;

        public string Name => m_proxy.Name;

        public string Description => m_proxy.Description;

        public string Author => m_proxy.Author;

        public Version? Version => m_proxy.Version;

        public bool IsActive => m_instance != null;

        public string AssemblyFile => m_proxy.AssemblyFile;

        public string AssemblyFullName => m_proxy.AssemblyFullName;

        public string TypeFullName => m_proxy.TypeFullName;

        public Type BaseType { get; }

        public Plugin? Instance => m_instance;

        internal _PluginTokenProxy _Proxy => m_proxy;

        public string Signature => m_proxy.Signature;

        public int LoadPriority => m_proxy.LoadPriority;
        #endregion
        #region Methods
        public Plugin Activate(IPluginHost host, out string[] warnings)
        {
            lock (m_syncRoot)
            {
                if (m_instance != null)
                    throw new InvalidOperationException($@"The plugin '{m_proxy.Name}' is already activated");

                // If activation throws, m_instance stays null and the token remains inactive.
                m_instance = PluginManager._ActivatePlugin(host, this, out warnings);
            }

            PluginManager._OnPluginActivated(this);

            return m_instance;
        }

        public void Deactivate()
        {
            lock (m_syncRoot)
            {
                if (m_instance == null)
                    throw new InvalidOperationException($@"The plugin '{m_proxy.Name}' is not activated");

                PluginManager._DeactivatePlugin(this);
                // Cleared only after the manager's deactivation returns, so an exception there
                // leaves the token active.
                m_instance = null;
            }

            PluginManager._OnPluginDeactivated(this);
        }

        /// <summary>
        /// Returning null asks .NET Framework remoting for a lease that never expires.
        /// </summary>
        [Obsolete("This Remoting API is not supported and throws PlatformNotSupportedException.", DiagnosticId = "SYSLIB0010", UrlFormat = "https://aka.ms/dotnet-warnings/{0}")]
        public override object InitializeLifetimeService()
        {
            return null!;
        }

        public override string ToString()
        {
            return m_proxy.ToString();
        }
        #endregion
    }
}
