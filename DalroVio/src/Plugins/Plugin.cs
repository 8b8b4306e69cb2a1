/*
 * Serves as the base class for plugins: it reads plugin metadata from attribute data by reflection
 * and runs a lifecycle in which each internal step calls a protected virtual hook. Token,
 * Configuration and Host are the shared state. A non-null Token is what makes the plugin active.
 * _Initialize must run before anything that reads Token.Version. _Deactivate clears Token and Host
 * around its hook.
 */
using System;
using System.Reflection;

namespace DalroVio.Plugins
{
    /// <summary>
    /// Define a base plugin class
    /// </summary>
    public abstract class Plugin : MarshalByRefObject, IDisposable
    {
        #region STATIC METHODS

        /// <summary>
        /// Returns true on the first matching attribute. If none matches, or every matching one
        /// fails to parse, it returns false with empty strings, a null type, a null version and
        /// priority 1.
        /// </summary>
        public static bool TryGetPluginInformation(Type pluginType, out Guid guid, out String name, out Type baseType, out Version version, out String description, out String author, out String signature, out int loadPriority)
        {

            // CustomAttributeData reads the attribute's arguments without constructing the
            // attribute, so only raw constructor and named argument values are available here.
            foreach (CustomAttributeData data in CustomAttributeData.GetCustomAttributes(pluginType))
                try
                {
                    // Matching by full name rather than Type identity also accepts an attribute
                    // type that was loaded separately. Only the three-argument constructor form is
                    // recognised.
                    if (data.ConstructorArguments.Count == 3 && data.AttributeType.FullName == typeof(PluginInformationAttribute).FullName)
                    {
                        // A malformed GUID string or a failed cast throws, and the catch below
                        // then skips this attribute and moves on to the next one.
                        guid = new Guid((String)data.ConstructorArguments[0].Value);
                        name = (String)data.ConstructorArguments[1].Value;
                        baseType = (Type)data.ConstructorArguments[2].Value;

                        // These are the defaults when a named argument is absent; an empty Version
                        // is 0.0, which differs from the null version returned on failure.
                        version = new Version();
                        description = String.Empty;
                        author = String.Empty;
                        signature = String.Empty;
                        loadPriority = 1;

                        if (data.NamedArguments != null)
                            foreach (CustomAttributeNamedArgument arg in data.NamedArguments)
                                if (arg.MemberInfo.Name.Equals("Version")) version = new Version((String)arg.TypedValue.Value);
                                else if (arg.MemberInfo.Name.Equals("Description")) description = (String)arg.TypedValue.Value;
                                else if (arg.MemberInfo.Name.Equals("Author")) author = (String)arg.TypedValue.Value;
                                else if (arg.MemberInfo.Name.Equals("Signature")) signature = (String)arg.TypedValue.Value;
                                else if (arg.MemberInfo.Name.Equals("LoadPriority")) loadPriority = (int)(arg.TypedValue.Value ?? 1);

                        return true;
                    }
                }
                catch (Exception) { }

            guid = Guid.Empty;
            name = String.Empty;
            baseType = null;
            version = null;
            description = String.Empty;
            author = String.Empty;
            signature = String.Empty;
            loadPriority = 1;

            return false;
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the plugin configuration object
        /// </summary>
        public PluginConfiguration Configuration { get; private set; }

        /// <summary>
        /// Gets the host object
        /// </summary>
        protected IPluginHost Host { get; private set; }

        /// <summary>
        /// Gets the plugin token
        /// </summary>
        public PluginToken Token { get; private set; }

        /// <summary>
        /// Gets a flag indicating if the plugin is activated or not
        /// </summary>
        public Boolean IsActive { get { return Token != null; } }

        /// <summary>
        /// Gets or sets the activation process state
        /// </summary>
        protected Boolean ActivationProcessed { get; set; }

        #endregion

        #region CONSTRUCTOR

        protected Plugin(IPluginHost host)
        { this.Host = host; }

        #endregion

        #region METHODS
        /// <summary>
        /// This is the standard dispose pattern; suppressing finalization means the finalizer below
        /// will not call Dispose(false) again once Dispose(true) has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Initialization

        internal void _Initialize(PluginToken token)
        {
            // Token has to be assigned before the default configuration is built, because
            // CreateDefaultConfiguration reads Token.Version.
            Token = token;
            Configuration = CreateDefaultConfiguration();
            OnInitialize();
        }

        private PluginConfiguration CreateDefaultConfiguration()
        {
            // The default configuration carries the token's version, which GetConfiguration in the
            // register later compares with a saved version to decide whether to merge.
            PluginConfiguration configuration = new PluginConfiguration(Token.Version);
            OnCreateDefaultConfiguration(configuration);
            return configuration;
        }

        protected virtual void OnCreateDefaultConfiguration(PluginConfiguration configuration) { }
        protected virtual void OnInitialize() { }

        #endregion

        #region Activation

        internal void _Activate()
        {
            // The flag is set only after the hook returns, so if OnActivate throws,
            // ActivationProcessed stays false.
            OnActivate();
            ActivationProcessed = true;
        }
        protected virtual void OnActivate() { }


        internal void _Deactivate()
        {
            // Token is cleared before the hook, so IsActive already reads false inside
            // OnDeactivate, while Host is only cleared afterwards and stays usable there.
            Token = null;
            OnDeactivate();
            Host = null;
            ActivationProcessed = false;
        }
        protected virtual void OnDeactivate() { }

        #endregion

        #region [ShutDown]

        internal void _Shutdown()
        {
            OnShutdown();
        }
        protected virtual void OnShutdown() { }
        #endregion

        [Obsolete("This Remoting API is not supported and throws PlatformNotSupportedException.", DiagnosticId = "SYSLIB0010", UrlFormat = "https://aka.ms/dotnet-warnings/{0}")]
        public override object InitializeLifetimeService()
        {
            // Under .NET Framework remoting, a null lease gives this object an unlimited lifetime,
            // so a proxy to it does not expire.
            return null;
        }
        #region [ConfigurationSaving]
        internal void _SaveConfiguration()
        {
            OnConfigurationSaving();
        }
        protected virtual void OnConfigurationSaving() { }

        #endregion
        #region [ConfigurationLoad]

        internal void _LoadConfiguration(PluginConfiguration configuration)
        {
            // A null argument is rejected so that Configuration never goes from a value back to
            // null.
            if (configuration == null)
                throw new ArgumentNullException("configuration", "A configuration should be always provided");

            // This replaces the default built in _Initialize before the hook runs, so
            // OnConfigurationLoaded sees the loaded object.
            this.Configuration = configuration;
            OnConfigurationLoaded();
        }


        protected virtual void OnConfigurationLoaded() { }

        #endregion

        #region Destruction

        protected virtual void Dispose(Boolean disposing) { }

        ~Plugin()
        { Dispose(false); }  // Pay attention. This might slow down the object destruction if a plugin does not override it
        #endregion

        #endregion
    }

    
}
