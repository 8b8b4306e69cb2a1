/*
 * Acts as the application host. The constructor reads version data, builds the application
 * folders, finds the companion application's install folder through the registry and hooks plugin
 * discovery. OnStartup then logs machine details, creates the AudioSystem with its UDP and serial
 * link managers, picks a UI culture, and raises Startup, the Running state change and
 * StartupCompleted, in that order. Events from the AudioSystem, its link managers and its entities
 * go to handlers that mostly write to the log. The desynchronization handler is the exception: it
 * can ask the user whether to realign. PauseCommunication, StartCommunication, SetSelectedNIC and
 * SetSelectedCOM rebuild the set of link managers from the saved settings.
 */
using Caliburn.Micro;
using Microsoft.Win32;
using DalroVio;
using DalroVio.ArmoniaProMan.Common.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Interfaces;
using IApplicationInfo = DalroVio.Interfaces.IApplicationInfo;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Extensions;
using DalroVio.Plugins;
using DalroVio.PrivateSecurity.OemLicense;
using DalroVio.UI;
using DalroVio.Versioning;
using DalroVio.Windows.Globalization;
using ArmoniaProManager.Framework;
using ArmoniaProManager.Localization;
using ArmoniaProManager.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using FileVersionInfo=System.Diagnostics.FileVersionInfo;
using File=System.IO.File;
using StartupEventArgs=DalroVio.MVVM.StartupEventArgs;
using ShowMessageBox=DalroVio.MVVM.Windows.ShowMessageBox;
using Bootstrapper=ArmoniaProManager.Framework.Bootstrapper;

namespace ArmoniaProManager.Model
{   
    /// <summary>
    /// Implements many host interfaces on one object. A plugin activated with this instance can
    /// reach the protocol manager, the entity model manager, the log manager and the folders
    /// through whichever interface it was written against.
    /// </summary>
    public sealed class Host : IAudioSystem, IHostApplication, IOemLicenceHost, IAudioPluginHost, INotifyPropertyChanged, IProtocolHandlerPluginHost, IEntityModelPluginHost, IPluginHost, IArmoniaRelatedApplication, IProvidePresetsDirectory
    {
        private const string ARMONIA_REGISTRY_PATH = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";

        /// <summary>
        /// Key under HKEY_CLASSES_ROOT whose default value holds the shell open command;
        /// getArmoniaInstallationPath takes the install folder from that command.
        /// </summary>
        private const string ARMONIA_WORKSPACE_REGISTRY_PATH = "ArmoniaWorkspace\\Shell\\Open\\Command";

        private const string ARMONIA_REGISTRY_NAME = "Armonía_is1";

        /// <summary>
        /// File name joined to ArmoniaPath; getArmoniaVersion reads the assembly version from this
        /// file.
        /// </summary>
        private const string ARMONIA_EXE_FILE = "Armonia.exe";

        /// <summary>
        /// The minimum supported Armonía version
        /// </summary>
        private const string ARMONIA_MIN_VERSION = "2.4.0";

        private const string ARMONIA_REGISTRY_KEY = "InstallLocation";
        
        /// <summary>
        /// The four tags are lowercase because OnPluginFound compares them with the lowercased
        /// message, which makes the match case-insensitive. A message that matches none of the tags
        /// is logged as Information.
        /// </summary>
        private const string LOWERCASE_WARNING_TAG = "warning:";

        private const string LOWERCASE_ERROR_TAG = "error:";

        private const string LOWERCASE_TRACE_TAG = "trace:";

        private const string LOWERCASE_INFO_TAG = "info:";

        /// <summary>
        /// Local UDP port that GetIPEndPoint uses when the UDPPort setting is empty or not an
        /// integer.
        /// </summary>
        private const int DEFAULT_PORT = 8001;

        /// <summary>
        /// Passed as the second argument to every UdpLinkManager created in InitializeLinkManagers.
        /// </summary>
        private const int REMOTE_PORT = 8002;

        /// <summary>
        /// Injected log service that every handler in this class writes to. LogDirectory instead
        /// resolves an ILogService from IoC on each read.
        /// </summary>
        private readonly ILogService m_LogService;

        /// <summary>
        /// Backing field for Vendor; stays null until a non-null value is assigned.
        /// </summary>
        private DalroVio.PrivateSecurity.OemLicense.OemLicense m_Vendor;
                
        /// <summary>
        /// The RSA public key
        /// </summary>
        private static readonly RSAParameters m_PublicKey = "FB750CE09B2338318531EA57C42E8279EADE6C09257CF1045B2D1D2A0628E60AB3CC7444604683C521C373ED8DEDE569A81385D0ED778A09604E88F42588B80588B24B6491401B2FE91155D0A0E2B4C20EBE0B256E897FC8FE324056A296D9A1FA402015190C8FF46F58ACF87F2EABCFA289F68A5ECB97D11C318BF2B1793435-010001".Parse();
        
        /// <summary>
        /// Bind address used when GetIPEndPoint gets no address and the IPAddress setting is empty
        /// or cannot be parsed.
        /// </summary>
        private static readonly IPAddress m_DefaultAddress = IPAddress.Any;
        
        /// <summary>
        /// Raised by OnStartup once AudioSystem exists and the culture is set, but before State
        /// becomes Running.
        /// </summary>
        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler<ShutdownEventArgs> Exit;

        /// <summary>
        /// Raised by SetState only when the new state differs from the current one.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<HostApplicationState>> StateChanged;

        /// <summary>
        /// Raised last in OnStartup, after Started has become true.
        /// </summary>
        public event EventHandler<EventArgs> StartupCompleted;

        /// <summary>
        /// The application's names, version and folders, as the shell's parts read them
        /// </summary>
        public IApplicationInfo Info { get; private set; }

        /// <summary>
        /// True once every Startup handler has run and the host is running
        /// </summary>
        public bool Started { get; private set; }

        /// <summary>
        /// The vendor of the software
        /// </summary>
        public DalroVio.PrivateSecurity.OemLicense.OemLicense Vendor
        {
            get
            {
                return m_Vendor;
            }
            set
            {
                // Null, and a value that is not != the current one, are both ignored. Once set,
                // Vendor never goes back to null, and assigning the same value raises no
                // PropertyChanged.
                if (m_Vendor != value && value != null)
                {
                    m_Vendor = value;

                    NotifyPropertyChanged("Vendor");
                }
            }
        }

