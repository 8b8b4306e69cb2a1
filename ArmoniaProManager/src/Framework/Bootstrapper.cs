/*
 * Acts as the Caliburn.Micro bootstrapper that sets up and runs the WPF application with the
 * IShell root. The static constructor registers the view assemblies, a view locator that also
 * searches base types, and the context-menu service. Configure then hooks the unhandled-exception
 * handlers, creates the Host and composes the MEF container, and finally sets m_Bootstrapper so
 * that IsReady turns true. After that, GetInstance, GetAllInstances and BuildUp answer Caliburn's
 * IoC from that container. OnStartup asks for a vendor licence before it starts the host and
 * plugins and shows the splash screen and shell. Shutdown records the exit code and forcefulness,
 * and OnExit hands them to the host.
 */
using ArmoniaProManager.Licence.Dialog;
using ArmoniaProManager.Localization;
using ArmoniaProManager.Model;
using Caliburn.Micro;
using DalroVio;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Status.Converters;
using DalroVio.Controls.DragDrop;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.UI.Shell;
using DalroVio.UI.SplashScreen;
using DalroVio.Windows;
using DalroVio.Windows.Dialogs;
using DalroVio.Windows.Globalization;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Extensions;
using IWindowManagerEx = DalroVio.MVVM.Windows.Interfaces.IWindowManagerEx;
using IComponentContainerStatusConverter = DalroVio.Audio.Entities.Interfaces.IComponentContainerStatusConverter;
using ShowLocalizedDownloadStatusMessage = Armonia.UI.ShowLocalizedDownloadStatusMessage;
using StartupEventArgs = System.Windows.StartupEventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace ArmoniaProManager.Framework {

    /// <summary>
    /// Bootstrapper is the composition root of the application.
    /// </summary>
    public class Bootstrapper : Bootstrapper<IShell>
    {
        /// <summary>
        /// Set only at the end of Configure, after the container is composed, so IsReady means
        /// IoC.Get can be answered; until then the dialog helpers fall back to stock WPF dialogs.
        /// </summary>
        private static Bootstrapper m_Bootstrapper;
        /// <summary>
        /// Written by Shutdown and passed to Host.OnExit in OnExit; if the application closes
        /// without Shutdown, it stays false and m_ExitCode stays 0.
        /// </summary>
        private static bool m_IsShutdownForceful;
        private static int m_ExitCode;
        /// <summary>
        /// Latches the first dispatcher exception so that later ones, raised while shutting down,
        /// are swallowed without another report or Shutdown call.
        /// </summary>
        private static bool m_UnhandledDispatcherExceptionSignaled;      
        private CompositionContainer m_Container;
        private Host m_Host;               
        private LogService m_LogService;

        /// <summary>
        /// Gets a value indicating whether Caliburn.Micro.IoC is ready.
        /// </summary>        
        public static bool IsReady {
            get { return (m_Bootstrapper != null); }
        }

        /// <summary>
        /// Runs once, before the first instance is built or any static member is used, so the
        /// assembly list and view locator are in place before Configure and any view lookup.
        /// </summary>
        static Bootstrapper()
        {
            InitializeAssemblySource();
            ConfigureConventionManager();
            ConfigureViewLocator();
            ConfigureServices();      
        }

        private static void ConfigureServices()
        {
            Armonia.Framework.ContextMenuService.InitializeWithViewModelBinder();
        }

        private static void InitializeAssemblySource()
        {
            // The shell view model and its view come from two different assemblies; both must be
            // in AssemblySource for the view locator below and for the MEF catalog built in
            // ConfigureServiceProvider.
            AssemblySource.Instance.Add(typeof(DalroVio.UI.ViewModels.Shell.Shell).Assembly);
            AssemblySource.Instance.Add(typeof(DalroVio.UI.Views.Shell.Shell).Assembly);
        }

        internal static void ReportException(Exception exception, string title = null, string message = null)
        {
            // The log entry is the title, a line break, the exception text, a blank line, then the
            // message; a null title or message formats as empty text.
            var descriptor = string.Format("{0}{1}{2}{3}{4}",
                                           title,
                                           Environment.NewLine,
                                           exception,
                                           Environment.NewLine + Environment.NewLine,
                                           message);
            LogService.Instance.WriteError(descriptor);
            // The handlers that call this may run off the UI thread, so the message box is
            // marshalled onto it; the box shows the exception and the message, with the title as
            // its caption.
            Execute.OnUIThread(() => ShowMessageBox((exception + Environment.NewLine + message), title, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK));
        }

        /// <summary>
        /// Shuts the application down with the specified exit code.
        /// </summary>
        internal static void Shutdown(int exitCode, bool isForceful)
        {
            // Stored before Application.Shutdown so that OnExit, which runs during that shutdown,
            // can forward them to the host.
            m_IsShutdownForceful = isForceful;
            m_ExitCode = exitCode;
            System.Windows.Application.Current.Shutdown(exitCode);
        }

        private static void ConfigureConventionManager()
        {
        }

        /// <summary>
        /// Overrides Caliburn.Micro.ViewLocator.LocateTypeForModelType delegate.
        /// By default, Caliburn.Micro tries to locate a matching View for a given ViewModel, expecting that
        /// they both reside in the same assembly.
        /// </summary>
        private static void ConfigureViewLocator()
        {
            // Maps a view model type to its view by full name across all AssemblySource
            // assemblies. Replace changes every "ViewModel", so "A.ViewModels.FooViewModel"
            // becomes "A.Views.FooView". With context "Contextual", the last dot is at index 7 and
            // the name becomes "A.Views" + ".Contextual" + ".FooView" =
            // "A.Views.Contextual.FooView".
            ViewLocator.LocateTypeForModelType = (modelType, displayLocation, context) =>
            {
                // The query is deferred, so the exported types of every assembly are enumerated
                // again on each pass of the loop below.
                var availableTypesFromAssemblies = AssemblySource.Instance.SelectMany(assmebly => assmebly.GetExportedTypes(), (assmebly, type) => new { assmebly, type });
                var matchingtype = modelType;
                Type resultType;

                do
                {
                    string typename = (matchingtype.FullName ?? String.Empty).Replace("ViewModel", "View");

                    if (context != null)
                    {
                        int index = typename.LastIndexOf('.');

                        index = index < 0 ? 0 : index;

                        typename = typename.Substring(0, index) + "." + context + typename.Substring(index);
                    }

                    resultType = availableTypesFromAssemblies.Where(a => a.type.FullName == typename).Select(a => a.type).FirstOrDefault();

                    // Moves to the base type so that a view model without its own view uses its
                    // base's view; the loop stops at the first match or after object, and it
                    // returns null if no name matches.
                    matchingtype = matchingtype.BaseType;
                }
                while (resultType == null && matchingtype != null);

                return resultType;
            };
        }

        /// <summary>
        /// Exported as a ShowSelectPathDialog delegate. It uses the window manager once IsReady,
        /// but a result from it that is canceled or holds no paths falls through to the stock
        /// dialogs below, as it also does before IoC is ready.
        /// </summary>
        [Export(typeof(ShowSelectPathDialog))]
        public static SelectedPathDialogResult ShowSelectPathDialog(SelectPathDialogOptions options)
        {
            SelectPathDialogMode mode = options.Mode;
            String title = options.Title;
            String filter = options.Filter;

            if (IsReady)
            {
                SelectedPathDialogResult result = IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(null,
                                                                                                   options,
                                                                                                   null);
                if (!result.WasCanceled && result.Paths.Count > 0)
                {
                    return result;
                }
            }
            // The owner is null when there is no application or main window yet, and the dialogs
            // then open without an owner.
            Window window = (Application.Current != null) ? Application.Current.MainWindow : null;
            switch (mode)
            {
                case SelectPathDialogMode.SaveFile:
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Title = title;
                    saveFileDialog.Filter = filter;
                    if (saveFileDialog.ShowDialog(window) == true)
                    {
                        return new SelectedPathDialogResult(filter, saveFileDialog.FilterIndex, saveFileDialog.FileNames);
                    }

                    break;
                case SelectPathDialogMode.OpenFile:
                case SelectPathDialogMode.OpenFiles:
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Title = title;
                    openFileDialog.Filter = filter;
                    // OpenFile and OpenFiles share this branch, and only OpenFiles allows
                    // selecting more than one file.
                    openFileDialog.Multiselect = mode == SelectPathDialogMode.OpenFiles;
                    if (openFileDialog.ShowDialog(window) == true)
                    {
                        return new SelectedPathDialogResult(filter, openFileDialog.FilterIndex, openFileDialog.FileNames);
                    }

                    break;
                case SelectPathDialogMode.SelectFolder:
                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
                    {
                        Description = title,
                        UseDescriptionForTitle = true
                    };
                    if (folderBrowserDialog.ShowDialog(window) == true)
                    {
                        // A folder has no filter choice, so the filter index is -1 and the single
                        // selected folder is returned as a one-element path array.
                        return new SelectedPathDialogResult(filter, -1, new string[] { folderBrowserDialog.SelectedPath });
                    }

                    break;
                default:
                    break;
            }
            // Returns a result without paths, never null, when nothing is chosen, so callers can
            // check WasCanceled.
            return new SelectedPathDialogResult(filter);
        }

        /// <summary>
        /// Exported as a ShowMessageBox delegate. It uses the window manager when IsReady;
        /// otherwise it uses MessageBox.Show, owned by the main window if there is one and
        /// ownerless if not. In both fallbacks the current culture's right-to-left options are
        /// applied.
        /// </summary>
        [Export(typeof(ShowMessageBox))]
        private static MessageBoxResult ShowMessageBox(String message,
                                                       String title = null,
                                                       MessageBoxButton buttons = MessageBoxButton.OK,
                                                       MessageBoxImage image = MessageBoxImage.Asterisk,
                                                       MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            if (IsReady)
            {
                return IoC.Get<IWindowManagerEx>().ShowMessageBox(rootViewModel: null,
                                                                  message: message,
                                                                  title: title,
                                                                  buttons: buttons,
                                                                  image: image,
                                                                  defaultResult: defaultResult,
                                                                  context: null);
            }
            if (Application.Current != null && Application.Current.MainWindow != null)
            {
                return MessageBox.Show(Application.Current.MainWindow, message, title, buttons, image, defaultResult, GetMessageBoxOptions(CultureInfo.CurrentCulture));
            }
            return MessageBox.Show(message, title, buttons, image, defaultResult, GetMessageBoxOptions(CultureInfo.CurrentCulture));
        }

        [Export(typeof(ShowAdvancedMessageBox))]
        private static AdvancedMessageBoxResult ShowAdvancedMessageBox(String message,
                                                               String title = null,
                                                               AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.Yes_No,
                                                               MessageBoxImage image = MessageBoxImage.Asterisk,
                                                               AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.No)
        {
            // The result is captured by the closure; Caliburn's Execute.OnUIThread runs the action
            // synchronously, so the value is set before it is returned. Unlike ShowMessageBox,
            // there is no fallback here, so IoC must already be ready.
            AdvancedMessageBoxResult result = AdvancedMessageBoxResult.None;
            Execute.OnUIThread(() =>
            {
                result = IoC.Get<IWindowManagerEx>().ShowAdvancedMessageBox(rootViewModel: null,
                                                                            message: message,
                                                                            title: title,
                                                                            buttons: buttons,
                                                                            image: image,
                                                                            defaultResult: defaultResult,
                                                                            context: null);
            });
            return result;
        }

        [Export(typeof(ShowLocalizedDownloadStatusMessage))]
        private static void ShowLocalizedDownloadStatusMessage(Boolean downloadInProgress,
                                                               Boolean downloadIsIndeterminate,
                                                               Int32 downloadPercentage,
                                                               DalroVio.Globalization.LocalizationSource source,
                                                               String key,
                                                               params object[] args)
        {
            // The download status view model is resolved from IoC on every call; the message is
            // set through localization from source, key and args, and then the progress flag and
            // percentage are copied over.
            ArmoniaProManager.Shell.StatusBar.DownloadStatus.ViewModel viewModel = IoC.Get<ArmoniaProManager.Shell.StatusBar.DownloadStatus.ViewModel>();
            viewModel.SetLocalized(x => x.DownloadMessage,
                                   source,
                                   key,
                                   null,
                                   args);
            viewModel.DownloadInProgress = downloadInProgress;
            viewModel.DownloadPercentage = downloadPercentage;
        }

        private static MessageBoxOptions GetMessageBoxOptions(CultureInfo culture, MessageBoxOptions options = MessageBoxOptions.None)
        {
            // For a right-to-left culture, RightAlign and RtlReading are added to the caller's
            // options; any other culture returns the options unchanged.
            if (culture.TextInfo.IsRightToLeft)
            {
                return System.Windows.MessageBoxOptions.RightAlign | System.Windows.MessageBoxOptions.RtlReading | options;
            }

            return options;
        }

        /// <summary>
        /// Handles the <see cref="Dispatcher.UnhandledException"/> event.
        /// This event notifies applications about background exceptions in the Dispatcher.
        /// </summary>
        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Every dispatcher exception is marked handled so that WPF does not tear the
            // application down itself; only the first one is reported and ends the application
            // with exit code 2.
            e.Handled = true;
            if (!m_UnhandledDispatcherExceptionSignaled)
            {
                m_UnhandledDispatcherExceptionSignaled = true;                

                ReportException(exception: e.Exception,
                                title: string.Format(LocalizationManager.GetResource<string>(ArmoniaProManager.Localization.Helper.LocalizationSource, TextKeys.UnhandledDispatcherExceptionFormat), sender));
                Shutdown(2, true);
            }
        }

        private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, so a non-exception object is wrapped in an
            // InvalidOperationException to keep ReportException's input an Exception; this path
            // exits with code 6.
            Exception exception = (e.ExceptionObject is Exception)
                                  ? (Exception)e.ExceptionObject
                                  : new InvalidOperationException("Unable to identify the " + ((e.IsTerminating) ? "terminating" : String.Empty) + "exception");
            ReportException(exception: exception,
                            title: string.Format(LocalizationManager.GetResource<string>(ArmoniaProManager.Localization.Helper.LocalizationSource, TextKeys.UnhandledAppDomainExceptionFormat), sender));
            Shutdown(6, true);
        }

        private static void OnDragDropManagerUnhandledException(object sender, UnhandledDragDropExceptionEventArgs e)
        {
            // Reports only if no other subscriber has already handled the drag-drop failure, then
            // marks it handled and exits with code 7.
            if (e.Handled == false)
            {
                e.Handled = true;
                ReportException(exception: e.Exception,
                                title: string.Format(LocalizationManager.GetResource<string>(ArmoniaProManager.Localization.Helper.LocalizationSource, TextKeys.UnhandledDragDropExceptionFormat), sender));
                Shutdown(7, true);
            }
        }

        private static void OnOperationExecuteUnhandledException(object sender, EntityUnhandledExceptionEventArgs args)
        {
            // Operations may fail on worker threads, so the handled flag, the report and Shutdown
            // with code 5 all run on the UI thread.
            Execute.OnUIThread(() =>
            {
                args.Handled = true;
                ReportException(exception: args.Exception,
                                title: string.Format(LocalizationManager.GetResource<string>(ArmoniaProManager.Localization.Helper.LocalizationSource, TextKeys.UnhandledOperationExceptionFormat), sender));
                Shutdown(5, true);
            });
        }

        protected override void Configure()
        {
            // Must come first so that every later Execute.OnUIThread call, including the ones in
            // the exception handlers, targets this dispatcher.
            Execute.InitializeWithDispatcher();

            // The .NET framework unhandled exceptions are tracked, too.
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
            // Dispatcher unhandled exception are signaled                       
            System.Windows.Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
            // Catch other eventual unhandled exceptions
            DragDropManager.UnhandledException += OnDragDropManagerUnhandledException;

            // The log service and host have to exist before ConfigureServiceProvider, which reads
            // m_Host.PluginsDirectory and exports both objects.
            m_LogService = LogService.Instance;
            m_Host = new Host(m_LogService);
            // The settings of the vendor data files are kept in the host's application data folder
            DalroVio.ArmoniaProMan.Common.Settings.SettingsManager.Host = m_Host;
            ConfigureServiceProvider();

            Execute.OnUIThread(() =>
            {
                DalroVio.MVVM.ICultureHostExtensions.SyncWithCultureHost(Dispatcher.CurrentDispatcher, CultureHost.Instance);
            });
            ((App)System.Windows.Application.Current).StartupNextInstance += new EventHandler<StartupNextInstanceEventArgs>(OnStartupNextInstance);

            // Set only after the container is composed, so IsReady never reports true while
            // GetInstance would find m_Container null.
            m_Bootstrapper = this;

            Conventions.Apply();
        }

        private void ConfigureServiceProvider()
        {
            // The catalog merges the parts in the host's plugins directory with those in every
            // AssemblySource assembly, so plugins and built-in parts resolve through one
            // container.
            m_Container = new CompositionContainer(new AggregateCatalog(
                                                    new DirectoryCatalog(m_Host.PluginsDirectory),
                                                    new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>())));
            // Prebuilt instances are added directly. The container exports itself, and m_Host is
            // exported under five contracts (IHostApplication, IAudioPluginHost, IPluginHost,
            // IProvidePresetsDirectory and Host), so all of them resolve to the same object.
            CompositionBatch batch = new CompositionBatch();
            batch.AddExportedValue(m_Container);
            batch.AddExportedValue<IComponentContainerStatusConverter>(new ComponentContainerStatusConverter());
            batch.AddExportedValue<DalroVio.MVVM.ILogService>(m_LogService);
            batch.AddExportedValue<Caliburn.Micro.ILog>(m_LogService);
            batch.AddExportedValue<DalroVio.Diagnostics.Logging.ILogWriterManager>(m_LogService._Manager);            
            batch.AddExportedValue<ICultureHost>(CultureHost.Instance);
            batch.AddExportedValue<IHostApplication>(m_Host);
            batch.AddExportedValue<IAudioPluginHost>(m_Host);
            batch.AddExportedValue<DalroVio.Plugins.IPluginHost>(m_Host);
            batch.AddExportedValue<DalroVio.Plugins.IProvidePresetsDirectory>(m_Host);
            batch.AddExportedValue<Host>(m_Host);            
            batch.AddExportedValue<IFileTypeManager>(FileTypeManager.Default);              
            m_Container.Compose(batch);
        }

        protected override object GetInstance(Type service, String key)
        {
            // A non-empty key is used as the contract name as is; otherwise the contract comes
            // from the requested type.
            String contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(service) : key;
            IEnumerable<Object> exports = m_Container.GetExportedValues<Object>(contract);
            // IModificationManager is not resolved from the container; it is always taken from the
            // host's audio system.
            if (typeof(IModificationManager) == service)
            {
                return m_Host.AudioSystem.ModificationManager;
            }
            if (exports.Any())
            {
                Object export = exports.First();
                // Exported static methods arrive as ExportedDelegate; they are converted to the
                // requested delegate type, so IoC.Get<ShowMessageBox>() yields a callable
                // ShowMessageBox. When several exports match, only the first is used.
                if (export is ExportedDelegate && service != typeof(ExportedDelegate))
                {
                    return ((ExportedDelegate)export).CreateDelegate(service);
                }
                return export;
            }
            // Caliburn's IoC.Get therefore throws, rather than returning null, for a contract with
            // no export.
            throw new Exception(String.Format("Could not locate any instances of contract {0}", contract));
        }

        protected override IEnumerable<Object> GetAllInstances(Type service)
        {
            return m_Container.GetExportedValues<object>(AttributedModelServices.GetContractName(service));
        }

        protected override void BuildUp(Object instance)
        {
            // Fills the imports of an object built outside the container, once, without tracking
            // it for recomposition.
            m_Container.SatisfyImportsOnce(instance);
        }
        
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            App app = (App)System.Windows.Application.Current;
            // Only the first instance runs; a second one exits at once with code 3, forceful.
            if (app.IsFirstInstance)
            {
                // The vendor licence comes first: the activation dialog takes a vendor code with its user and
                // password, or a licence file, and the vendor data service confirms it; a dialog closed without
                // a vendor ends the program.
                var vendor = ShowCreateNewVendorDialog();
                if (vendor == null)
                {
                    // Closing the licence dialog without a vendor exits with code 0, not forceful,
                    // before the host is started or any plugin is loaded.
                    Shutdown(0, false);
                    return;
                }
                // The vendor is assigned before Host.OnStartup so the host starts with the licence
                // already set.
                m_Host.Vendor = vendor;

                m_Host.OnStartup(e.Args);

                // All system are ready: subscribe to event handling, load plugins, etc.                
                m_Host.AudioSystem.OperationExecuteUnhandledException += OnOperationExecuteUnhandledException;
                // The operation handler is subscribed before plugins are started, so failures
                // raised during plugin startup are already reported.
                DalroVio.Plugins.PluginManager.Startup(path: null);
                // The window sequence opens only after the host and plugins are up.
                DisplayRootView();
            }
            else
            {
                Shutdown(3, true);
            }
        }

        private void OnStartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            // The existing shell is brought forward; the new instance's arguments are only logged.
            IShell shell = IoC.Get<IShell>();
            shell.Activate();

            LogService.Instance.WriteInformation("Launched another instance of the '{0}' application (args: {1})", m_Host.Name, e.Args.ToSequenceString(" "));
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            // Plugins are stopped and the log is flushed before the base exit logic; the host is
            // told last, with the code and forcefulness that Shutdown recorded.
            DalroVio.Plugins.PluginManager.Shutdown(path: null);
            LogService.Instance.Flush();
            base.OnExit(sender, e);
            // m_Host is null if Configure never reached the host's creation, so the host
            // notification is skipped in that case.
            if (m_Host != null)
            {
                m_Host.OnExit(m_ExitCode, m_IsShutdownForceful);
            }
        }

        private static DalroVio.PrivateSecurity.OemLicense.OemLicense ShowCreateNewVendorDialog()
        {
            // The vendor is returned only when the dialog closes with OK; any other result gives
            // null, which OnStartup treats as a request to exit.
            var dialog = new CreateNewVendorViewModel();
            // The dialog's view is the contextual one (Licence/Dialog/Contextual), here in a window of its own
            IoC.Get<IWindowManagerEx>().ShowDialog(dialog, "Contextual");
            return dialog.Result == MessageBoxResult.OK ? dialog.Vendor : null;
        }

        private static void DisplayRootView()
        {
            IWindowManagerEx wm = IoC.Get<IWindowManagerEx>();
            ISplashScreen splashScreen = IoC.Get<ISplashScreen>();
            IShell screen = IoC.Get<IShell>();
            // The splash screen and the shell are shown one after the other through the window
            // manager, with the splash screen first.
            wm.ShowWindowSequence(new object[] { splashScreen, screen }, false, null);            
        }
    }
}
