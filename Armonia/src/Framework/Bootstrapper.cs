using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Armonia.AutoTest;
using Armonia.Common.CheckLicense;
using Armonia.Common.CheckLicense.Impl;
using Armonia.Common.Services;
using Armonia.Common.Settings;
using Armonia.Localization;
using Armonia.Model;
using Armonia.UI.Shell;
using Armonia.UI.SplashScreen;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.ViewModels.StatusBar;
using DalroVio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Status;
using DalroVio.Audio.Windows.Status.Converters;
using DalroVio.AutoUpdate;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Controls.DragDrop;
using DalroVio.DataMining;
using DalroVio.DataMining.Interfaces;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Exceptions;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.Network;
using DalroVio.Plugins;
using DalroVio.Windows.Dialogs;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Globalization;
using DalroVio.SmaartProtocol.Interfaces;
using DalroVio.Windows;
using Armonia.UI;
using Armonia.UI.AcceptLicenseBox;
using Armonia.UI.AutoUpdateBox;
using Armonia.UI.LicenseBox;
using DalroVio.Globalization;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.MessageBoxes;
using LocalizationManager = DalroVio.Windows.Globalization.LocalizationManager;
using IWindowManagerEx = Armonia.UI.IArmoniaWindowManager;
using IComponentContainerStatusConverter = DalroVio.Audio.Entities.Interfaces.IComponentContainerStatusConverter;
using StartupEventArgs = System.Windows.StartupEventArgs;
using MessageStatus = Armonia.Shell.StatusBar.MessageStatus;
using DesynchAction = Armonia.Shell.StatusBar.DesynchAction;
using DownloadStatus = Armonia.Shell.StatusBar.DownloadStatus;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace Armonia.Framework
{
	public class Bootstrapper : Caliburn.Micro.Bootstrapper<IShell>
	{
		private static Bootstrapper m_Bootstrapper;

		public static bool IsReady
		{
			get { return m_Bootstrapper != null; }
		}

		public static bool IsShutdownForceful { get; private set; }
		private static int m_ExitCode;
		private static bool m_UnhandledDispatcherExceptionSignaled;

		static Bootstrapper()
		{
			InitializeAssemblySource();
			InitializeConventionManager();
			InitializeViewLocator();

			InitializeServices();
			DalroVio.Plugins.PluginManager.PluginActivating += OnPluginActivating;
		}

		private static void InitializeServices()
		{
			ContextMenuService.InitializeWithViewModelBinder();
			DalroVio.MVVM.FrameworkExtensions.Message.Attach.AllowXamlSyntax(false);
		}

		private static void InitializeAssemblySource()
		{
			lock (m_AssemblySourceSyncRoot)
			{
				{
					var assembly = typeof(Armonia.UI.ViewModels.Shell.Shell).Assembly;
					if (!Caliburn.Micro.AssemblySource.Instance.Contains(assembly))
						Caliburn.Micro.AssemblySource.Instance.Add(assembly);
				}

				{
					var assembly = typeof(Armonia.UI.Views.Ribbon.Ribbon).Assembly;
					if (!Caliburn.Micro.AssemblySource.Instance.Contains(assembly))
						Caliburn.Micro.AssemblySource.Instance.Add(assembly);
				}
			}
		}

		internal static void ReportException(Exception exception, string title = null, string message = null)
		{
			string logMessage = Debug.GetExceptionLogMessage(exception, title, message);

			LogService.Instance.WriteError(logMessage);
			var dataMining = Caliburn.Micro.IoC.Get<ISupportDataMining>();
			if (dataMining != null)
				dataMining.TrackedInfos.AddException(exception);
			 
			if (!m_AlreadyReportingException)
			{
				m_AlreadyReportingException = true;
				EmergencyStatusExport();
			}

			ShowExceptionBox(exception, title, logMessage);
		}

		private static void EmergencyStatusExport()
		{
			try
			{
				IAudioSystemManagementService svc = Caliburn.Micro.IoC.Get<IAudioSystemManagementService>();
				string lastAutoSavePath = System.IO.Path.Combine(svc.AutoSavesDirectory, string.Format("ERROR_{0}.pawx", DateTime.Now.ToString("yyyyMMdd_HHmmss")));
				svc.SaveAudioSystemStatus(lastAutoSavePath, null);
			}
			catch (Exception)
			{
				Console.WriteLine("Error trying to save the status after an unhandled exception");
			}
		}


		internal static void Shutdown(int exitCode, bool isForceful)
		{
			IsShutdownForceful = isForceful;
			m_ExitCode = exitCode;

			Caliburn.Micro.Execute.OnUIThread(
				delegate
				{
					Application.Current.Shutdown(exitCode);
				});
		}

		private static void InitializeConventionManager()
		{
		}

		private static readonly object m_AssemblySourceSyncRoot = new object();

		private static void InitializeViewLocator()
		{
			var previousViewLocate = Caliburn.Micro.ViewLocator.LocateTypeForModelType;

			viewTypesIstances = new List<Type>(getTypes(Caliburn.Micro.AssemblySource.Instance));
			Caliburn.Micro.AssemblySource.Instance.CollectionChanged += Instance_CollectionChanged;

			Caliburn.Micro.ViewLocator.LocateTypeForModelType = (modelType, displayLocation, context) =>
			{
				var otherAssemblies = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => !a.IsDynamic && !Caliburn.Micro.AssemblySource.Instance.Contains(a));
				foreach (var a in otherAssemblies)
					Caliburn.Micro.AssemblySource.Instance.Add(a);

				Type viewType = null;

				{
					Type searchingType = modelType;
					//break at viewType != null but also at searchingType == null (sanity check)
					while(viewType == null && searchingType != null)
					{
						string viewTypeName = (searchingType.FullName ?? string.Empty).Replace("ViewModel", "View");

						//Looking for generic view
						string normalizedViewTypeName = viewTypeName.Substring(0, viewTypeName.IndexOf("`") < 0 ? viewTypeName.Length : viewTypeName.IndexOf("`"));

						if (context != null)
						{
							int lastIndexOfDot = normalizedViewTypeName.LastIndexOf('.');
							if (lastIndexOfDot < 0)
								lastIndexOfDot = 0;
							normalizedViewTypeName = normalizedViewTypeName.Substring(0, lastIndexOfDot) + "." + context + normalizedViewTypeName.Substring(lastIndexOfDot);
						}

						viewType = viewTypesIstances.FirstOrDefault(vt => vt.FullName == normalizedViewTypeName);

						if (viewType == null)
							viewType = previousViewLocate(searchingType, displayLocation, context);

						searchingType = searchingType.BaseType;
					}
				}

				return viewType;
			};

			var previousFunc = Caliburn.Micro.ViewLocator.LocateForModel;
			Caliburn.Micro.ViewLocator.LocateForModel = (viewModel, displayLocation, context) =>
			{
				if (LegacyPluginHelper.TryGetLegacyView(viewModel, out var legacyView) && legacyView is UIElement element)
					return element;

				return previousFunc(viewModel, displayLocation, context);
			};
		}

		private static List<Type> viewTypesIstances;

		private static void Instance_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Reset:
					viewTypesIstances = new List<Type>(getTypes(Caliburn.Micro.AssemblySource.Instance));
					break;
				case NotifyCollectionChangedAction.Add:
					if (e.NewItems != null)
						viewTypesIstances.AddRange(getTypes(e.NewItems.OfType<Assembly>()));
					break;
			}
		}

		private static IEnumerable<Type> getTypes(IEnumerable<Assembly> assemblyList)
		{
			return assemblyList.SelectMany((assembly) => assembly.GetExportedTypes(), (assembly, type) => type);
		}

		private static bool m_AlreadyReportingException = false;

		[Export(typeof(ShowSelectPathDialog))]
		public static SelectedPathDialogResult ShowSelectPathDialog(SelectPathDialogOptions options)
		{
			SelectPathDialogMode mode = options.Mode;
			string title = options.Title;
			string filter = options.Filter;

			if (IsReady)
			{
				SelectedPathDialogResult result = null;

				Caliburn.Micro.Execute.OnUIThread(() =>
				{
					result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(null, options, null);
				});

				return result;
			}

			Window main = Application.Current != null ? Application.Current.MainWindow : null;

			switch (mode)
			{
				case SelectPathDialogMode.SaveFile:
					var saveFileDialog = new SaveFileDialog()
					{
						Title = title,
						Filter = filter,
						FilterIndex = 0,
						AddExtension = true,
						OverwritePrompt = true
					};

					if (saveFileDialog.ShowDialog(main) == true)
						return new SelectedPathDialogResult(filter, saveFileDialog.FilterIndex, saveFileDialog.FileNames);
					break;

				case SelectPathDialogMode.OpenFile:
				case SelectPathDialogMode.OpenFiles:
					var openFileDialog = new OpenFileDialog()
					{
						Title = title,
						Filter = filter,
						Multiselect = (mode == SelectPathDialogMode.OpenFiles)
					};

					if (openFileDialog.ShowDialog(main) == true)
						return new SelectedPathDialogResult(filter, openFileDialog.FilterIndex, openFileDialog.FileNames);
					break;

				case SelectPathDialogMode.SelectFolder:
					var folderBrowserDialog = new FolderBrowserDialog()
					{
						Description = title,
						UseDescriptionForTitle = true,
					};

					if (folderBrowserDialog.ShowDialog(main) == true)
						return new SelectedPathDialogResult(filter, -1, new string[] { folderBrowserDialog.SelectedPath });
					break;
			}

			return new SelectedPathDialogResult(filter);
		}

		[Export(typeof(ShowMessageBox))]
		private static MessageBoxResult ShowMessageBox(string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK)
		{
			if (IsReady)
			{
				MessageBoxResult result = MessageBoxResult.None;

				Caliburn.Micro.Execute.OnUIThread(() =>
				{
					result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, title, buttons, image, defaultResult, (object)null);
				});

				return result;
			}
			else
			{
				if (Application.Current != null && Application.Current.MainWindow != null)
					return MessageBox.Show(Application.Current.MainWindow, message, title, buttons, image, defaultResult, GetMessageBoxOptions(System.Globalization.CultureInfo.CurrentCulture, MessageBoxOptions.None));
				else
					return MessageBox.Show(message, title, buttons, image, defaultResult, GetMessageBoxOptions(System.Globalization.CultureInfo.CurrentCulture, MessageBoxOptions.None));
			}
		}

		[Export(typeof(ShowLoginBox))]
		private static MessageBoxResult ShowLoginBox()
		{
			MessageBoxResult result = MessageBoxResult.None;

			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowLoginBox();
			});
			return result;
		}

		[Export(typeof(ShowCheckLicenseBox))]
		private static CheckLicenseBoxReturn ShowCheckLicenseBox()
		{
			CheckLicenseBoxReturn result = new CheckLicenseBoxReturn();

			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowCheckLicenseBox();
			});
			return result;
		}

		[Export(typeof(ShowExceptionBox))]
		private static void ShowExceptionBox(Exception ex, string title = null, string message = null)
		{
			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowExceptionBox(ex, title, message);
			});
		}

		[Export(typeof(ShowLicenseBox))]
		private static LicenseBoxReturn ShowLicenseBox(out string unlockCode)
		{
			LicenseBoxReturn LR = LicenseBoxReturn.NotAuthenticated;
			unlockCode = "";
			string tmp = "";
			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				LR = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowLicenseBox(out tmp);
			});

			unlockCode = tmp;
			return LR;
		}

		[Export(typeof(ShowAcceptNewLicenseBox))]
		private static AcceptLicenseBoxReturn ShowAcceptNewLicenseBox()
		{
			AcceptLicenseBoxReturn ALR = AcceptLicenseBoxReturn.No;
			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				ALR = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowAcceptNewLicenseBox();
			});
			return ALR;
		}


		[Export(typeof(ShowAdvancedMessageBox))]
		private static AdvancedMessageBoxResult ShowAdvancedMessageBox(string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK)
		{
			AdvancedMessageBoxResult result = default(AdvancedMessageBoxResult);

			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowAdvancedMessageBox(null, message, title, buttons, image, defaultResult, null);
			});
			return result;
		}

		[Export(typeof(ShowAutoUpdateMessageBox))]
		private static AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<IVersionDetails> versions)
		{
			AutoUpdateMessageBoxResult result = AutoUpdateMessageBoxResult.Yes;

			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowAutoUpdateMessageBox(versions);
			});
			return result;
		}

		[Export(typeof(ShowUpgradeTo30MessageBox))]
		private static UpgradeTo30MessageBoxResult ShowUpgradeTo30MessageBox(IEnumerable<VersionDetails> versions)
		{
			UpgradeTo30MessageBoxResult result = UpgradeTo30MessageBoxResult.Yes;

			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowUpgradeTo30MessageBox(versions);
			});
			return result;
		}

		[Export(typeof(ShowDesynchWindow))]
		private static void ShowDesynchWindow(object item, string title = null)
		{
			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowDesynchWindow(null, item, title);
			});
		}

		[Export(typeof(ShowDesyncMessageBox))]
		private static AdvancedMessageBoxResult ShowDesyncMessageBox(string message, string title = null, MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK)
		{
			AdvancedMessageBoxResult result = default(AdvancedMessageBoxResult);

			Caliburn.Micro.Execute.OnUIThread(() =>
			{
				result = Caliburn.Micro.IoC.Get<IWindowManagerEx>().ShowDesyncMessageBox(null, message, title, AdvancedMessageBoxButton.OkDisable, image, defaultResult, null);
			});
			return result;
		}

		private static MessageBoxOptions GetMessageBoxOptions(System.Globalization.CultureInfo culture, MessageBoxOptions options = MessageBoxOptions.None)
		{
			if (culture.TextInfo.IsRightToLeft)
			{
				return MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading | options;
			}
			return options;
		}

		private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			e.Handled = true;

			if (!m_UnhandledDispatcherExceptionSignaled)
			{
				m_UnhandledDispatcherExceptionSignaled = true;

				ReportException(e.Exception, string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.UnhandledDispatcherExceptionFormat), sender));
				Shutdown(2, true);
			}
		}

		private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception exception = e.ExceptionObject is Exception ? (Exception)e.ExceptionObject : new InvalidOperationException("Unable to identify the " + (e.IsTerminating ? "terminating" : string.Empty) + "exception");
			ReportException(exception, string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.UnhandledAppDomainExceptionFormat), sender));
			Shutdown(6, true);
		}

		private static void OnDragDropManagerUnhandledException(object sender, UnhandledDragDropExceptionEventArgs e)
		{
			if (!e.Handled)
			{
				e.Handled = true;

				ReportException(e.Exception, string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.UnhandledDragDropExceptionFormat), sender));
				Shutdown(7, true);
			}
		}

		private static void OnOperationExecuteUnhandledException(object sender, DalroVio.Audio.Windows.EntityUnhandledExceptionEventArgs args)
		{
			Caliburn.Micro.Execute.OnUIThread(delegate
			{
				args.Handled = true;
				ReportException(args.Exception, string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.UnhandledOperationExceptionFormat), sender));
				Shutdown(5, true);
			});
		}

		private void DisplayRootView()
		{
			var windowManager = Caliburn.Micro.IoC.Get<IWindowManagerEx>();
			var splashScreen = Caliburn.Micro.IoC.Get<ISplashScreen>();
			var shell = Caliburn.Micro.IoC.Get<IShell>();
			var viewAware = (Caliburn.Micro.IViewAware)shell;

			EventHandler<Caliburn.Micro.ViewAttachedEventArgs> viewAttached = null;
			viewAttached = (s, e) =>
			{
				((Caliburn.Micro.IViewAware)s).ViewAttached -= viewAttached;

				if (e.View is Window)
					Application.Current.MainWindow = (Window)e.View;

				var element = e.View as FrameworkElement;
				var shellWindow = element.FindUp<Window>(null, -1).First();

				double maximumScreenHeightValue = SystemParameters.VirtualScreenHeight - 40.0;
				double maximumScreenWidthValue = SystemParameters.VirtualScreenWidth - 20.0;

				var point = Armonia.Properties.Settings.Default.WindowMainLocation;
				if ((point.X > maximumScreenWidthValue) || (point.Y > maximumScreenHeightValue))
				{
					point = new System.Windows.Point(0.0, 0.0);
				}

				shellWindow.ApplyScreenSettings(new WindowScreenSettings(Armonia.Properties.Settings.Default.WindowMainState, point, Armonia.Properties.Settings.Default.WindowMainSize));

				EventHandler closed = null;
				closed = (sender, args) =>
				{
					Window window = (Window)sender;
					window.Closed -= closed;

					WindowScreenSettings settings = window.GetScreenSettings();
					Armonia.Properties.Settings.Default.WindowMainState = settings.State;
					Armonia.Properties.Settings.Default.WindowMainLocation = settings.Location;
					Armonia.Properties.Settings.Default.WindowMainSize = settings.Size;
				};

				shellWindow.Closed += closed;
			};
			viewAware.ViewAttached += viewAttached;

			windowManager.ShowWindowSequence(new object[] { splashScreen, shell }, false, null);
		}

		[Export(typeof(ShowStatusMessage))]
		private static void ShowStatusMessage(DalroVio.Diagnostics.Logging.LogMessageType type, string message, params object[] args)
		{
			var messageStatus = Caliburn.Micro.IoC.Get<MessageStatus.ViewModel>();
			if (messageStatus.IsLocalized(x => x.Message))
				messageStatus.UnsetLocalized(x => x.Message);

			messageStatus.Message = string.Format(message, args);
		}

		[Export(typeof(ShowDesyncBehavior))]
		private static void ShowDesyncBehavior(bool show, LocalizationSource source, string key, params object[] args)
		{
			var desyncBehavior = Caliburn.Micro.IoC.Get<DesynchAction.ViewModel>();
			desyncBehavior.ShowMessage = show;

			desyncBehavior.SetLocalized((x) => x.Message, source, key, null, args);
		}

		[Export(typeof(ShowLocalizedStatusMessage))]
		private static void ShowLocalizedStatusMessage(DalroVio.Diagnostics.Logging.LogMessageType type, LocalizationSource source, string key, params object[] args)
		{
			var messageStatus = Caliburn.Micro.IoC.Get<MessageStatus.ViewModel>();
			messageStatus.SetLocalized(x => x.Message, source, key, null, args);
		}

		[Export(typeof(ShowLocalizedDownloadStatusMessage))]
		private static void ShowLocalizedDownloadStatusMessage(bool downloadInProgress, bool downloadIsIndeterminate, int downloadPercentage, LocalizationSource source, string key, params object[] args)
		{
			var downloadStatus = Caliburn.Micro.IoC.Get<DownloadStatus.ViewModel>();
			downloadStatus.SetLocalized(x => x.DownloadMessage, source, key, null, args);

			downloadStatus.DownloadInProgress = downloadInProgress;
			downloadStatus.DownloadPercentage = downloadPercentage;
			downloadStatus.DownloadIsIndeterminate = downloadIsIndeterminate;
		}

		private static void OnPluginActivating(object sender, PluginActivatingEventArgs e)
		{
			lock (m_AssemblySourceSyncRoot)
			{
				var assembly = Assembly.Load(e.Token.AssemblyFullName);
				if (!Caliburn.Micro.AssemblySource.Instance.Contains(assembly))
				{
					Caliburn.Micro.AssemblySource.Instance.Add(assembly);
					AssemblyCatalog assemblyCatalog = new AssemblyCatalog(assembly);
					((AggregateCatalog)m_Bootstrapper.m_Container.Catalog).Catalogs.Add(assemblyCatalog);
				}
			}
		}

		private static string m_PluginsConfigurationFilePath;
		private static string m_GuidRegisterFilePath;
		private CompositionContainer m_Container;
		private Host m_Host;
		private ILogService m_LogService;
		private INotificationProvider m_notificationProvider;
		private Caliburn.Micro.IEventAggregator _mEventAggregator;
		private AutoTester m_autoTester = null;

		protected override void Configure()
		{
			AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
			Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
			DragDropManager.UnhandledException += OnDragDropManagerUnhandledException;

			m_LogService = LogService.Instance;

			m_notificationProvider = (App)Application.Current;

			string[] args = System.Environment.GetCommandLineArgs();
			var indexOf = IListExtensions.IndexOf<string>(args, (elem) => elem.Equals("--autotest"));

			if (indexOf >= 0 && (indexOf + 1) < args.Length && System.IO.File.Exists(args[indexOf + 1]))
			{
				m_autoTester = new Armonia.AutoTest.AutoTester(args[indexOf + 1]);
            }

			m_Host = new Host(m_LogService, FileTypeManager.Default);

			if (m_autoTester != null)
				m_autoTester.SetHost(m_Host);

			m_PluginsConfigurationFilePath = System.IO.Path.Combine(m_Host.AppDataDirectory, System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".plugins");
			m_GuidRegisterFilePath = System.IO.Path.Combine(m_Host.AppDataDirectory, System.Reflection.Assembly.GetEntryAssembly().GetName().Name + ".panes");

			_mEventAggregator = new Caliburn.Micro.EventAggregator();

			ConfigureServiceProvider();
			
			DalroVio.MVVM.Windows.Conventions.Apply();

			Caliburn.Micro.Execute.OnUIThread
			(
				() => DalroVio.MVVM.ICultureHostExtensions.SyncWithCultureHost(Dispatcher.CurrentDispatcher, CultureHost.Instance)
			);

			((App)Application.Current).StartupNextInstance += OnStartupNextInstance;

			m_Bootstrapper = this;
		}

		private void ConfigureServiceProvider()
		{
			m_Container = new CompositionContainer(
				new AggregateCatalog(
					new AggregateCatalog(Caliburn.Micro.AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>())
				)
			);

			var batch = new CompositionBatch();

			batch.AddExportedValue(m_Container);
			batch.AddExportedValue<ILogService>(m_LogService);
			batch.AddExportedValue<IComponentContainerStatusConverter>(new ComponentContainerStatusConverter());
			batch.AddExportedValue<ICultureHost>(CultureHost.Instance);
			batch.AddExportedValue<IHostApplication>(m_Host);
			batch.AddExportedValue<IAudioPluginHost>(m_Host);
			batch.AddExportedValue<IPluginHost>(m_Host);
			batch.AddExportedValue<ISupportDataMining>(m_Host);
			batch.AddExportedValue<INetworkSettingsHost>(m_Host);
			batch.AddExportedValue<DalroVio.Entities.Interfaces.IEntityModelPluginHost>(m_Host);
			batch.AddExportedValue<IProvideSmaartCommunicationManager>(m_Host);
			batch.AddExportedValue<Host>(m_Host);
			batch.AddExportedValue<DalroVio.Interfaces.IApplicationInfo>(m_Host.Info);
			batch.AddExportedValue<IFileTypeManager>(FileTypeManager.Default);
			batch.AddExportedValue<ILogWriterManager>(LogService.Instance._Manager);
			batch.AddExportedValue<INotificationProvider>(m_notificationProvider);
			batch.AddExportedValue<IProvideCustomCurves>(m_Host);
			batch.AddExportedValue<IProvidePresetsDirectory>(m_Host);
			batch.AddExportedValue<IExceptionHandler>(m_Host);
			batch.AddExportedValue<ITrackedEventHandler>(m_Host);
			batch.AddExportedValue<IOemLicenceHost>(m_Host);
			batch.AddExportedValue<IHostAutoUpdater>(m_Host);
			batch.AddExportedValue<DalroVio.Interfaces.IProvideSessionId>(m_Host);
			batch.AddExportedValue<DalroVio.Audio.Entities.Interfaces.IProvideSpeakerMateSettings>(m_Host);
			// What happens to a device's values that differ from the project's (the system-mode manager and the operator view set it)
			batch.AddExportedValue<DalroVio.MVVM.Interfaces.IDesynchHandler>(new Armonia.Model.DesynchHandler());
			// The program's events: the audio system monitors itself and its entities through this manager
			batch.AddExportedValue<DalroVio.Events.IEventManager>(DalroVio.Events.Manager.EventManager.Istance);
			// The system and project modes (offline, emulation, deployed; installation or touring project)
			batch.AddExportedValue<DalroVio.Audio.Entities.Interfaces.IProvideSystemMode>(Armonia.Model.SystemModeManager.Instance);
			batch.AddExportedValue<DalroVio.Audio.Entities.Interfaces.IProvideProjectMode>(Armonia.Model.SystemModeManager.Instance);


			if (m_autoTester != null)
				batch.AddExportedValue<IAutoTestLogger>(AutoTestLogger.GetInstance());

			batch.AddExportedValue<ILicenseService>(LicenseService.Default);
			batch.AddExportedValue<Caliburn.Micro.IEventAggregator>(_mEventAggregator);

			m_Container.Compose(batch);
		}

		protected override object GetInstance(Type service, string key)
		{
			if (typeof(ILogService) == service)
				return m_LogService;

			if (typeof(IModificationManager) == service)
				return m_Host.AudioSystem.ModificationManager;

			if (typeof(ICommunicationManager) == service)
				return m_Host.AudioSystem.CommunicationManager;

			var contractName = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(service) : key;

			var exports = m_Container.GetExportedValues<object>(contractName);
			if (exports.Any())
			{
				var result = exports.First();

				if (result is ExportedDelegate && service != typeof(ExportedDelegate))
					return ((ExportedDelegate)result).CreateDelegate(service);

				return result;
			}
			throw new Exception(string.Format("Could not locate any instances of contract {0}", contractName));
		}

		protected override IEnumerable<object> GetAllInstances(Type service)
		{
			return m_Container.GetExportedValues<object>(AttributedModelServices.GetContractName(service));
		}

		protected override void BuildUp(object instance)
		{
			AttributedModelServices.SatisfyImportsOnce(m_Container, instance);
		}

		protected override void OnStartup(object sender, StartupEventArgs e)
		{
			var app = (App)Application.Current;
			if (app.IsFirstInstance)
			{
				// The startup licence box comes first (Armonia.UI.ViewModels's CheckLicense: a trial user waits its countdown, a
				// registered user signs in); a box closed without either ends the program.
				var licence = ShowCheckLicenseBox();
				if (licence == null || !(licence.IsTrial || licence.IsValid()))
				{
					Shutdown(0, false);
					return;
				}

				m_Host.OnStartup(e.Args);

				m_Host.AudioSystem.OperationExecuteUnhandledException += OnOperationExecuteUnhandledException;

				// The audio system starts offline; the installation-system discovery starts with it
				Armonia.Model.SystemModeManager.Instance.Init();

				// The events raised and cleared go to the online events service in batches, for each subscribed target
				Armonia.Model.EventNotification.EventNotificationManager.Instance.StartMonitoring(DalroVio.Events.Manager.EventManager.Istance);

				DalroVio.Plugins.PluginManager.Startup(m_PluginsConfigurationFilePath);

				// The legacy features' and plug-ins' panes keep their ids from one session to the next
				LegacyPluginHelper.LoadGuidRegister(m_GuidRegisterFilePath);
				LegacyPluginHelper.Initialize(m_Host, Caliburn.Micro.IoC.Get<IShell>());

				DisplayRootView();
			}
			else
				Shutdown(3, true);
		}

		private void OnStartupNextInstance(object sender, StartupNextInstanceEventArgs e)
		{
			IShell shell = Caliburn.Micro.IoC.Get<IShell>();
			shell.Activate();

			m_LogService.WriteInformation("Launched another instance of the '{0}' application (args: {1})", m_Host.Name, e.Args.ToSequenceString(" "));

			if (m_Host != null)
			{
				var fileName = e.Args != null ? e.Args.FirstOrDefault() : null;
				if (string.IsNullOrEmpty(fileName))
					return;

				if (!m_Host.Started)
					return;

				var messageBox = Caliburn.Micro.IoC.Get<ShowMessageBox>();
				if (messageBox(string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ConfirmOpenFileFormat), e.Args[0]), LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.OpenFileQuestion), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
					Caliburn.Micro.IoC.Get<IAudioSystemManagementService>().LoadAudioSystemStatus(fileName);
			}
		}

		protected override void OnExit(object sender, EventArgs e)
		{
			DalroVio.Plugins.PluginManager.Shutdown(m_PluginsConfigurationFilePath);
			LegacyPluginHelper.SaveGuidRegister(m_GuidRegisterFilePath);

			base.OnExit(sender, e);

			if (m_Host != null)
				m_Host.OnExit(m_ExitCode, IsShutdownForceful);
		}
	}
}