        /// <summary>
        /// The minimum supported version of Armonía
        /// </summary>
        public Version ArmoniaMinSupportedVersion
        {
            get
            {
                // A new Version is parsed from the constant on every read, so each caller gets its
                // own instance.
                return new Version(ARMONIA_MIN_VERSION);
            }
        }

        /// <summary>
        /// The audio system that relates to this host
        /// </summary>
        public AudioSystem AudioSystem
        {
            get;
            private set;
        }

        /// <summary>
        /// The <see cref="DalroVio.Diagnostics.Logging.ILogWriterManager"/> from the current <see cref="DalroVio.Plugins.IPluginHost"/>.
        /// </summary>
        DalroVio.Diagnostics.Logging.ILogWriterManager DalroVio.Plugins.IPluginHost.LogManager
        {
            // Taken from the static LogService instance, not from the injected m_LogService.
            get { return ArmoniaProManager.Framework.LogService.Instance._Manager; }
        }

        /// <summary>
        /// Folder of the host assembly, set by InitializePaths. The release marker file and the
        /// default plugins folder are looked up relative to it.
        /// </summary>
        public string BasePath
        {
            get;
            private set;
        }

        /// <summary>
        /// The roaming application data folder joined with CompanyName and Name, so it can only be
        /// built once those two are known.
        /// </summary>
        public string AppDataDirectory
        {
            get;
            private set;
        }
        public string AppOEMDirectory
        {
            get;
            private set;
        }
        

        /// <summary>
        /// The user's temp folder as returned by Path.GetTempPath.
        /// </summary>
        public string TempDirectory
        {
            get;
            private set;
        }

        public string PluginsDirectory
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public string CompanyName
        {
            get;
            private set;
        }

        public Version Version
        {
            get;
            private set;
        }

        public string VersionSuffix
        {
            get
            {
                // Always empty, so the session-start log line in OnStartup ends with only a
                // trailing space.
                return "";
            }
        }

        /// <summary>
        /// Set by EnsureCopyrightDates from the assembly's LegalCopyright resource, with a fixed
        /// default start.
        /// </summary>
        public DateTime CopyrightStartDate
        {
            get;
            private set;
        }

        public DateTime CopyrightEndDate
        {
            get;
            private set;
        }

        public string LogDirectory
        {
            get
            {
                // Resolved through IoC on every read rather than through the injected service.
                return IoC.Get<ILogService>().LogDirectory;
            }
        }

        /// <summary>
        /// Subfolder of AppDataDirectory, set by InitializePaths.
        /// </summary>
        public string AutoSavesDirectory
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true if this is the first time the application is launch after a fresh installation
        /// </summary>
        public bool IsFirstRun
        {
            // Copied once from the saved settings in the constructor; later changes to the setting
            // do not reach this property.
            get;
            private set;
        }

        /// <summary>
        /// The protocol manager to which we should publish supported protocols
        /// </summary>
        ProtocolManager IProtocolHandlerPluginHost.ProtocolManager
        {
            get
            {
                // AudioSystem stays null until OnStartup runs InitializeAudioSystem. A read before
                // then throws NullReferenceException.
                return AudioSystem.CommunicationManager.ProtocolManager;
            }
        }
       
        /// <summary>
        /// The entity model manager to which we should publish supported models
        /// </summary>
        EntityModelManager IEntityModelPluginHost.ModelManager
        {
            get
            {
                // Like ProtocolManager, this needs AudioSystem, which OnStartup creates.
                return AudioSystem.ModelManager;
            }
        }

        /// <summary>
        /// The current state of this <see cref="IHostApplication"/> (initialized, running, exiting, etc..)
        /// </summary>
        public HostApplicationState State { get; private set; }

        /// <summary>
        /// Install folder ending in a backslash, or an empty string when the registry command was
        /// not found.
        /// </summary>
        public string ArmoniaPath { get; private set;}

        public bool IsArmoniaInstalled { get; private set; }

        /// <summary>
        /// Stays null when IsArmoniaInstalled is false, because the executable is only read after a
        /// path has been found.
        /// </summary>
        public Version ArmoniaVersion { get; private set; }

        /// <summary>
        /// Builds the bytes for a plugin token: the lowercased GUID, Name and TypeFullName joined
        /// by '|' and encoded as ASCII. Encoding.ASCII turns any non-ASCII character in the name
        /// into '?'.
        /// </summary>
        private static byte[] GetSignedData(PluginToken token)
        {
            string signedData = token.Guid.ToString().ToLower() + "|" + token.Name + "|" + token.TypeFullName;
            return Encoding.ASCII.GetBytes(signedData);
        }

        private static CultureInfo GetCultureInfo(string cultureName)
        {
            // A null or empty name, or a name not known on this machine, means the current thread
            // culture is used.
            CultureInfo culture;
            try
            {
                // CultureInfo.GetCultureInfo throws CultureNotFoundException, which derives from
                // ArgumentException, for unknown names. The catch below turns that into the thread
                // culture.
                culture = string.IsNullOrEmpty(cultureName) ? Thread.CurrentThread.CurrentCulture : CultureInfo.GetCultureInfo(cultureName);
            }
            catch (ArgumentException)
            {
                culture = Thread.CurrentThread.CurrentCulture;
            }
            return culture;
        }

        /// <summary>
        /// Does the setup that needs neither the UI nor the network. The order matters:
        /// InitializePaths uses Name and CompanyName, the release check needs BasePath, and
        /// PresetsDirectory needs ArmoniaPath. AudioSystem is created later, in OnStartup.
        /// </summary>
        public Host(ILogService logService)
        {   
            m_LogService = logService;            

            // Set directly rather than through SetState, because no StateChanged handler can be
            // attached before the constructor returns.
            State = HostApplicationState.Initializing;

            IsFirstRun = Settings.Default.IsFirstRun;

            Info = new ProManagerApplicationInfo();

            // Get version
            Version = GetType().Assembly.GetName().Version;
            // VersionHandler is static, so this version is shared with every reader of it.
            VersionHandler.Version = Version;

            // Retrieve assembly data
            Name = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).ProductName;
            CompanyName = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).CompanyName;

