using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Armonia.Properties;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.ComponentModel;
using DalroVio.DataMining;
using DalroVio.DataMining.DataModels;
using DalroVio.DataMining.Interfaces;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Exceptions;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Network;
using DalroVio.Plugins;
using DalroVio.SmaartProtocol;
using DalroVio.SmaartProtocol.Interfaces;
using StartupEventArgs = DalroVio.MVVM.StartupEventArgs;

namespace Armonia.Model
{
	/// <summary>
	/// The Armonia host application: owns the audio system and answers the host contracts the plugins,
	/// the auto tests and the model managers ask the container for.
	/// </summary>
	public sealed class Host : IHostApplication, IAudioPluginHost, DalroVio.Entities.Interfaces.IEntityModelPluginHost,
		IProvideSmaartCommunicationManager, IProvideCustomCurves, IProvidePresetsDirectory, IExceptionHandler, IHostAutoUpdater,
		Armonia.Common.Services.IHostApplication, Armonia.Common.Services.IAccessManagerHost, INetworkSettingsHost, IOemLicenceHost,
		IProtocolHandlerPluginHost, ISupportDataMining, ITrackedEventHandler, IProvideSessionId,
		DalroVio.Audio.Entities.Interfaces.IProvideSpeakerMateSettings

	{
		private const string LOWERCASE_WARNING_TAG = "warning:";
		private const string LOWERCASE_ERROR_TAG = "error:";
		private const string LOWERCASE_TRACE_TAG = "trace:";
		private const string LOWERCASE_INFO_TAG = "info:";

		private readonly ILogService m_LogService;
		private readonly FileTypeManager m_FileTypeManager;
		private readonly BindableCollection<ICustomCurve> m_CustomCurves = new BindableCollection<ICustomCurve>();
		private readonly BindableCollection<ICustomCurve> m_SelectedCustomCurves = new BindableCollection<ICustomCurve>();
		private readonly Lazy<SmaartCommunicationManager> m_SmaartCommunication = new Lazy<SmaartCommunicationManager>(() => new SmaartCommunicationManager());
		private bool m_IsEqInteractionEnabled = true;
		private string m_EqInteractionDisabledReason;
		private string m_LastSelectedEqId;
		private readonly Lazy<TrackedInformations> m_TrackedInfos;

		public event EventHandler<StartupEventArgs> Startup;
		public event EventHandler<EventArgs> StartupCompleted;
		public event EventHandler<ShutdownEventArgs> Exit;
		public event EventHandler<ValueChangedEventArgs<HostApplicationState>> StateChanged;
		public event PropertyChangedEventHandler PropertyChanged;

		public Host(ILogService logService, FileTypeManager fileTypeManager)
		{
			m_LogService = logService;
			m_FileTypeManager = fileTypeManager;

			State = HostApplicationState.Startup;

			Info = new ArmoniaApplicationInfo();
			BasePath = Info.BasePath;

			AutoSavesDirectory = System.IO.Path.Combine(Info.AppDataDirectory, "AutoSaves");
			DalroVio.IO.Directory.Ensure(AutoSavesDirectory);

			PluginsDirectory = System.IO.Path.Combine(BasePath, "Plugins");
			DalroVio.IO.Directory.Ensure(PluginsDirectory);
			PresetsDirectories = new[] { System.IO.Path.Combine(PluginsDirectory, "Presets") };

			CustomCurves = new ReadOnlyCaliburnBindableCollection<ICustomCurve>(m_CustomCurves);
			SelectedCustomCurves = new ReadOnlyCaliburnBindableCollection<ICustomCurve>(m_SelectedCustomCurves);
			LastEqCurves = new ThreadSafeObservableDictionary<string, IBaseCurve>();

			m_TrackedInfos = new Lazy<TrackedInformations>(CreateTrackedInfos);

			RegisterProjectFileTypes();

			// Plugins found from here on are activated against this host; AudioSystem stays null until OnStartup
			PluginManager.AddResolvePath(PluginsDirectory);
			PluginManager.PluginFound += OnPluginFound;
		}

		#region Application information

		public IApplicationInfo Info { get; private set; }

		/// <summary>
		/// The id of this program run, sent to the cloud services (installation commands, updates, event notifications).
		/// </summary>
		public Guid SessionId { get; } = Guid.NewGuid();

		/// <summary>
		/// Raised when a speaker-mate voltage below is changed.
		/// </summary>
		public event EventHandler SpeakerMateSettingsChanged;

		/// <summary>
		/// The carrier voltage (peak) the speaker mates measure with, kept in the user settings.
		/// </summary>
		public double SpeakerMateCarrierVoltage
		{
			get { return Settings.Default.SpeakerMateCarrierVoltage; }
			set { Settings.Default.SpeakerMateCarrierVoltage = value; SpeakerMateSettingsChanged?.Invoke(this, EventArgs.Empty); }
		}

		/// <summary>
		/// The lowest voltage (peak) a speaker mate's measure counts, kept in the user settings.
		/// </summary>
		public double SpeakerMateMinMeasuredVoltage
		{
			get { return Settings.Default.SpeakerMateMinMeasuredVoltage; }
			set { Settings.Default.SpeakerMateMinMeasuredVoltage = value; SpeakerMateSettingsChanged?.Invoke(this, EventArgs.Empty); }
		}


		public string Name { get { return Info.Name; } }

		public string CompanyName { get { return Info.CompanyName; } }

		public Version Version { get { return Info.Version; } }

		public string VersionSuffix { get { return Info.VersionSuffix; } }

		public string BasePath { get; private set; }

		public string AppDataDirectory { get { return Info.AppDataDirectory; } }

		public string PluginsDirectory { get; private set; }

		public IEnumerable<string> PresetsDirectories { get; private set; }

		public string AutoSavesDirectory { get; private set; }

		/// <summary>
		/// The program's access manager (login and access control)
		/// </summary>
		public DalroVio.Security.IAccessManager AccessManager { get { return DalroVio.Security.AccessManager.Instance; } }

		public string LogDirectory
		{
			get { return m_LogService.LogDirectory; }
		}

		/// <summary>
		/// Minutes between two auto-saves (0: auto-save off)
		/// </summary>
		public int AutoSavesDelay
		{
			get { return Settings.Default.AutoSaveDelay; }
			set { Settings.Default.AutoSaveDelay = value; }
		}

		/// <summary>
		/// Auto-save files kept (0: all)
		/// </summary>
		public int AutoSavesMaxFiles
		{
			get { return Settings.Default.AutoSaveMaxFiles; }
			set { Settings.Default.AutoSaveMaxFiles = value; }
		}

		public string DefaultSerialPort
		{
			get { return Settings.Default.DefaultSerialPort; }
			set { Settings.Default.DefaultSerialPort = value; }
		}

		#endregion

		#region Life cycle

		public HostApplicationState State { get; private set; }

		/// <summary>
		/// True once every Startup handler has run and the host is running
		/// </summary>
		public bool Started { get; private set; }

		public AudioSystem AudioSystem { get; private set; }

		public void OnStartup(params string[] args)
		{
			m_LogService.Write(LogMessageType.Information, "Session started ({0} {1} rev.{2}{3})", Name, Version.ToString(3), Version.Revision, VersionSuffix);

			// Negative delays become zero
			TimeSpan minInvokeDelay = Settings.Default.MinInvokeDelay.ClampMin(TimeSpan.Zero);
			TimeSpan minProbeDelay = Settings.Default.MinProbeDelay.ClampMin(TimeSpan.Zero);
			m_LogService.Write(LogMessageType.Information, "Creating audio system ({0}, {1})", minInvokeDelay, minProbeDelay);
			AudioSystem = new AudioSystem(minInvokeDelay, minProbeDelay);

			// The plug-ins deployed with the program: protocols first, then the device models that use them, then
			// skins, features and extensions; each one is activated against this host as it is found (OnPluginFound)
			FindPlugins<ProtocolHandlerPlugin>();
			FindPlugins<EntityModelPlugin>();
			FindPlugins<DalroVio.Windows.Skinning.SkinPlugin>();
			FindPlugins<DalroVio.Windows.Plugins.WPFPlugin>();

			var startup = Startup;
			if (startup != null)
				startup(this, new StartupEventArgs(args));

			SetState(HostApplicationState.Running);
			Started = true;

			var completed = StartupCompleted;
			if (completed != null)
				completed(this, EventArgs.Empty);
		}

		public void OnExit(int exitCode, bool isForceful)
		{
			SetState(isForceful ? HostApplicationState.ForcefulExit : HostApplicationState.GracefulExit);

			var exit = Exit;
			if (exit != null)
				exit(this, new ShutdownEventArgs(exitCode, isForceful));
		}

		public void Shutdown(int exitCode, bool isForceful)
		{
			m_LogService.Write(LogMessageType.Information, "Shutdown requested (exit code {0}{1})", exitCode, isForceful ? ", forceful" : string.Empty);
			Execute.OnUIThread(() => System.Windows.Application.Current.Shutdown(exitCode));
		}

		private void SetState(HostApplicationState value)
		{
			if (State == value)
				return;

			var oldValue = State;
			State = value;

			var handler = StateChanged;
			if (handler != null)
				handler(this, new ValueChangedEventArgs<HostApplicationState>(oldValue, value));
		}

		#endregion

		#region Plugins

		ILogWriterManager IPluginHost.LogManager
		{
			get { return IoC.Get<ILogWriterManager>(); }
		}

		EntityModelManager DalroVio.Entities.Interfaces.IEntityModelPluginHost.ModelManager
		{
			get { return AudioSystem.ModelManager; }
		}

		/// <summary>
		/// The protocol plug-ins add their handlers to the audio system's communication manager
		/// </summary>
		ProtocolManager IProtocolHandlerPluginHost.ProtocolManager
		{
			get { return AudioSystem.CommunicationManager.ProtocolManager; }
		}

		private static bool IsPluginTypeSupported(PluginToken token)
		{
			return typeof(ProtocolHandlerPlugin).IsAssignableFrom(token.BaseType)
				|| typeof(EntityModelPlugin).IsAssignableFrom(token.BaseType)
				|| typeof(FeaturePlugin).IsAssignableFrom(token.BaseType)
				|| typeof(DalroVio.Windows.Skinning.SkinPlugin).IsAssignableFrom(token.BaseType)
				|| typeof(DalroVio.Windows.Plugins.WPFPlugin).IsAssignableFrom(token.BaseType);
		}

		private void OnPluginFound(object sender, PluginFoundEventArgs args)
		{
			PluginToken token = args.Token;
			m_LogService.Write(LogMessageType.Information, "Loaded plugin '{0}' ({1})", token.Name, token.Version);

			if (!IsPluginTypeSupported(token))
			{
				m_LogService.Write(LogMessageType.Warning, "Plugin '{0}' ({1}) is not supported by the application and will not be activated", token.Name, token.Version);
				return;
			}

			try
			{
				string[] messages;
				token.Activate(this, out messages);

				foreach (string message in messages ?? new string[0])
					WritePluginMessage(message);
			}
			catch (Exception ex)
			{
				m_LogService.Write(LogMessageType.Error, "Plugin '{0}' ({1}) could not be activated{2}{3}", token.Name, token.Version, Environment.NewLine, ex);
			}
		}

		private void FindPlugins<T>() where T : Plugin
		{
			string[] messages;
			PluginManager.FindPlugins<T>(PluginsDirectory, out messages);

			foreach (string message in messages ?? new string[0])
				WritePluginMessage(message);
		}

		/// <summary>
		/// Logs a plugin message at the level its prefix names (warning:, error:, trace:, info:), Information otherwise
		/// </summary>
		private void WritePluginMessage(string message)
		{
			var tags = new[]
			{
				Tuple.Create(LOWERCASE_WARNING_TAG, LogMessageType.Warning),
				Tuple.Create(LOWERCASE_ERROR_TAG, LogMessageType.Error),
				Tuple.Create(LOWERCASE_TRACE_TAG, LogMessageType.Trace),
				Tuple.Create(LOWERCASE_INFO_TAG, LogMessageType.Information),
			};

			var tag = tags.FirstOrDefault(t => message.ToLower().StartsWith(t.Item1));
			if (tag != null)
				m_LogService.Write(tag.Item2, message.Substring(tag.Item1.Length).Trim());
			else
				m_LogService.Write(LogMessageType.Information, message.Trim());
		}

		#endregion

		#region Services

		public SmaartCommunicationManager SmaartCommunication
		{
			get { return m_SmaartCommunication.Value; }
		}

		public IAutoUpdater SoftwareAutoUpdater
		{
			get { return IoC.Get<IAutoUpdater>(); }
		}

		public void SignalHandledException(Exception exception)
		{
			m_LogService.Write(LogMessageType.Warning, "Handled exception{0}{1}", Environment.NewLine, exception);
		}

		#endregion

		#region Project files

		/// <summary>
		/// The project files the audio-system management service opens and saves by file type group: the first
		/// format (.paw, the "System" group: the system's status and the layout, zipped) and the newer ones it opens
		/// and saves as the "SystemX" group (.pawx, the project folder; .paw3, that folder wrapped; .paw4, the status trees as
		/// protobuf files, archived and wrapped); beside them the status
		/// trees it imports and exports: an entity's preset ("Entity": .pam, .pam2), a rack with its layout ("Rack"), the
		/// entities the user adds from files ("Entity List": presets and racks) and the harmonics presets ("Harmonics": .hrm).
		/// The file type manager hands no device family, so the trees are not checked against one
		/// </summary>
		private void RegisterProjectFileTypes()
		{
			m_FileTypeManager.Register("System", new FileTypeHandler(".paw", "Audio System file", ImportProjectV1, ExportProjectV1, typeof(AudioSystemStatus)), true);
			m_FileTypeManager.Register("SystemX", new FileTypeHandler(".pawx", "Audio System file", ImportProjectX, ExportProjectV2, typeof(AudioSystemStatus), typeof(AudioSystem)), true);
			m_FileTypeManager.Register("SystemX", new FileTypeHandler(".paw3", "Audio System file", ImportProjectX, ExportProjectV3, typeof(AudioSystemStatus), typeof(AudioSystem)), true);
			m_FileTypeManager.Register("SystemX", new FileTypeHandler(".paw4", "Audio System file", ImportProjectV4, ExportProjectV4, typeof(AudioSystemStatus), typeof(AudioSystem)), true);
			m_FileTypeManager.Register("Entity", new FileTypeHandler(".pam", "Preset file", (string p, Type t, out object d) => FileTypeManagerCallbacks.ImportEntityStatusTree(p, t, null, out d), FileTypeManagerCallbacks.ExportEntityStatusTree, typeof(AudioSystemStatusEntity)), true);
			m_FileTypeManager.Register("Entity", new FileTypeHandler(".pam2", "Preset file", (string p, Type t, out object d) => FileTypeManagerCallbacks.ImportEntityStatusTree(p, t, null, out d), FileTypeManagerCallbacks.ExportEntityStatusTree, typeof(AudioSystemStatusEntity)), true);
			m_FileTypeManager.Register("Rack", new FileTypeHandler(".rack", "Rack file", (string p, Type t, out object d) => FileTypeManagerCallbacks.ImportRackStatus(p, t, null, out d), FileTypeManagerCallbacks.ExportRackStatusTree, typeof(AudioSystemStatusEntity)), true);
			m_FileTypeManager.Register("Entity List", new FileTypeHandler(".pam", "Preset file", (string p, Type t, out object d) => FileTypeManagerCallbacks.ImportEntityListStatusTree(p, t, null, out d), null, typeof(IEnumerable<AudioSystemStatusEntity>)), true);
			m_FileTypeManager.Register("Entity List", new FileTypeHandler(".rack", "Rack file", (string p, Type t, out object d) => FileTypeManagerCallbacks.ImportRackStatusTree(p, t, null, out d), null, typeof(IEnumerable<AudioSystemStatusEntity>)), true);
			m_FileTypeManager.Register("Harmonics", new FileTypeHandler(".hrm", "Harmonics preset file", (string p, Type t, out object d) => FileTypeManagerCallbacks.ImportStatusTree(p, t, null, out d), FileTypeManagerCallbacks.ExportStatusTree, typeof(AudioSystemStatusEntity)), true);
		}

		private static bool ImportProjectX(string path, Type dataType, out object data)
		{
			var l_Success = AudioSystemImportExportCommon.ImportGenericAudioSystem(path, out var l_Status);
			data = l_Status;
			return l_Success;
		}

		private static bool ExportProjectV2(string path, object data)
		{
			return AudioSystemV2Manager.ExportAudioSystem(path, new AudioSystemV2Manager.ExportAudioSystemParams(data as AudioSystem, false), out _, false);
		}

		private static bool ExportProjectV3(string path, object data)
		{
			return AudioSystemV3Manager.ExportAudioSystem(path, new AudioSystemV2Manager.ExportAudioSystemParams(data as AudioSystem, false), false);
		}

		/// <summary>
		/// The .paw4 file: its status trees are loaded into the open system
		/// </summary>
		private static bool ImportProjectV4(string path, Type dataType, out object data)
		{
			var l_Success = AudioSystemV4Manager.ImportAudioSystem(path, out var l_Status, false);
			data = l_Status;
			return l_Success;
		}

		private static bool ExportProjectV4(string path, object data)
		{
			return AudioSystemV4Manager.ExportAudioSystem(path, new AudioSystemV2Manager.ExportAudioSystemParams(data as AudioSystem, false), false);
		}

		private static bool ExportProjectV1(string path, object data)
		{
			return AudioSystemV1Manager.ExportAudioSystemStatus(path, data as AudioSystemStatus);
		}

		/// <summary>
		/// Extracts the file into a temporary folder, restores its layout and reads the system's status from it
		/// </summary>
		private static bool ImportProjectV1(string path, Type dataType, out object data)
		{
			string folder = TempManager.GetUniqueTempFolder();
			try
			{
				DalroVio.Windows.ZipPackageHelper.Unzip(path, folder);

				string layoutFile = System.IO.Path.Combine(folder, "Layout.xml");
				if (System.IO.File.Exists(layoutFile))
				{
					Execute.OnUIThread(() =>
					{
						using (var reader = System.Xml.XmlReader.Create(layoutFile))
							DalroVio.Controls.Layout.LayoutManager.Deserialize(reader);
					});
				}

				AudioSystemStatus status;
				bool imported = AudioSystemV1Manager.ImportAudioSystemStatus(folder, out status);
				data = status;
				return imported && status != null;
			}
			finally
			{
				DalroVio.IO.Directory.TryDelete(folder, true);
			}
		}

		#endregion

		#region Data mining

		/// <summary>
		/// Whether the session's tracked data (events, exceptions) is collected
		/// </summary>
		public bool IsDataMinerEnabled { get; set; } = true;

		/// <summary>
		/// The session's tracked data, made on first use from this machine and the program's version
		/// </summary>
		public TrackedInformations TrackedInfos
		{
			get { return m_TrackedInfos.Value; }
		}

		public void SignalTrackedEvent(EventData eventData)
		{
			if (IsDataMinerEnabled)
				TrackedInfos.AddEventData(eventData);
		}

		private TrackedInformations CreateTrackedInfos()
		{
			var screen = new ScreenInfo(System.Windows.SystemParameters.PrimaryScreenWidth, System.Windows.SystemParameters.PrimaryScreenHeight);
			var memory = new MemoryInfo((ulong)Math.Max(0L, GC.GetGCMemoryInfo().TotalAvailableMemoryBytes));
			return new TrackedInformations(Environment.MachineName, Version, VersionSuffix, new List<ProcessorInfo>(), memory, screen);
		}

		#endregion

		#region Custom curves

		public ReadOnlyCaliburnBindableCollection<ICustomCurve> CustomCurves { get; private set; }

		public ReadOnlyCaliburnBindableCollection<ICustomCurve> SelectedCustomCurves { get; private set; }

		/// <summary>
		/// The last selected custom curve still in the selection
		/// </summary>
		public ICustomCurve SelectedCustomCurve
		{
			get { return m_SelectedCustomCurves.LastOrDefault(); }
		}

		public ThreadSafeObservableDictionary<string, IBaseCurve> LastEqCurves { get; private set; }

		public string LastSelectedEqId
		{
			get { return m_LastSelectedEqId; }
			set { SetProperty(ref m_LastSelectedEqId, value, "LastSelectedEqId"); }
		}

		public bool IsEqInteractionEnabled
		{
			get { return m_IsEqInteractionEnabled; }
			set { SetProperty(ref m_IsEqInteractionEnabled, value, "IsEqInteractionEnabled"); }
		}

		public string EqInteractionDisabledReason
		{
			get { return m_EqInteractionDisabledReason; }
			set { SetProperty(ref m_EqInteractionDisabledReason, value, "EqInteractionDisabledReason"); }
		}

		public void AddCustomCurve(ICustomCurve curve)
		{
			if (!m_CustomCurves.Contains(curve))
				m_CustomCurves.Add(curve);
		}

		public void RemoveCustomCurve(ICustomCurve curve)
		{
			DeselectCustomCurve(curve);
			m_CustomCurves.Remove(curve);
		}

		public void RemoveCustomCurve(IEnumerable<ICustomCurve> curves)
		{
			foreach (var curve in curves.ToArray())
				RemoveCustomCurve(curve);
		}

		public void SelectCustomCurve(ICustomCurve curve)
		{
			if (m_CustomCurves.Contains(curve) && !m_SelectedCustomCurves.Contains(curve))
			{
				m_SelectedCustomCurves.Add(curve);
				NotifyPropertyChanged("SelectedCustomCurve");
			}
		}

		public void SelectCustomCurveRange(IEnumerable<ICustomCurve> curves)
		{
			foreach (var curve in curves.ToArray())
				SelectCustomCurve(curve);
		}

		public void DeselectCustomCurve(ICustomCurve curve)
		{
			if (m_SelectedCustomCurves.Remove(curve))
				NotifyPropertyChanged("SelectedCustomCurve");
		}

		public void DeselectCustomCurveRange(IEnumerable<ICustomCurve> curves)
		{
			foreach (var curve in curves.ToArray())
				DeselectCustomCurve(curve);
		}

		public void DeselectAllCustomCurves()
		{
			DeselectCustomCurveRange(m_SelectedCustomCurves);
		}

		private void SetProperty<T>(ref T field, T value, string propertyName)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;

			field = value;
			NotifyPropertyChanged(propertyName);
		}

		private void NotifyPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
