/*
 * Drives a Caliburn.Micro WPF bootstrapper through a fixed configuration order: application info,
 * logging, assembly source and view locator, host with before/after hooks, a MEF-backed service
 * provider composed in two batches, conventions, and the next-instance handler. Caliburn's
 * instance lookups and build-up go to that service provider, and each throws if it has not yet
 * been created. On startup, a duplicate instance is refused with exit code 3 and a forceful
 * shutdown. Otherwise the host starts with the command-line arguments before the root view is
 * shown. The static Shutdown records the exit code and forcefulness, which OnExit later passes to
 * the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Plugins;
using DalroVio.Utilities;
using DalroVio.Windows;
using DalroVio.Windows.InstanceAware;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.MVVM.Windows
{
    public abstract partial class Bootstrapper<TRootModel, THost> : Bootstrapper<TRootModel>, IMainThreadExecutor where TRootModel : IActivate where THost : IHostApplication
    {
        /// <summary>
        /// Configure calls each of these once, in the order app info, log writer manager, host.
        /// </summary>
        protected abstract IApplicationInfo InitializeAppInfo();
        protected abstract THost InitializeHost();
        protected abstract ILogWriterManager InitializeLogWriterManager();

        protected IApplicationInfo AppInfo { get; private set; }

        /// <summary>
        /// Static so the static Shutdown can record it; it stays 0 unless Shutdown is called, and
        /// OnExit hands it to the host.
        /// </summary>
        protected static int ExitCode { get; private set; }

        protected THost Host { get; private set; }

        /// <summary>
        /// True only after a Shutdown call with isForceful set, as on the duplicate-instance path.
        /// </summary>
        public static bool IsShutdownForceful { get; private set; }

        protected PIoCServiceProvider ServiceProvider { get; private set; }

        #region Events & Handlers
        #region Overrides

        protected override void OnExit(object sender, EventArgs e)
        {
            base.OnExit(sender, e);
            // Base exit handling runs first; the host is then told the recorded code and
            // forcefulness, and Host may still be null here.
            Host?.OnExit(ExitCode, IsShutdownForceful);
        }

        protected virtual void OnInnerStartup(object sender, System.Windows.StartupEventArgs e)
        {
            // By default shows the root view through Caliburn's base OnStartup; the splash-screen
            // variant overrides this.
            base.OnStartup(sender, e);
        }

        protected virtual void OnStartingUp(object sender, System.Windows.StartupEventArgs e)
        {
            if (Host == null)
            {
                throw new InvalidOperationException("Host not initialized on startup");
            }

            Host.OnStartup(e.Args);
        }

        /// <summary>
        /// Sealed so the duplicate-instance check always runs first. A refused startup shuts down
        /// without starting the host or showing a view; otherwise the host starts and then the view
        /// is shown.
        /// </summary>
        protected sealed override void OnStartup(object sender, System.Windows.StartupEventArgs e)
        {
            if (!CanStartup(sender, e, out int exitCode))
            {
                Shutdown(exitCode, true);
                return;
            }

            OnStartingUp(sender, e);
            OnInnerStartup(sender, e);
        }
        #endregion Overrides

        #region Custom    ///IAmInstanceAware
        /// <summary>
        /// Runs when another instance is launched. Once the host has started, it reactivates the
        /// existing root model instead of opening anything new. Before that, the launch is only
        /// logged as a warning.
        /// </summary>
        protected virtual void OnStartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            var host = Host;
            if (host == null || !host.Started || AppInfo == null)
            {
                LogManager.WriteWarning("Launched another instance of the '{0}' application (args: {1}) but the host was not started yet so it will be ignored.", AppInfo?.Name, e.Args.ToSequenceString(" "));
                return;
            }

            var rootModel = IoC.Get<TRootModel>();
            rootModel.Activate();

            LogManager.WriteInformation("Launched another instance of the '{0}' application (args: {1})", AppInfo.Name, e.Args.ToSequenceString(" "));
        }
        #endregion Custom
        #endregion Events & Handlers

        #region Configure          ///Container (Mef, Ioc)
        /// <summary>
        /// Builds the container over the current assembly-source catalogs, then composes the base
        /// exports. ConfigureServiceProviderBatch requires the host and configured logging, so this
        /// must follow host creation.
        /// </summary>
        [MemberNotNull(nameof(ServiceProvider))]        // Mark ServiceProvider property as "non-null after the method" is called for the compiler above
        private void configureServiceProvider()
        {
            ServiceProvider = new PIoCServiceProvider(GetCompositionCatalogs());

            var batch = new CompositionBatch();
            ConfigureServiceProviderBatch(batch);
            ServiceProvider.Container.Compose(batch);
        }

        /// <summary>
        /// Composes a second batch after the first is already in the container; by default it adds
        /// nothing.
        /// </summary>
        private void configureIoCDependantServiceProvider()
        {
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("Service provider not initialized");
            }

            CompositionBatch batch = new();
            ConfigureIoCDependantServiceProviderBatch(batch);
            ServiceProvider.Container.Compose(batch);
        }

        protected virtual void ConfigureIoCDependantServiceProviderBatch(CompositionBatch batch) { }

        /// <summary>
        /// Exports the bootstrapper as IMainThreadExecutor, the service provider and its container,
        /// the log writer manager, the app info, and the host both as IHostApplication and as
        /// THost. Overrides should call the base. It throws unless the provider, host and logging
        /// are ready, which Configure's order provides.
        /// </summary>
        protected virtual void ConfigureServiceProviderBatch(CompositionBatch batch) ///==> To be Child-class implemented (Optional)
        {
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("ServiceProvider not initialized");
            }

            if (Host == null)
            {
                throw new InvalidOperationException("Host not initialized");
            }

            if (!LogManager.IsConfigured)
            {
                throw new InvalidOperationException("LogManager not configured");
            }

            batch.AddExportedValue(this as IMainThreadExecutor);
            batch.AddExportedValue(ServiceProvider);
            batch.AddExportedValue(ServiceProvider.Container);
            batch.AddExportedValue(LogManager.WriterManager);
            batch.AddExportedValue<IHostApplication>(Host);
            batch.AddExportedValue(AppInfo);
            batch.AddExportedValue(Host);
        }
        #endregion Configure

        #region Runtime
        /// <summary>
        /// Caliburn routes its IoC calls to these overrides; each throws until Configure creates
        /// the service provider.
        /// </summary>
        protected override void BuildUp(object instance)
        {
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("ServiceProvider not initialized");
            }

            ServiceProvider.BuildUp(instance);
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("ServiceProvider not initialized");
            }

            return ServiceProvider.GetAllInstances(service);
        }

        protected virtual IEnumerable<ComposablePartCatalog> GetCompositionCatalogs()
        {
            // A lazy projection that creates one AssemblyCatalog per assembly in the source when
            // the provider enumerates it; plugin assemblies are added to the catalog later.
            return AssemblySource.Instance.Select(x => new AssemblyCatalog(x));
        }

        protected override object GetInstance(Type service, string key)
        {
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("ServiceProvider not initialized");
            }

            return ServiceProvider.GetInstance(service, key);
        }

        protected virtual void InitializeRuntime()
        {
            // The assembly source is filled first, then the view-locator and message-attach setup
            // helpers run.
            initializeAssemblySource();
            ViewLocatorHelper.InitializeViewLocator();
            FrameworkExtensions.Message.Attach.AllowXamlSyntax(false);
        }


        protected virtual bool CanStartup(object sender, System.Windows.StartupEventArgs e, out int exitCode)
        {
            // Only an InstanceAwareApplication that is not the first instance is refused, with
            // exit code 3; any other application type passes with 0.
            InstanceAwareApplication application = Application as InstanceAwareApplication;
            if (application != null && !application.IsFirstInstance)
            {
                exitCode = 3; // Duplicate-Instance
                return false;
            }

            exitCode = 0; 
            return true;
        }

        public static void Shutdown(int exitCode, bool isForceful)
        {
            // Records the code and forcefulness before asking the UI thread to shut down, so
            // OnExit can pass them to the host; callable from any thread. If Application.Current
            // is null, nothing shuts down.
            IsShutdownForceful = isForceful;
            ExitCode = exitCode; // need to switch to UI thread to shut down
            Execute.OnUIThread(() => System.Windows.Application.Current?.Shutdown(exitCode));
        }

        public void ExecuteOnMainThread(Action action)
        {
            // Lets consumers of the exported IMainThreadExecutor marshal work to the UI thread.
            Execute.OnUIThread(action);
        }

        ///Called in the child-class (App) through BootStrapper constructor
        protected Bootstrapper() { }
        #endregion this

        #region Configure Caller
        [MemberNotNull(nameof(ServiceProvider), nameof(Host))] // Mark ServiceProvider property as "non-null after the method" is called for the compiler above
        protected sealed override void Configure()
        {
            BeforeConfigure();

            AppInfo = InitializeAppInfo();
            LogManager.Configure(InitializeLogWriterManager());
            InitializeRuntime();

            BeforeHostInit();
            Host = InitializeHost();
            AfterHostInit();

            configureServiceProvider();
            configureIoCDependantServiceProvider();

            Conventions.Apply();

            // Next-instance launches are handled only when the application is instance aware.
            if (Application is InstanceAwareApplication app)
            {
                app.StartupNextInstance += OnStartupNextInstance;
            }

            AfterConfigure();
        }

        protected virtual void AfterConfigure() {  }
        protected virtual void AfterHostInit() {  }
        protected virtual void BeforeConfigure() {  }
        protected virtual void BeforeHostInit() {  }
        #endregion Configure Caller

        private void initializeAssemblySource()
        {
            // Uses the same lock as plugin activation and adds each assembly only once.
            lock (AssemblySource.Instance)
            {
                foreach (var assembly in GetAssembliesForAssemblySource())
                {
                    if (!AssemblySource.Instance.Contains(assembly))
                    {
                        AssemblySource.Instance.Add(assembly);
                    }
                }
            }
        }

        ///Given by overriden virtual method in the child-class "App.cs" to specify
        /// which assemblies to add to the assembly source
        protected virtual IEnumerable<Assembly> GetAssembliesForAssemblySource()
        {
            return getMvvmAssemblies();
        }

        private IEnumerable<Assembly> getMvvmAssemblies()
        {
            // Every loaded assembly in the app domain that carries MVVMAssemblyAttribute; dynamic
            // assemblies are skipped.
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.HasCustomAttribute<MVVMAssemblyAttribute>());
        }
    }
}