            // Must run after Name and CompanyName are read, because AppDataDirectory is built from
            // them; a null value would make Path.Combine throw ArgumentNullException.
            InitializePaths();
            string path;
            // Returns false, with an empty path, when the shell command key or its default value
            // is absent.
            IsArmoniaInstalled = getArmoniaInstallationPath(out path);
            ArmoniaPath = path;
            // If the marker file exists next to the assembly, the version type is Release;
            // otherwise it is Standard.
            VersionHandler.Type = File.Exists(Path.Combine(BasePath, "_promanager_rc.bin")) ? VersionType.Release :  VersionType.Standard;
            // With no install found, ArmoniaPath is empty and Path.Combine gives the relative path
            // Plugins\Presets.
            PresetsDirectory = Path.Combine(ArmoniaPath, "Plugins", "Presets");
            if (IsArmoniaInstalled)
            {   
                // Read only when a path was found. AssemblyName.GetAssemblyName throws for a
                // missing file, and that exception would escape the constructor.
                ArmoniaVersion = getArmoniaVersion();
            }
            
            EnsureCopyrightDates();
            // Hooks plugin discovery last, once PluginsDirectory is known.
            InitializePluginSystem();
        }

        /// <summary>
        /// Retrieve the current Armonia version from the installation path
        /// </summary>
        private Version getArmoniaVersion()
        {
            // Reads the version from the executable's assembly metadata. GetAssemblyName throws
            // FileNotFoundException for a missing file and BadImageFormatException for a file that
            // is not a .NET assembly.
            return AssemblyName.GetAssemblyName(Path.Combine(ArmoniaPath, ARMONIA_EXE_FILE)).Version;
        }

        /// <summary>
        /// Get the path where Armonía is installed, looking for a specific registry entry
        /// for the workspace shell command
        /// </summary>
        private bool getArmoniaInstallationPath(out string path)
        {
            path = "";
            RegistryKey registryView;            
            // The view follows the bitness of the operating system, not of the process, so a
            // 32-bit process on 64-bit Windows still reads the 64-bit view.
            if (Environment.Is64BitOperatingSystem)
            {
                registryView = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry64);
            }
            else
            {
                registryView = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
            }
            

            // A null key means the command was never registered, which is reported as not
            // installed.
            using (RegistryKey key = registryView.OpenSubKey(ARMONIA_WORKSPACE_REGISTRY_PATH))
            {
                if (key == null)
                {
                    return false;
                }
                // GetValue("") reads the key's default value. A null or empty value also counts as
                // not installed.
                string commandLinePath = (string)key.GetValue("");
                if (!string.IsNullOrEmpty(commandLinePath))
                {
                    // Remove unwanted data
                    commandLinePath = commandLinePath.Replace("\"", "");
                    commandLinePath = commandLinePath.Replace(" %1","");
                    // Separate full executable path from its directory containing folder
                    commandLinePath = Path.GetDirectoryName(commandLinePath) + "\\";
                    // Example: "D:\Apps\Armonia.exe" %1 loses its quotes and the " %1" suffix,
                    // leaving D:\Apps\Armonia.exe. Its folder plus a backslash, D:\Apps\, becomes
                    // the path.
                    path = commandLinePath;
                    return true;
                }
                return false;
            }
        }
        
        public void CheckForUpdate(bool force)
        {
            // Every call throws NotSupportedException, whatever force is.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shut down the current application
        /// </summary>
        public void Shutdown(int exitCode, bool isForceful)
        {
            // Delegates to the static Bootstrapper, passing exitCode and isForceful through
            // unchanged.
            Bootstrapper.Shutdown(exitCode, isForceful);
        }
        

        private void InitializePluginSystem()
        {
            // Adds PluginsDirectory to the plugin manager's resolve paths, then subscribes
            // OnPluginFound. Both members are static, so the subscription is tied to the type, not
            // to one manager object.
            DalroVio.Plugins.PluginManager.AddResolvePath(PluginsDirectory);
            DalroVio.Plugins.PluginManager.PluginFound += OnPluginFound;
        }

        /// <summary>
        /// A token passes when its BaseType is, or derives from, any one of the five listed plugin
        /// base classes. OnPluginFound rejects every other token with a warning.
        /// </summary>
        private static bool IsPluginTypeSupported(PluginToken token)
        {
            return
                (typeof(ProtocolHandlerPlugin).IsAssignableFrom(token.BaseType) ||  // Assemblies inheriting from ProtocolHandlerPlugin
                typeof(EntityModelPlugin).IsAssignableFrom(token.BaseType) || // Assemblies inheriting from EntityModelPlugin
                typeof(FeaturePlugin).IsAssignableFrom(token.BaseType) || // Assemblies inheriting from FeaturePlugin
                typeof(DalroVio.Windows.Skinning.SkinPlugin).IsAssignableFrom(token.BaseType) || // Assemblies inheriting from SkinPlugin
                typeof(DalroVio.Windows.Plugins.WPFPlugin).IsAssignableFrom(token.BaseType)); // Assemblies inheriting from WPFPlugin
        }

        /// <summary>
        /// Process available plugins
        /// </summary>
        private void OnPluginFound(object sender, PluginFoundEventArgs args)
        {
            PluginToken token = args.Token;

            // This line is written for every token found, including tokens rejected just below.
            m_LogService.WriteInformation("Loaded plugin '{0}' ({1})", token.Name, token.Version);

            // Allow only specific base plugin types
            if (IsPluginTypeSupported(token))
            {
                // A catch-all wraps both activation and message logging. A plugin that throws, or
                // a failure while logging its messages, is logged as an error with the exception
                // and does not propagate back to the plugin manager.
                try
                {
                    string[] messages;

                    // Activate the plugin
                    token.Activate(this, out messages);

                    // Output the messages to the log
                    if (messages != null)
                    {
                        // Example: "WARNING:  low memory" lowercases to start with warning:, so
                        // the tag's eight characters are cut and the rest trimmed, giving a
                        // Warning "low memory". " hello " has no tag and becomes an Information
                        // "hello".
                        foreach (string message in messages)
                        {
                            string trimmed;
                            LogMessageType messageType;
                            if (message.ToLower().StartsWith(LOWERCASE_WARNING_TAG))
                            {   
                                trimmed = message.Substring(LOWERCASE_WARNING_TAG.Length).Trim();
                                messageType = LogMessageType.Warning;
                            }
                            else if (message.ToLower().StartsWith(LOWERCASE_ERROR_TAG))
                            {
                                trimmed = message.Substring(LOWERCASE_ERROR_TAG.Length).Trim();
                                messageType = LogMessageType.Error;
                            }
                            else if (message.ToLower().StartsWith(LOWERCASE_TRACE_TAG))
                            {
                                trimmed = message.Substring(LOWERCASE_TRACE_TAG.Length).Trim();
                                messageType = LogMessageType.Trace;
                            }
                            else if (message.ToLower().StartsWith(LOWERCASE_INFO_TAG))
                            {
                                trimmed = message.Substring(LOWERCASE_INFO_TAG.Length).Trim();
                                messageType = LogMessageType.Information;
                            }
                            else
                            {
                                trimmed = message.Trim();
                                messageType = LogMessageType.Information;
                            }

                            m_LogService.Write(messageType, trimmed);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_LogService.Write(LogMessageType.Error, "Plugin '{0}' ({1}) could not be activated{2}{3}", token.Name, token.Version, Environment.NewLine, ex);
                }
            }
            else
            {
                m_LogService.Write(LogMessageType.Warning, "Plugin '{0}' ({1}) is not supported by the application and will not be activated", token.Name, token.Version);
            }
        }

        private void EnsureCopyrightDates()
        {
            CopyrightStartDate = new DateTime(2008, 1, 1);
            CopyrightEndDate = DateTime.Now;

            string legalCopyright = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).LegalCopyright;
            if (legalCopyright != null)
            {
                string[] segments = legalCopyright.Split(new char[] { ' ' });
                if (segments.Length > 0)
                {
                    string[] dates = segments.Last().Split(new char[] { '-' });

                    int startYear;
                    if (int.TryParse(dates.FirstOrDefault(), out startYear))
                    {
                        // new DateTime throws ArgumentOutOfRangeException for a year outside 1 to
                        // 9999, and nothing here catches it.
                        CopyrightStartDate = new DateTime(startYear, 1, 1);
                    }

                    int endYear;
                    if (int.TryParse(dates.LastOrDefault(), out endYear))
                    {
                        CopyrightEndDate = new DateTime(endYear, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Initialize application paths
        /// </summary>
        private void InitializePaths()
        {
            // Directory of the host assembly's file.
            BasePath = Path.GetDirectoryName(GetType().Assembly.Location);
			
			// With ApplicationData at R, CompanyName C and Name N, the folder is R\C\N.
			AppDataDirectory = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), CompanyName), Name);
			DalroVio.IO.Directory.Ensure(AppDataDirectory);

            // If BasePath is null, the current directory is used instead. A rooted
            // PluginsDirectory setting replaces the base entirely, as Path.Combine does whenever
            // its second argument is rooted.
            PluginsDirectory = Path.Combine(BasePath ?? Directory.GetCurrentDirectory(), DalroVio.IO.Path.EnsureFileName(ArmoniaProManager.Properties.Settings.Default.PluginsDirectory, "Plugins"));
			DalroVio.IO.Directory.Ensure (PluginsDirectory);
            
            TempDirectory = Path.GetTempPath();
			DalroVio.IO.Directory.Ensure(TempDirectory);
            
            // Built under AppDataDirectory, so that folder must be set first.
            AutoSavesDirectory = Path.Combine(AppDataDirectory, DalroVio.IO.Path.EnsureFileName(ArmoniaProManager.Properties.Settings.Default.AutoSaveDirectory, "AutoSaves"));
			DalroVio.IO.Directory.Ensure(AutoSavesDirectory);
        }

        /// <summary>
        /// Let the <see cref="Bootstrapper"/> load in the application host
        /// </summary>
        public void OnStartup(params string[] args)
        {
            m_LogService.Write(LogMessageType.Information, "Session started ({0} {1} rev.{2} {3})", Name, Version.ToString(3), Version.Revision, VersionSuffix);

            LogMachineInformation();

            // Created here rather than in the constructor, so the machine block is logged first
            // and Startup handlers can already use AudioSystem.
            InitializeAudioSystem();
            
            var cultureHost = IoC.Get<ICultureHost>();
            // The Culture setting goes through GetCultureInfo, which falls back to the thread
            // culture. EnsureCulture then keeps the result only if a translation exists, and
            // otherwise uses the culture host's default.
            cultureHost.Culture = EnsureCulture(cultureHost, GetCultureInfo(ArmoniaProManager.Properties.Settings.Default.Culture));

            // Startup handlers run while State is still Initializing and Started is still false.
            if (Startup != null)
            {
                Startup(this, new StartupEventArgs(args));
            }

            SetState(HostApplicationState.Running);
            // Set after StateChanged handlers have run, so those handlers still see Started as
            // false.
            Started = true;

            if (StartupCompleted != null)
            {
                StartupCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise it stores the new state first and
        /// then raises StateChanged with the old and new values.
        /// </summary>
        private void SetState(HostApplicationState value)
        {
            if (State != value)
            {
                var oldValue = State;

                State = value;

                if (StateChanged != null)
                {
                    StateChanged(this, new ValueChangedEventArgs<HostApplicationState>(oldValue, value));
                }
            }
        }

        /// <summary>
        /// Accepts the culture only if the list of localization cultures found under the App
        /// assembly contains it. CultureInfo equality compares whole cultures, so if that list
        /// holds only en, then en-GB is rejected and the default is returned.
        /// </summary>
        private CultureInfo EnsureCulture(ICultureHost cultureHost, CultureInfo culture)
        {
            if (typeof(App).Assembly.GetAvailableLocalizationCultures(SearchOption.AllDirectories).Contains(culture))
            {
                return culture;
            }

            m_LogService.Write(LogMessageType.Information, "No translation available for {0}, falling back to {1}", culture.Name, cultureHost.DefaultCulture);
            return cultureHost.DefaultCulture;
        }

        /// <summary>
        /// Writes a block of Information lines framed by dashed rules. Network and serial
        /// enumeration each have their own catch, so a failure in either logs a warning and the
        /// closing rule is still written.
        /// </summary>
        private void LogMachineInformation()
        {
            m_LogService.Write(LogMessageType.Information, "---------- Machine information ----------");
            m_LogService.Write(LogMessageType.Information, "Name    : {0}", Environment.MachineName);
            m_LogService.Write(LogMessageType.Information, "OS      : {0}", Environment.OSVersion);
            m_LogService.Write(LogMessageType.Information, "Culture : {0}/{1}", Thread.CurrentThread.CurrentCulture.Name, Thread.CurrentThread.CurrentUICulture.Name);
            m_LogService.Write(LogMessageType.Information, "Cultures: {0}", typeof(App).Assembly.GetAvailableLocalizationCultures(SearchOption.AllDirectories).ToSequenceString(string.Empty, string.Empty, ", ", info => info.Name));
            m_LogService.Write(LogMessageType.Information, "CPUs    : {0} {1}", Environment.ProcessorCount, DalroVio.Diagnostics.Windows.Environment.GetProcessorsInfo().ToSequenceString("[", "]", ", "));
            m_LogService.Write(LogMessageType.Information, ".NET    : {0}", DalroVio.Diagnostics.Windows.Environment.GetInstalledFrameworkVersions().ToSequenceString(", "));
            m_LogService.Write(LogMessageType.Information, "Memory  : {0}", DalroVio.Diagnostics.Windows.Environment.GetMemoryInfo());

            try
            {
                // Only adapters that are up and are Ethernet or Wi-Fi are listed; loopback, tunnel
                // and down adapters are skipped.
                foreach (var currentAdapter in NetworkInterface.GetAllNetworkInterfaces().Where(current => current.OperationalStatus == OperationalStatus.Up &&
                    (current.NetworkInterfaceType == NetworkInterfaceType.Ethernet || current.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)))
                {
                    m_LogService.Write(LogMessageType.Information, "Network : {0}", currentAdapter.ToInfoString());
                }
            }
            catch (Exception ex)
            {
                m_LogService.Write(LogMessageType.Warning, "Could not enumerate network interfaces{0}{1}", Environment.NewLine, ex);
            }

            try
            {
                foreach (var port in SerialPort.GetPortNames())
                {
                    m_LogService.Write(LogMessageType.Information, "COM port: {0}", port);
                }
            }
            catch (Exception ex)
            {
                m_LogService.Write(LogMessageType.Warning, "Could not enumerate serial ports{0}{1}", Environment.NewLine, ex);
            }

            m_LogService.Write(LogMessageType.Information, "------------------------------------------");
        }

        /// <summary>
        /// Reads the tuning settings, applies lower bounds, logs them, and creates the AudioSystem.
        /// Events are attached before any link manager is added.
        /// </summary>
        private void InitializeAudioSystem()
        {   
            // 
            // Retrieve Audio system configuration
            //
            TimeSpan minInvokeDelay = Settings.Default.MinInvokeDelay.ClampMin(TimeSpan.Zero);
            TimeSpan minProbeDelay = Settings.Default.MinProbeDelay.ClampMin(TimeSpan.Zero);
            // ClampMin raises values below the floor: a saved PrioritiesCount of 1 becomes 3, an
            // UnhandledThreshold of 100 becomes 500, and a negative delay becomes TimeSpan.Zero.
            int prioritiesCount = Settings.Default.PrioritiesCount.ClampMin(3);
            int unhandledThreshold = Settings.Default.UnhandledThreshold.ClampMin(500);
            m_LogService.Write(LogMessageType.Information, "Creating audio system ({0}, {1}, {2}, {3})", minInvokeDelay, minProbeDelay, prioritiesCount, unhandledThreshold);
            AudioSystem = new AudioSystem(minInvokeDelay, minProbeDelay, prioritiesCount, unhandledThreshold);
            // Must precede InitializeLinkManagers, so OnLinkManagerAdded is subscribed and can
            // hook Started and Stopped on each link manager added afterwards.
            AttachEvents();
            // Let's create our communication managers
            InitializeLinkManagers();
        }

        /// <summary>
        /// Subscribes all fourteen CommunicationManager events and the two entity events to
        /// handlers in this class. It runs once per AudioSystem, since nothing here detaches them.
        /// </summary>
        private void AttachEvents()
        {
            // Audio system events and properties
            var audioSystem = AudioSystem;

            //
            // CommunicationManager events
            //
            audioSystem.CommunicationManager.LinkManagerAdded += OnLinkManagerAdded;
            audioSystem.CommunicationManager.LinkManagerRemoved += OnLinkManagerRemoved;
            audioSystem.CommunicationManager.RemoteEntityFound += OnRemoteEntityFound;
            audioSystem.CommunicationManager.RemoteEntityRemoved += OnRemoteEntityRemoved;
            audioSystem.CommunicationManager.BufferFlushed += OnBufferFlushed;
            audioSystem.CommunicationManager.InvalidMessageReceived += OnInvalidMessageReceived;
            audioSystem.CommunicationManager.MessageReceived += OnMessageReceived;
            audioSystem.CommunicationManager.MessageSent += OnMessageSent;
            audioSystem.CommunicationManager.MessageSendFailed += OnMessageSendFailed;
            audioSystem.CommunicationManager.MessageIgnored += OnMessageIgnored;
            audioSystem.CommunicationManager.MessageDiscarded += OnMessageDiscarded;
            audioSystem.CommunicationManager.UntranslatableMessageReceived += OnUntranslatableMessageReceived;
            audioSystem.CommunicationManager.RequestMessageTimedOut += OnRequestMessageTimedOut;
            audioSystem.CommunicationManager.RequestMessageFailed += OnRequestMessageFailed;
            //
            // EntityManager events
            //
            audioSystem.EntityAdded += OnEntityAdded;
            audioSystem.EntityRemoved += OnEntityRemoved;
        }

        /// <summary>
        /// Adds one UDP link manager per matching IPv4 address and, when a valid port is set, one
        /// serial link manager. It removes nothing, so callers clear the existing managers first,
        /// as PauseCommunication, SetSelectedNIC and SetSelectedCOM do.
        /// </summary>
        private void InitializeLinkManagers()
        {   
            // Loop all NICs and store all active IPv4 addresses
            string selectedNIC = Settings.Default.SelectedNIC;
            // An adapter matches when its Id equals the SelectedNIC setting, or the setting is
            // "ALL" or empty; it must also be up and be Ethernet or Wi-Fi. With "ALL" and two such
            // adapters, both are used.
            foreach (NetworkInterface currentNIC in NetworkInterface.GetAllNetworkInterfaces().Where(current => (current.Id == selectedNIC || selectedNIC == "ALL" || String.IsNullOrEmpty(selectedNIC)) && current.OperationalStatus == OperationalStatus.Up &&
                (current.NetworkInterfaceType == NetworkInterfaceType.Ethernet || current.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)))
            {
                UnicastIPAddressInformationCollection uniCast = currentNIC.GetIPProperties().UnicastAddresses;
                // Null entries and non-IPv4 addresses are skipped, so an adapter with only IPv6
                // addresses gets no UDP manager.
                foreach (UnicastIPAddressInformation currentIP in uniCast.Where(a => a != null && a.Address != null && a.Address.AddressFamily == AddressFamily.InterNetwork))
                {   
                    // Create and start UDP link managers accordingly (UDP is run only if the user has configured and found a network adapter with an IPV4 address)
                    var udp = new UdpLinkManager(GetIPEndPoint(currentIP.Address), REMOTE_PORT);
                    // An adapter with two IPv4 addresses yields two UDP managers, each bound to
                    // its own address with the port from GetIPEndPoint.
                    AudioSystem.CommunicationManager.AddLinkManager(udp);
                }
            }
            
            // Null unless the SerialPort setting is a valid COM name, so no serial manager is
            // created when the port is unset or invalid.
            string selectedCom = GetSerialPort();
            if (!String.IsNullOrEmpty(selectedCom))
            {
                // Create and start serial link managers accordingly (serial is run only if the serial port has been configured by the user in the settings)
                var serial = new SerialLinkManager(selectedCom);
                AudioSystem.CommunicationManager.AddLinkManager(serial);
            }
        }

        /// <summary>
        /// Stops the CommunicationManager and then removes every link manager. StartCommunication
        /// rebuilds them from the current settings.
        /// </summary>
        public void PauseCommunication()
        {
            AudioSystem.CommunicationManager.Stop();
            // ToArray takes a snapshot first, so RemoveLinkManager does not change the collection
            // being looped over.
            foreach (var linkManager in AudioSystem.CommunicationManager.LinkManagers.Values.ToArray())
            {
                AudioSystem.CommunicationManager.RemoveLinkManager(linkManager);
            }
        }

        /// <summary>
        /// Adds link managers again and starts the CommunicationManager. It expects
        /// PauseCommunication to have removed the previous set; otherwise each address would get a
        /// second manager.
        /// </summary>
        public void StartCommunication()
        {
            InitializeLinkManagers();
            AudioSystem.CommunicationManager.Start();
        }

        #region Communication Management

        /// <summary>
        /// Get the settings as an <see cref="System.Net.IPEndPoint"/>
        /// </summary>
        private IPEndPoint GetIPEndPoint(IPAddress address = null)
        {
            // When address is given it takes the place of the IPAddress setting; only the port
            // still comes from settings.
            IPAddress ipAddress = null;
            int? port = null;

            if (address == null)
            {
                // Host
                string host = Settings.Default.IPAddress;
                // A failed TryParse leaves ipAddress null, so an invalid setting is logged and
                // then falls back to IPAddress.Any, just like an empty one.
                if (!String.IsNullOrEmpty(host) && !IPAddress.TryParse(host, out ipAddress))
                {
                    m_LogService.Write(LogMessageType.Warning, "Invalid IP endpoint address ({0})", host);
                }
            }
            else
            {
                ipAddress = address;
            }

            // Port
            string portStr = Settings.Default.UDPPort;
            if (!String.IsNullOrEmpty(portStr))
            {
                int nPort;
                // "9000" gives port 9000 and "abc" logs a warning and uses DEFAULT_PORT. The
                // parsed value is not range-checked, so "70000" parses but makes the IPEndPoint
                // constructor throw ArgumentOutOfRangeException.
                if (Int32.TryParse(portStr, out nPort))
                {
                    port = nPort;
                }
                else
                {
                    m_LogService.Write(LogMessageType.Warning, "Invalid IP endpoint port ({0})", portStr);
                }
            }

            // By default use all interfaces and fall back to default port
            return new IPEndPoint(ipAddress ?? m_DefaultAddress, port.HasValue ? port.Value : DEFAULT_PORT);
        }

        /// <summary>
        /// Get the settings as a local serial port string
        /// </summary>
        private string GetSerialPort()
        {
            // Trimmed and uppercased, so " com3 " becomes COM3. "COMX" and a bare "COM" fail the
            // integer check, are logged, and become null.
            string serialPort = Settings.Default.SerialPort.Trim().ToUpper();
            if (String.IsNullOrEmpty(serialPort))
            {
                serialPort = null;
            }
            else if (!serialPort.StartsWith("COM") || !Int32.TryParse(serialPort.Substring(3, serialPort.Length - 3), out _))
            {
                m_LogService.Write(LogMessageType.Warning, "Invalid serial port name ({0})", serialPort);
                serialPort = null;
            }

            return serialPort;
        }
                       
        private void OnLinkManagerAdded(object sender, LinkManagerAddedEventArgs args)
        {
            // Started and Stopped are hooked here and unhooked in OnLinkManagerRemoved, so each
            // manager is logged while it belongs to the CommunicationManager.
            m_LogService.Write(LogMessageType.Information, "Link manager {0} has been added", args.Manager.UniqueId);
            // Link manager events
            args.Manager.Started += OnLinkManagerStarted;
            args.Manager.Stopped += OnLinkManagerStopped;
        }

        private void OnLinkManagerRemoved(object sender, LinkManagerRemovedEventArgs args)
        {
            // Link manager events
            args.Manager.Started -= OnLinkManagerStarted;
            args.Manager.Stopped -= OnLinkManagerStopped;
            m_LogService.Write(LogMessageType.Information, "Link manager {0} has been removed", args.Manager.UniqueId);
        }

        /// <summary>
        /// A null argument changes nothing. Otherwise all link managers are removed, the adapter ID
        /// is saved as SelectedNIC, and the managers are rebuilt.
        /// </summary>
        public void SetSelectedNIC(NICDetails NICId)
        {
            if (NICId == null)
                return;
            foreach (var linkManager in AudioSystem.CommunicationManager.LinkManagers.Values.ToArray())
            {
                AudioSystem.CommunicationManager.RemoveLinkManager(linkManager);
            }
            // Saved before InitializeLinkManagers runs, because that method reads the choice back
            // from Settings.Default.
            Settings.Default.SelectedNIC = NICId.ID;
            Settings.Default.Save();
            InitializeLinkManagers();
        }

        /// <summary>
        /// Same sequence as SetSelectedNIC, except that the ID is stored as the SerialPort setting.
        /// </summary>
        public void SetSelectedCOM(NICDetails NICId)
        {
            if (NICId == null)
                return;
            foreach (var linkManager in AudioSystem.CommunicationManager.LinkManagers.Values.ToArray())
            {
                AudioSystem.CommunicationManager.RemoveLinkManager(linkManager);
            }
            // This ID is later checked by GetSerialPort inside InitializeLinkManagers; a name that
            // is not COM plus an integer yields no serial manager.
            Settings.Default.SerialPort = NICId.ID;
            Settings.Default.Save();
            InitializeLinkManagers();
        }

        private void OnLinkManagerStarted(object sender, LinkManagerStartedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Information, "Link manager {0} has been started", args.Manager.UniqueId);
        }

        private void OnLinkManagerStopped(object sender, LinkManagerStoppedEventArgs args)
        {   
            m_LogService.Write(LogMessageType.Information, "Link manager {0} has been stopped", args.Manager.UniqueId);
        }

        private void OnEntityAdded(object sender, EntityAddedEventArgs args)
        {
            // Entities that are not RemoteableEntity are ignored; only remoteable ones get
            // handlers.
            RemoteableEntity entity = args.Entity as RemoteableEntity;
            if (entity != null)
            {
                // Entity events
                entity.DesynchronizationHandler = OnEntityDesynchronized;

                // The DesynchronizationHandler assignment above holds a single handler; the events
                // below are added with +=.
                entity.InitializationStarted += OnInitializationStarted;
                entity.InitializationFailed += OnInitializationFailed;
                entity.InitializationAborted += OnInitializationAborted;
                entity.InitializationSucceeded += OnInitializationSucceeded;

                entity.RealignStarted += OnRealignStarted;
                entity.RealignSucceeded += OnRealignSucceeded;
                entity.RealignFailed += OnRealignFailed;
                entity.RealignAborted += OnRealignAborted;

                entity.LinkUp += OnLinkUp;
                entity.LinkDown += OnLinkDown;
            }
        }

        private void OnEntityRemoved(object sender, EntityRemovedEventArgs args)
        {
            // Detaches the same set of handlers that OnEntityAdded attached, again only for
            // RemoteableEntity.
            RemoteableEntity entity = args.Entity as RemoteableEntity;
            if (entity != null)
            {
                // Entity events
                entity.Desynchronized -= OnEntityDesynchronized;

                entity.InitializationStarted -= OnInitializationStarted;
                entity.InitializationFailed -= OnInitializationFailed;
                entity.InitializationAborted -= OnInitializationAborted;
                entity.InitializationSucceeded -= OnInitializationSucceeded;

                entity.RealignStarted -= OnRealignStarted;
                entity.RealignSucceeded -= OnRealignSucceeded;
                entity.RealignFailed -= OnRealignFailed;
                entity.RealignAborted -= OnRealignAborted;

                entity.LinkUp -= OnLinkUp;
                entity.LinkDown -= OnLinkDown;
            }
        }

        private void OnInitializationStarted(object sender, InitializationStartedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Information, "Entity {0}: initialization started", args.Entity);
        }

        private void OnInitializationFailed(object sender, InitializationFailedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Error, "Entity {0}: initialization failed", args.Entity);
        }

        private void OnInitializationAborted(object sender, InitializationAbortedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Error, "Entity {0}: initialization aborted", args.Entity);
        }

        private void OnInitializationSucceeded(object sender, InitializationSucceededEventArgs args)
        {
            m_LogService.Write(LogMessageType.Information, "Entity {0}: initialization completed successfully", args.Entity);
        }

        private void OnRealignAborted(object sender, RealignAbortedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Error, "Entity {0}: realign aborted", args.Entity);
        }

        private void OnRealignFailed(object sender, RealignFailedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Error, "Entity {0}: realign failed ({1})", args.Entity, args.Command);
        }

        private void OnRealignSucceeded(object sender, RealignSucceededEventArgs args)
        {
            m_LogService.Write(LogMessageType.Information, "Entity {0}: realign succeeded", args.Entity);
        }

        private void OnUntranslatableMessageReceived(object sender, UntraslatableMessageReceivedEventArgs args)
        {
            // The filter check comes first, so the hex formatting of the whole data buffer is
            // skipped when Error messages are filtered out.
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Error))
            {
                m_LogService.Write(LogMessageType.Error, "Untranslatable data received through {0} {1}", args.Link, args.Data.ToSequenceString("{", "}", " ", b => b.ToHexString()));
            }
        }

        private void OnRequestMessageTimedOut(object sender, RequestMessageTimedOutEventArgs args)
        {
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Trace))
            {
                // AvailableRetries is logged negated: a value of 2 appears as -2.
                m_LogService.Write(LogMessageType.Trace, "{{{0}}} Request [{1}]{2} has timed out [{3}, {4}]: {5}", args.Link, args.Request.MessageId, args.Entity != null ? " from " + args.Entity : string.Empty, -1 * args.AvailableRetries, args.Priority, args.Request);
            }
        }

        private void OnRequestMessageFailed(object sender, RequestMessageFailedEventArgs args)
        {
            // Failures without an entity are not logged at all.
            if (args.Entity != null && m_LogService.GlobalFilter.Allows(LogMessageType.Trace))
            {
                m_LogService.Write(LogMessageType.Trace, "{{{0}}} Request [{1}] from {2} has failed: {3}", args.Link, args.Request.MessageId, args.Entity, args.Request);
            }
        }

        private void OnRealignStarted(object sender, RealignStartedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Information, "Entity {0}: realign started", args.Entity);
        }
        
        private void OnEntityDesynchronized(object sender, DesynchronizedEventArgs args)
        {
            // A direct cast: a sender that is not a RemoteableEntity throws InvalidCastException.
            RemoteableEntity entity = (RemoteableEntity)sender;

            LogDesynchronizations(entity, args.Entries);

            string proposedAction = string.Empty;

            // Formats the entity name, the number of entries and an empty proposed action into the
            // localized caption.
            string caption = string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.RequestActionAfterDesynchronizationFormat), entity.Name, args.Entries.Count(), proposedAction);
            
            var msgBox = IoC.Get<ShowMessageBox>();
            // The question is asked only when no one has set Handled. Yes sets Realign to true;
            // No, or skipping the prompt, leaves Realign as it was.
            if (!args.Handled &&
                msgBox(caption,
                    LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.RealignCurrentStateUsingExpectedQuestion),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.Yes) == MessageBoxResult.Yes)
            {
                args.Realign = true;
            }

            // Reports a realign only when Realign holds true; null or false are both logged as
            // updating local values.
            m_LogService.Write(LogMessageType.Information, "Entity {0}: recovering from desynchronization {1}", entity, args.Realign.HasValue && args.Realign.Value ? "using Realign procedure" : "updating local values");
        }

        /// <summary>
        /// Conditional("DEBUG") drops every call to this method unless the DEBUG symbol is defined
        /// where the call is made.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugLogDesynchronizedEntries(RemoteableEntity entity, IEnumerable<DesynchronizationEntry> entries)
        {
            foreach (var entry in entries)
            {
            }
        }

        /// <summary>
        /// Logs an Information summary with the entry count, then one Trace message listing each
        /// entry. The entries are enumerated twice.
        /// </summary>
        private void LogDesynchronizations(RemoteableEntity entity, IEnumerable<DesynchronizationEntry> entries)
        {
            m_LogService.Write(LogMessageType.Information, "Entity {0}: local state desynchronized from remote (States: {1}), prompted user for action...", entity, entries.Count());

            var builder = new StringBuilder();
            builder.AppendFormat("Entity {0} desynchronized state list:", entity);
            builder.AppendLine();
            foreach (var current in entries)
            {
                // Each entry becomes one tab-indented line, for example "- Gain (3 != 5)", giving
                // its description, local value and remote value.
                builder.AppendFormat("\t\t- {0} ({1} != {2})", current.Description, current.LocalValue, current.RemoteValue);
                builder.AppendLine();
            }

            m_LogService.Write(LogMessageType.Trace, builder.ToString());
        }

        private void OnLinkUp(object sender, LinkUpEventArgs args)
        {
            m_LogService.Write(LogMessageType.Information, "Communication link for {0} has gone up", args.Entity);
        }

        private void OnLinkDown(object sender, LinkDownEventArgs args)
        {
            m_LogService.Write(LogMessageType.Information, "Communication link for {0} has gone down", args.Entity);
        }

        private void OnMessageSent(object sender, OutgoingMessageSentEventArgs args)
        {
            // The message is formatted only when Trace passes the global filter; the same check
            // guards the other message handlers below.
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Trace))
            {
                m_LogService.Write(LogMessageType.Trace, "{{{0}}} Message{1} sent    : {2}", args.Link, args.Entity != null ? " to   " + args.Entity : string.Empty, args.Message);
            }
        }

        private void OnMessageSendFailed(object sender, OutgoingMessageSendFailedEventArgs args)
        {
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Trace))
            {
                m_LogService.Write(LogMessageType.Trace, "{{{0}}} Message{1} not sent: {2}", args.Link, args.Entity != null ? " to   " + args.Entity : string.Empty, args.Message);
            }
        }

        private void OnMessageReceived(object sender, IncomingMessageReceivedEventArgs args)
        {
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Trace))
            {
                m_LogService.Write(LogMessageType.Trace, "{{{0}}} Message from {1} received: {2}", args.Link, args.Entity, args.Message);
            }
        }

        private void OnMessageDiscarded(object sender, MessageDiscardedEventArgs args)
        {
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Information))
            {
                m_LogService.Write(LogMessageType.Information, "{{{0}}} Message discared: {1}", args.Link, args.Message);
            }
        }

        private void OnMessageIgnored(object sender, MessageIgnoredEventArgs args)
        {
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Warning))
            {
                m_LogService.Write(LogMessageType.Warning, "{{{0}}} Message from {1} ignored ({2}): {3}", args.Link, args.Entity, args.Reason, args.Message);
            }
        }

        private void OnInvalidMessageReceived(object sender, InvalidMessageReceivedEventArgs args)
        {
            if (m_LogService.GlobalFilter.Allows(LogMessageType.Error))
            {
                // Copies only the Count bytes that start at Offset out of the shared buffer, so
                // the log shows just the invalid bytes.
                byte[] invalid = new byte[args.Count];
                Buffer.BlockCopy(args.Data, args.Offset, invalid, 0, args.Count);

                m_LogService.Write(LogMessageType.Error, "{{{0}}} Message invalid: ({1}) {2}", args.Link, args.Message.MessageId, invalid.ToSequenceString(string.Empty, string.Empty, " ", b => b.ToHexString()));
            }
        }

        private void OnBufferFlushed(object sender, ReceiveBufferFlushedEventArgs args)
        {
            // Not gated by the filter, so the hex dump is built on every flush.
            m_LogService.Write(LogMessageType.Warning, "{{{0}}} Buffer flushed due to too many unhandeled bytes{1}Data: {2}", args.Link, System.Environment.NewLine, args.Data.ToSequenceString("{", "}", " ", b => b.ToHexString()));
        }

        private void OnRemoteEntityRemoved(object sender, RemoteEntityRemovedEventArgs args)
        {
            RemoteEntity entity = args.Entity;

            m_LogService.Write(LogMessageType.Trace, "Remote entity removed: {0}", entity);

            // Detaches the handlers attached in OnRemoteEntityFound.
            entity.Connected -= OnRemoteEntityConnected;
            entity.Disconnected -= OnRemoteEntityDisconnected;
        }

        private void OnRemoteEntityFound(object sender, RemoteEntityFoundEventArgs args)
        {
            RemoteEntity entity = args.Entity;

            m_LogService.Write(LogMessageType.Trace, "Remote entity found: {0}", entity);

            // Connected and Disconnected stay hooked until RemoteEntityRemoved is raised for this
            // entity.
            entity.Connected += OnRemoteEntityConnected;
            entity.Disconnected += OnRemoteEntityDisconnected;
        }

        private void OnRemoteEntityDisconnected(object sender, RemoteEntityDisconnectedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Trace, "Remote entity disconnected: {0}", args.Entity);
        }

        private void OnRemoteEntityConnected(object sender, RemoteEntityConnectedEventArgs args)
        {
            m_LogService.Write(LogMessageType.Trace, "Remote entity connected: {0}", args.Entity);
        }

        #endregion

        #region Exit

        /// <summary>
        /// Informs that the host is going to exit now
        /// </summary>
        public void OnExit(int exitCode, bool isForceful)
        {   
            // Only raises Exit with the given code and flag; State is not changed here.
            if (Exit != null)
            {
                Exit(this, new ShutdownEventArgs(exitCode, isForceful));
            }
        }

        #endregion

        #region IApplicationProperies Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name; the null check skips the call when there are
        /// no subscribers.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IProvidePresetsDirectory
        /// <summary>
        /// Not supported, do not use
        /// </summary>
        public int AutoSavesDelay
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Not supported, do not use
        /// </summary>
        public int AutoSavesMaxFiles
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Not supported, do not use
        /// </summary>
        public string DefaultSerialPort
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Not supported, do not use
        /// </summary>
        public string FFMpegBinaryPath
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// A plain auto-property; InitializeLinkManagers reads Settings.Default.SelectedNIC, not
        /// this value.
        /// </summary>
        public string DefaultNetworkInterface { get; set; }

        /// <summary>
        /// Set once in the constructor as ArmoniaPath joined with Plugins\Presets.
        /// </summary>
        public string PresetsDirectory { get; private set; }

        /// <summary>
        /// The one presets folder: the installed Armonía's
        /// </summary>
        public IEnumerable<string> PresetsDirectories
        {
            // Returns a new single-element array on every read.
            get { return new[] { PresetsDirectory }; }
        }
        #endregion
    }
}
