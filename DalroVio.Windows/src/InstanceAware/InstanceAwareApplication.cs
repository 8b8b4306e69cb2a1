/*
 * WPF Application base that makes an app aware of other running copies of itself. The constructor
 * builds a web-server instance handler keyed by the entry assembly's Guid attribute, marked as
 * host only for Host awareness. The sealed OnStartup calls the handler's Initialize, records
 * IsFirstInstance, runs the success or failure hook for later instances, and then calls the
 * overridable OnStartup(e, isFirstInstance). Signals from later instances arrive from the handler
 * and are queued onto the Dispatcher. There they raise StartupNextInstance and by default restore
 * and activate MainWindow. OnExit and Dispose both unsubscribe from and dispose the handler.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using WindowsApplication = System.Windows.Application;

namespace DalroVio.Windows.InstanceAware
{
    public abstract partial class InstanceAwareApplication : WindowsApplication, IDisposable
    {
        #region Fields

        /// <summary>
        /// This handler is created once in the constructor and serves both the startup decision and
        /// incoming signals.
        /// </summary>
        private readonly BaseInstanceAwareHandler m_instanceHandler;

        #endregion

        #region Events

        public event EventHandler<StartupNextInstanceEventArgs>? StartupNextInstance;

        #endregion

        #region Properties

        public ApplicationInstanceAwareness Awareness { get; private set; }

        public bool IsFirstInstance { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Awareness defaults to Client, so the handler is created with its host flag false.
        /// </summary>
        protected InstanceAwareApplication(uint serviceHostPort) 
            : this(ApplicationInstanceAwareness.Client, serviceHostPort)
        {
        }

        protected InstanceAwareApplication(ApplicationInstanceAwareness awareness, uint serviceHostPort)
        {
            Awareness = awareness;

            if (OperatingSystem.IsWindows())
            {
                m_instanceHandler = new WebServerInstanceAwareHandler.Windows(awareness == ApplicationInstanceAwareness.Host,
                    getApplicationId(), serviceHostPort);
            }
            else
            {
                m_instanceHandler = new WebServerInstanceAwareHandler(awareness == ApplicationInstanceAwareness.Host, 
                    getApplicationId(), serviceHostPort);
            }

            // The subscription lasts until OnExit or Dispose removes it.
            m_instanceHandler.NewInstanceSignaled += m_instanceHandler_NewInstanceSignaled;
        }

        ~InstanceAwareApplication()
        {
            // The finalizer passes false, so the handler is never touched from the finalizer
            // thread.
            Dispose(false);
        }

        #endregion

        #region Methods

        #region Private Methods

        private void m_instanceHandler_NewInstanceSignaled(object? sender, string[] args)
        {
            // ParameterizedThreadStart serves only as a one-argument delegate type for
            // BeginInvoke; no thread is started.
            var backgroundOperation = new ParameterizedThreadStart((object? obj) =>
            {
                OnStartupNextApplicationInstance((string[]) obj!);
            });

            // BeginInvoke returns at once, so the signalling side does not wait for UI work. The
            // args array is wrapped in an object array as the single delegate argument.
            Dispatcher.BeginInvoke(backgroundOperation, DispatcherPriority.Background, new object[] { args });
        }


        private string getApplicationId()
        {
            // When VisualTreeHelper.IsInDesignMode is true, the executing assembly is used instead
            // of the entry assembly.
            Assembly? assembly = VisualTreeHelper.IsInDesignMode ? Assembly.GetExecutingAssembly() : Assembly.GetEntryAssembly();

            // Without a Guid attribute, GenerateApplicationGuid is called. Its default throws, so
            // the constructor fails unless a subclass overrides it.
            return assembly?.GetCustomAttribute<GuidAttribute>()?.Value ?? GenerateApplicationGuid().ToString();
        }

        private void OnStartupNextApplicationInstance(string[] args)
        {
            // The window is brought forward only if BringToForeground is still true after the
            // StartupNextInstance handlers have run.
            var startupNextApplicationInstanceEventArgs = new StartupNextInstanceEventArgs(args, true);
            OnStartupNextInstance(startupNextApplicationInstanceEventArgs);

            if (startupNextApplicationInstanceEventArgs.BringToForeground && MainWindow != null)
            {
                // A minimized window is restored before Activate so it becomes visible.
                if (MainWindow.WindowState == WindowState.Minimized)
                {
                    MainWindow.WindowState = WindowState.Normal;
                }

                MainWindow.Activate();
            }
        }

        #endregion

        #region Protected Methods

        protected virtual Guid GenerateApplicationGuid()
        {
            throw new UndefinedApplicationGuidException("No application Guid has been defined, " +
                $"either specify a Guid attribute on the entry assembly (executable) or override the " +
                $"GenerateApplicationGuid method in the {GetType()} class");
        }

        protected sealed override void OnExit(ExitEventArgs e)
        {
            // Unsubscribing before Dispose keeps late signals from reaching a handler being torn
            // down.
            m_instanceHandler.NewInstanceSignaled -= m_instanceHandler_NewInstanceSignaled;
            m_instanceHandler.Dispose();

            OnExit(e, IsFirstInstance);
        }

        protected virtual void OnExit(ExitEventArgs e, bool isFirstInstance)
        {
            base.OnExit(e);
        }

        protected sealed override void OnStartup(StartupEventArgs e)
        {
            // Initialize can block for up to the handler's first-instance timeout. The default
            // branch is reached only by a value outside the three results.
            switch (m_instanceHandler.Initialize(e.Args))
            {
                case InstanceInitializationResult.FirstInstanceInitialized:
                    IsFirstInstance = true;
                    break;
                case InstanceInitializationResult.PriorInstanceNotified:
                    IsFirstInstance = false;
                    // The notify hooks run before OnStartup(e, false), so a subclass can react
                    // (for example by shutting down) before normal startup.
                    OnStartupSignaledToPriorApplicationSucceeded();
                    break;
                case InstanceInitializationResult.PriorInstanceNotifyFailed:
                    IsFirstInstance = false;
                    OnStartupSignaledToPriorApplicationFailed();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // base.OnStartup, which raises the Startup event, runs only if the override of
            // OnStartup(e, isFirstInstance) calls its base.
            OnStartup(e, IsFirstInstance);
        }

        protected virtual void OnStartup(StartupEventArgs e, bool isFirstInstance)
        {
            base.OnStartup(e);
        }

        protected virtual void OnStartupNextInstance(StartupNextInstanceEventArgs e)
        {
            StartupNextInstance?.Invoke(this, e);
        }

        protected virtual void OnStartupSignaledToPriorApplicationFailed() { }

        protected virtual void OnStartupSignaledToPriorApplicationSucceeded() { }

        /// <summary>
        /// Releases the instance handler (its locks and notifier) when called from Dispose; the
        /// handler ignores a second release after OnExit.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is done, because the handler is another managed object.
            if (disposing)
            {
                m_instanceHandler.NewInstanceSignaled -= m_instanceHandler_NewInstanceSignaled;
                m_instanceHandler.Dispose();
            }
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed since the handler has already been released.
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion
    }
}
