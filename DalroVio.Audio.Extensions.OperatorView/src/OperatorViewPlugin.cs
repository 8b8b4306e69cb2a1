/*
 * Host plugin that shows an operator view pane and an options group while the project is not in
 * multimedia mode, and removes them when it is. OnActivate subscribes to project mode changes,
 * applies the current mode and registers the generic tools in the toolbox. One static OvWebWorker
 * runs the web server. It starts on activation when configuration enables it and stops on
 * deactivation or shutdown. Status calls are forwarded to the OperatorView view model on the UI
 * thread, and setting status also refreshes the web clients.
 */
using DalroVio.Audio.Windows;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Armonia.UI.Options;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Options;
using Armonia.UI.Workspace;
using Armonia.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.ViewModels;
using DalroVio.Audio.Extensions.OperatorView.ViewModels.Options;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.DataMining.Interfaces;
using DalroVio.Diagnostics.Logging;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Plugins;
using DalroVio.Xml.Serialization;
using Caliburn.Micro;

#pragma warning disable 1591

namespace DalroVio.Audio.Extensions.OperatorView
{
    [PluginInformation(PLUGIN_GUID, "Operator custom view", typeof(AudioSuitePlugin),
        Author = "Quadeto srl", Version = "2.2.3.16",
        Signature = "81BCE43CB989DF3F1434C9B7DCCFB666969D0B2447B84B446A040B0D5F06E4C3AAF4690A497266535C0A5E2385E7D783753F23AEEF352B495811B306F03AA47EE95C5884B50ED1ECB0E8DCCA0BC40C3CCAA13A5EFCDB03F148F6031BD0B22DDB26717BF24469C8A8DD8249F9FD76A0D47EECEC3A802919239A68B4A49F5348FB")]
    public class OperatorViewPlugin : AudioSuitePlugin, IStatusAware,
        INotifyUserLogin, IProvideTrackedData, ICanLoadTemplate
    {
        /// <summary>
        /// Used both in the plugin attribute and as the Guid of the options group.
        /// </summary>
        public const string PLUGIN_GUID = "f826654e-e517-4fc3-ac4e-17ed9089c290";
        /// <summary>
        /// Timeout passed to StopWebServer on deactivation and shutdown.
        /// </summary>
        internal const int WEB_SERVER_STOP_TIMEOUT = 10000; // ms
        public static OvWebWorker WebWorker { get; }

        static OperatorViewPlugin()
        {
            // Created once, when the type is initialized. The host and port are passed as separate
            // strings.
            WebWorker = new OvWebWorker("http://+", "40401");
        }

        protected OperatorViewPlugin(IAudioPluginHost host)
            : base(host)
        {
        }

        /// <summary>
        /// Created on the first activation and reused afterwards. It is added to and removed from
        /// the options pane on each mode change.
        /// </summary>
        private Armonia.UI.ViewModels.Options.OptionItemGroup m_options;

        private void ProjModeProv_ProjectModeChanged(object sender, EventArgsWrapper<ProjectMode> e)
        {
            // Every mode other than multimedia activates the view.
            if (e.Value != ProjectMode.MultimediaMode)
            {
                activateOperatorView();
            }
            else
            {
                deactivateOperatorView();
            }
        }

        private void activateOperatorView()
        {
            // Options are set up only from Windows Vista on
            if (!OperatingSystem.IsWindows() || Environment.OSVersion.Version.CompareTo(new Version(6, 0)) >= 0)
            {
                // The server starts only when the key exists, is non-null and is true. A stored
                // value that is not a bool throws InvalidCastException when unboxed.
                if (Configuration.Fields.ContainsKey("IsWebServerEnabled") &&
                    Configuration.Fields["IsWebServerEnabled"] != null &&
                    (bool) Configuration.Fields["IsWebServerEnabled"])
                {
                    WebWorker.StartWebServer();
                }

                if (m_options == null)
                {
                    // setup options pane group
                    m_options = new OptionItemGroup(new Guid(PLUGIN_GUID));
                    m_options.SetLocalized(x => x.DisplayName, TextKeysOperatorView.OptionTitle);
                    m_options.Priority = 15;

                    var options = new OperatorViewOptionItem(Configuration, WebWorker);
                    options.SetLocalized(x => x.DisplayName, TextKeysOperatorView.OptionTitle);
                    m_options.Items.Add(options);
                }

                var optionsPane = IoC.Get<IOptionsPane>();
                // The Contains check avoids adding the group twice when activation repeats.
                if (!optionsPane.Groups.Contains(m_options))
                    optionsPane.Groups.Add(m_options);
            }

            // The pane is added outside the OS check, so it appears on every platform.
            addOperatiorViewPane();
        }

        private void addOperatiorViewPane()
        {
            var shell = IoC.Get<IShell>();
            var asmName = Assembly.GetExecutingAssembly().GetName().Name;
            // Pack URI to the pane icon embedded as a resource in this assembly.
            var imageUri = new Uri(string.Format("pack://application:,,,/{0};component/Resources/{1}",
                asmName, "OperatorView.png"));

            // setup operator view pane
            var operatorView =  IoC.Get<ViewModels.OperatorView>();
            operatorView.SetLocalized(x => x.DisplayName,
                new LocalizationSource(typeof(OperatorViewPlugin).Assembly.GetName().Name,
                    Armonia.Common.Plugins.Localization.Helper.ExtractTableName(typeof(OperatorViewPlugin))),
                Armonia.Common.Plugins.Localization.TextKeys.Name);
            var isSyncOnStartupAct = false;
            // A missing key leaves the view in edit mode. When the key is present, its value must
            // be a bool.
            if (Configuration.Fields.ContainsKey("LockStartupStatus"))
            {
                isSyncOnStartupAct= (bool)Configuration.Fields["LockStartupStatus"];
            }
            // True gives RunMode and turns SyncOnStartup on. False gives EditMode with
            // SyncOnStartup off.
            operatorView.CurrentMode =isSyncOnStartupAct
                ? ViewModels.OperatorView.OperatorViewMode.RunMode : ViewModels.OperatorView.OperatorViewMode.EditMode;
            operatorView.IsEditMode =operatorView.CurrentMode == ViewModels.OperatorView.OperatorViewMode.EditMode;
            IoC.Get<IProvideSystemMode>().SyncOnStartup = isSyncOnStartupAct;
            operatorView.ImageUri = imageUri;

            // The pane view model is reused, so it is added only when it is not already in the
            // shell.
            if (!shell.Panes.Contains(operatorView))
                shell.Panes.Add(operatorView);

        }

        private void deactivateOperatorView()
        {
            // Stops the web server before the options group and the pane are removed.
            WebWorker.StopWebServer(WEB_SERVER_STOP_TIMEOUT);

            if (m_options != null)
            {
                var optionsPane = IoC.Get<IOptionsPane>();
                // The active item is moved to the first group before the removal, so the pane is
                // not left pointing at the removed group.
                if (optionsPane.ActiveItem == m_options)
                    optionsPane.ActiveItem = optionsPane.Groups.FirstOrDefault();

                optionsPane.Groups.Remove(m_options);
            }

            removeOperatorViewPane();
        }

        private static void RegisterOperatorViewTools()
        {
            ToolBoxItemsGenerator.RegisterGenericTools();
        }

        private void removeOperatorViewPane()
        {
            var shell = IoC.Get<IShell>();
            var operatorView =  IoC.Get<ViewModels.OperatorView>();
            // Returns the view to edit mode. When the view is the selected pane, the workspace is
            // shown before the pane is removed.
            operatorView.CurrentMode = ViewModels.OperatorView.OperatorViewMode.EditMode;
            operatorView.IsEditMode = operatorView.CurrentMode == ViewModels.OperatorView.OperatorViewMode.EditMode;
            if (shell.SelectedPane == operatorView)
            {
                var workspace = IoC.Get<IWorkspace>();
                workspace.Show();
            }

            shell.Panes.Remove(operatorView);
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            var sysModeProv = IoC.Get<IProvideProjectMode>();
            // The event reports only later changes, so the current mode is applied just below.
            sysModeProv.ProjectModeChanged += ProjModeProv_ProjectModeChanged;

            if (sysModeProv.ProjectMode != ProjectMode.MultimediaMode)
            {
                activateOperatorView();
            }

            // Register OperatorView tools in tools box
            RegisterOperatorViewTools();
        }


        protected override void OnShutdown()
        {
            // Stops the web server before the base shutdown runs.
            WebWorker.StopWebServer(WEB_SERVER_STOP_TIMEOUT);

            base.OnShutdown();
        }


        #region INotifyUserLogin implementation

        public void OnLoginOccurred()
        {
            var operatorView = IoC.Get<ViewModels.OperatorView>();
            operatorView?.OnUserLoggedIn();
        }

        #endregion

        #region IProvideTraceData implementation

        /// <summary>
        /// Reports two OperatorView values as strings under fixed keys.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> GetTrackedData()
        {
            var operatorView =  IoC.Get<ViewModels.OperatorView>();
            return new System.Collections.Generic.Dictionary<string, string>
            {
                ["HasBeenPlayed"] = operatorView.HasBeenPlayed.ToString(),
                ["ReceivedCallFromWebService"] = operatorView.ReceivedCallFromWebService.ToString()
            };
        }

        #endregion

        #region Public Methods

        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.ActualSystem)
        {
            BaseStatus status = null;
            // Runs on the UI thread, and status is read only after this call returns.
            Execute.OnUIThread(() =>
            {
                var statuses =  IoC.Get<ViewModels.OperatorView>();
                status =statuses.GetStatus(operation);
            });
            return status;
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.ActualSystem)
        {
            Execute.OnUIThread(() =>
            {
                var statuses =  IoC.Get<ViewModels.OperatorView>();
                statuses.SetStatus(status);
            });

            // Runs in the background, so SetStatus returns at once. After 200 ms it refreshes the
            // web clients, and any exception is logged and not rethrown.
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(200);
                try
                {
                    OwWebHubWrapper.RefreshAll();
                }
                catch (Exception e)
                {
                    LogManager.Write(LogMessageType.Error,
                        "Exception on OwWebHubWrapper.RefreshAll() in OperatorViewPlugin.SetStatus()" +
                        "\n Exception:\n{0}", e.ToString());
                }
            });
        }

        public void PrepareStatus(System.Collections.Generic.IReadOnlyDictionary<string, string> newGuidsMap,
            BaseStatus status, bool resetActualSystem)
        {
            // Forwards the GUID map and the reset flag unchanged to the view model on the UI
            // thread.
            Execute.OnUIThread(() =>
            {
                var statuses =  IoC.Get<ViewModels.OperatorView>();
                statuses.PrepareStatus(newGuidsMap, status, resetActualSystem);
            });
        }

        #endregion
    }
}
