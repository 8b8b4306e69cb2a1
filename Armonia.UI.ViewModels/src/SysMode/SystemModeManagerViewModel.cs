/*
 * Exposes, for data binding, whether synchronization with the installation system is on, whether
 * controls and UI are deployed, and which server the current project is deployed to. A timer runs
 * only while the project is in Configuration mode and calls refreshControlStatus every five
 * seconds. That method reads device discovery results and the system-mode manager, updates the
 * enable flags and server properties, and may switch synchronization off when discovery and mode
 * disagree. SetControlsAndUiEnable and SetSynchronizationEnable stop that timer, ask the manager
 * for a new system mode on a background task, then restart it; the IsChanging flags block
 * overlapping requests. Events from the audio system keep CanSyncOff and the remembered last
 * deployed views host current.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Armonia.UI.ViewModels.Localization;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.ComponentModel;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.MVVM;
using DalroVio.Utilities;
using DalroVio.Windows.Input;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.InstallSys;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace Armonia.UI.ViewModels.SysMode
{
    #region Class SystemModeManagerViewModel

    public class SystemModeManagerViewModel : PropertyChangedBase
    {
        #region Constants and Fields

        /// <summary>
        /// Refresh timer period in milliseconds, so refreshControlStatus runs once every five
        /// seconds while controls and UI can be managed.
        /// </summary>
        private const int CONTROLS_STATUS_REFRESH_INTERVAL = 5000;

        /// <summary>
        /// Drives refreshControlStatus. It is stopped while a mode change is running and restarted
        /// afterwards, and it stays stopped outside Configuration mode.
        /// </summary>
        private readonly Timer m_controlAndUiRefreshTimer;
        private readonly IProvideSystemMode m_manager;
        private readonly IProvideProjectInfos m_projectInfosProvider;
        private readonly IProvideProjectMode m_projectModeProvider;

        private InstSysRemoteDevice m_actuallyDeployedServer;
        private IPAddress m_actuallyDeployedServerAddress;
        private bool m_canManageControlsAndUi;
        private bool m_controlsAndUiEnable;
        /// <summary>
        /// Counts consecutive refreshes that found the system Deployed but no discovered device
        /// with this project's id. Any hit, or any refresh in another mode, resets it to zero.
        /// </summary>
        private int m_deployedWithNothingCounter;
        private bool m_isChangingControls;
        private bool m_isChangingSynchronization;
        private bool m_synchronizationEnable;

        private IViewsHost m_runningOnViewsHost;
        private AudioSystem m_audioSystem;
        private string m_actuallyDeployedServerName;
        private IViewsHost m_lastDeployedServer;
        /// <summary>
        /// Unique id of the last views host seen running the deployed server; getActuallyServerName
        /// uses it to look that server up again among discovered servers.
        /// </summary>
        private string m_lastDeployedServerUniqueId;
        private string m_lastDeployedServerModel;
        private bool m_canSyncOff;

        #endregion

        #region Properties

        /// <summary>
        /// True while a mode change started by SetControlsAndUiEnable or SetSynchronizationEnable
        /// is running. Both setters below also raise a change for it, so bindings on it follow
        /// either flag.
        /// </summary>
        public bool IsActivating => IsChangingControls || IsChangingSynchronization;

        public bool IsChangingSynchronization
        {
            get => m_isChangingSynchronization;
            private set
            {
                if (m_isChangingSynchronization == value)
                    return;

                m_isChangingSynchronization = value;
                NotifyOfPropertyChange(() => IsChangingSynchronization);
                NotifyOfPropertyChange(() => IsActivating);
            }
        }

        public bool IsChangingControls
        {
            get => m_isChangingControls;
            private set
            {
                if (m_isChangingControls == value)
                    return;

                m_isChangingControls = value;
                NotifyOfPropertyChange(() => IsChangingControls);
                NotifyOfPropertyChange(() => IsActivating);
            }
        }

        public bool SynchronizationEnable
        {
            get => m_synchronizationEnable;
            private set
            {
                if (m_synchronizationEnable == value)
                    return;

                m_synchronizationEnable = value;
                NotifyOfPropertyChange(() => SynchronizationEnable);
            }
        }

        public bool ControlsAndUiEnable
        {
            get => m_controlsAndUiEnable;
            private set
            {
                if (m_controlsAndUiEnable == value)
                    return;

                m_controlsAndUiEnable = value;
                NotifyOfPropertyChange(() => ControlsAndUiEnable);
            }
        }

        public InstSysRemoteDevice ActuallyDeployedServer
        {
            get => m_actuallyDeployedServer;
            private set
            {
                // Compared by reference, so an equal but distinct device instance from a later
                // refresh still raises a change notification.
                if (ReferenceEquals(m_actuallyDeployedServer, value))
                    return;

                m_actuallyDeployedServer = value;
                NotifyOfPropertyChange(() => ActuallyDeployedServer);
            }
        }

        public IPAddress ActuallyDeployedServerAddress
        {
            get => m_actuallyDeployedServerAddress;
            private set
            {
                if (ReferenceEquals(m_actuallyDeployedServerAddress, value))
                    return;

                m_actuallyDeployedServerAddress = value;
                NotifyOfPropertyChange(() => ActuallyDeployedServerAddress);
            }
        }

        public bool CanManageControlsAndUi
        {
            get => m_canManageControlsAndUi;
            private set
            {
                if (m_canManageControlsAndUi == value)
                    return;

                // The field is updated before the timer branch so that the synchronous
                // refreshControlStatus call below already sees false and clears
                // ControlsAndUiEnable and ActuallyDeployedServer.
                m_canManageControlsAndUi = value;

                if (CanManageControlsAndUi)
                {
                    // A due time of 0 runs a refresh at once, then every
                    // CONTROLS_STATUS_REFRESH_INTERVAL milliseconds.
                    m_controlAndUiRefreshTimer.Change(0, CONTROLS_STATUS_REFRESH_INTERVAL);
                }
                else
                {
                    m_controlAndUiRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    refreshControlStatus(null);
                }

                NotifyOfPropertyChange(() => CanManageControlsAndUi);
            }
        }

        public DelegateCommand OpenServerWebViewsCommand { get; }

        public IViewsHost RunningOnViewsHost
        {
            get => m_runningOnViewsHost;
            private set
            {
                if (ReferenceEquals(m_runningOnViewsHost, value))
                    return;

                m_runningOnViewsHost = value;
                NotifyOfPropertyChange(() => RunningOnViewsHost);
            }
        }

        public string ActuallyDeployedServerName
        {
            get => m_actuallyDeployedServerName;
            set
            {
                if (m_actuallyDeployedServerName == value)
                    return;

                m_actuallyDeployedServerName = value;
                NotifyOfPropertyChange(() => ActuallyDeployedServerName);
            }
        }

        public InstSysRemoteDevice UnknownServer { get; }

        public bool CanSyncOff
        {
            get => m_canSyncOff;
            private set
            {
                if (m_canSyncOff == value)
                    return;

                m_canSyncOff = value;
                NotifyOfPropertyChange(() => CanSyncOff);
            }
        }

        public string LastDeployedServerModel
        {
            get => m_lastDeployedServerModel;
            private set
            {
                if (m_lastDeployedServerModel == value)
                    return;

                m_lastDeployedServerModel = value;
                NotifyOfPropertyChange(() => LastDeployedServerModel);
            }
        }

        public IViewsHost LastDeployedServer
        {
            get => m_lastDeployedServer;
            private set
            {
                if (ReferenceEquals(m_lastDeployedServer, value))
                    return;

                m_lastDeployedServer = value;
                NotifyOfPropertyChange(() => LastDeployedServer);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of SystemModeManagerViewModel.
        /// </summary>
        public SystemModeManagerViewModel()
        {
            m_manager = IoC.Get<IProvideSystemMode>();
            m_synchronizationEnable = m_manager.SystemMode != SystemMode.Off;
            m_manager.SystemModeChanged += m_manager_SystemModeChanged;

            m_projectModeProvider = IoC.Get<IProvideProjectMode>();
            // The field is assigned directly rather than through the property. The
            // CanManageControlsAndUi setter would call Change on the timer, which is only created
            // further down.
            m_canManageControlsAndUi = m_projectModeProvider.ProjectMode == ProjectMode.Configuration;
            m_projectModeProvider.ProjectModeChanged += projectModeProvider_ProjectModeChanged;

            m_projectInfosProvider = IoC.Get<IProvideProjectInfos>();
            m_projectInfosProvider.ProjectIdChanged += ProjectInfosProvider_ProjectIdChanged;

            OpenServerWebViewsCommand = new DelegateCommand(OpenServerWebViews);

            // Created idle: with no due time the callback does not run until Change is called
            // below or by the CanManageControlsAndUi setter. The callback ignores its state
            // argument.
            m_controlAndUiRefreshTimer = new Timer(refreshControlStatus);

            //We are listening devices of our audio system and not of InstSysManager because we want to listen
            //devices when are added by this client and not from other clients.
            m_audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            // Evaluated once before subscribing, so CanSyncOff reflects the entities that are
            // already present.
            evaluateCanSyncOff();
            m_audioSystem.EntityAdded += audioSystemOnEntityAdded;
            m_audioSystem.EntityRemoved += audioSystemOnEntityRemoved;
            m_audioSystem.Resetted += audioSystemOnResetted;

            // Placeholder device exposed as ActuallyDeployedServer when project devices show a
            // deployment but no server can be identified. getActuallyServerName recognises it by
            // reference.
            UnknownServer = new InstSysRemoteDevice(null, Guid.Empty, DeviceType.Vehicle, "UNKNOWN", "UNKNOWN", "UNKNOWN", "UNKNOWN", "UNKNOWN", "UNKNOWN",
                false, 0, 0, null, true);

            // Started last, as the callback reads the audio system and the placeholder above.
            if (CanManageControlsAndUi)
            {
                m_controlAndUiRefreshTimer.Change(0, CONTROLS_STATUS_REFRESH_INTERVAL);
            }
        }

        private void ProjectInfosProvider_ProjectIdChanged(object sender, ValueChangedEventArgs<Guid> e)
        {
            // A different project id changes which discovered devices match, so the status is
            // recomputed immediately instead of at the next tick.
            refreshControlStatus(null);
        }

        private void projectModeProvider_ProjectModeChanged(object sender, EventArgsWrapper<ProjectMode> e)
        {
            // Only Configuration mode allows managing controls and UI; the setter starts or stops
            // the refresh timer to match.
            CanManageControlsAndUi = m_projectModeProvider.ProjectMode == ProjectMode.Configuration;
        }

        private void m_manager_SystemModeChanged(object sender, EventArgsWrapper<SystemMode> e)
        {
            // Leaving Deployed, whether to Emulation or to Off, forgets the last deployed views
            // host and its model; the unique id is kept.
            if (e.Value != SystemMode.Deployed)
            {
                LastDeployedServer = null;
                LastDeployedServerModel = string.Empty;
            }

            // Synchronization counts as enabled in both Emulation and Deployed.
            SynchronizationEnable = e.Value != SystemMode.Off;
        }

        private void audioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (e.Entity is IRemoteableEntity remoteable)
            {
                // Detaches the handler attached in audioSystemOnEntityAdded and re-evaluates,
                // since the removed entity may have been the only busy one blocking sync off.
                remoteable.PropertyChanged -= remoteableEntityOnPropertyChanged;
                evaluateCanSyncOff();
            }

            // If the removed entity is the remembered last deployed views host, all three pieces
            // of last-deployed state are cleared, so the name fallback no longer refers to it.
            if (e.Entity is IViewsHost viewsHost && Equals(LastDeployedServer, viewsHost))
            {
                LastDeployedServer = null;
                LastDeployedServerModel = string.Empty;
                m_lastDeployedServerUniqueId = null;
            }
        }

        private void audioSystemOnResetted(object sender, AudioSystemResettedEventArgs e)
        {
            LastDeployedServer = null;
            LastDeployedServerModel = string.Empty;
            m_lastDeployedServerUniqueId = null;
        }

        private void audioSystemOnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is IRemoteableEntity remoteable)
            {
                evaluateCanSyncOff();
                remoteable.PropertyChanged += remoteableEntityOnPropertyChanged;
            }
        }

        private void remoteableEntityOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the two flags that evaluateCanSyncOff reads trigger a re-evaluation. It is
            // queued on a task rather than run inside the entity's property-change notification.
            if (e.PropertyName.Equals("IsBusy") || e.PropertyName.Equals("IsWaitingForForcedDelayedInit"))
            {
                Task.Factory.StartNewRecursive(evaluateCanSyncOff);
            }
        }

        private void evaluateCanSyncOff()
        {
            // Sync can be switched off only when no remoteable entity is busy or waiting for
            // forced delayed init. With no remoteable entities, All returns true, so CanSyncOff is
            // true; one busy entity among three makes it false.
            CanSyncOff = m_audioSystem.Entities.OfType<IRemoteableEntity>().All(e => !e.IsBusy && !e.IsWaitingForForcedDelayedInit);
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Returns the device's communication address, or null when the device or its address is
        /// missing. A loopback address is replaced by the local endpoint address of the first link
        /// manager, but only when GetSingleLinkManager succeeds with at least one entry.
        /// </summary>
        private IPAddress getCorrectIPAddress(InstSysRemoteDevice device)
        {
            if (device == null || device.CommunicationAddress == null)
            {
                return null;
            }

            var ipAddress = (IPAddress) device.CommunicationAddress.Address;

            if (Equals(ipAddress, IPAddress.Loopback)
                && InstallationSystemManager.GetSingleLinkManager(out var linkManagers)
                && linkManagers.Count > 0)
            {
                ipAddress = linkManagers[0].LocalEndPoint.Address;
            }

            return ipAddress;
        }

        private void refreshControlStatus(object state)
        {
            // A controls change in flight owns this state; SetControlsAndUiEnable restarts the
            // timer when it finishes.
            if (IsChangingControls)
            {
                return;
            }

            // Outside Configuration mode the deployment flag and the server are cleared. The
            // CanManageControlsAndUi setter also takes this path when it turns false.
            if (!CanManageControlsAndUi)
            {
                ControlsAndUiEnable = false;
                ActuallyDeployedServer = null;
                return;
            }

            IProvideProjectInfos infos = m_projectInfosProvider;

            if (m_manager.SystemMode == SystemMode.Deployed)
            {
                // In Deployed mode any discovered device carrying this project's id confirms the
                // deployment. Here the id is not checked with IsProjectIdValid.
                if (InstSysDiscoveryManager.Instance.GetAllDevices().Any(x => x.ProjectId == infos.ProjectId))
                {
                    m_deployedWithNothingCounter = 0;
                    ControlsAndUiEnable = true;
                }
                else
                {
                    m_deployedWithNothingCounter++;

                    // Tolerates short discovery gaps. After a reset to 0, misses one to three only
                    // count; the fourth consecutive miss, about fifteen seconds after the first at
                    // the five second period, turns controls off and requests sync off. Later
                    // misses repeat the request, which SetSynchronizationEnable ignores once sync
                    // is off or a change is running.
                    if (m_deployedWithNothingCounter > 3)
                    {
                        LogManager.WriteTrace($"The system is deployed but it doesn't seems that any of the discovered devices matches our project id so, after {m_deployedWithNothingCounter} tries, we consider that the system is not deployed anymore so we are setting the synchronization enable to false");
                        ControlsAndUiEnable = false;
                        SetSynchronizationEnable(false);
                    }
                }
            }
            else
            {
                m_deployedWithNothingCounter = 0;
                // Outside Deployed mode, controls count as enabled when some discovered device
                // holds a valid id equal to this project's.
                ControlsAndUiEnable = InstSysDiscoveryManager.Instance.GetAllDevices().Any(x => x.IsProjectIdValid && x.ProjectId == infos.ProjectId);

                // A matching device while sync is on, the mode is not Deployed and no target is
                // pending means discovery and mode disagree, so sync is turned off. While
                // WhatIsChangingTo has a value, a transition is running and this is skipped.
                if (ControlsAndUiEnable && SynchronizationEnable && m_manager.SystemMode != SystemMode.Deployed && !m_manager.WhatIsChangingTo().HasValue)
                {
                    LogManager.WriteTrace("The view model state seems fully deployed but the system mode is no Deployed and the manager is not switching context so we need to set the synchronization enable to false");
                    SetSynchronizationEnable(false);
                }
            }

            // The installation manager's deployed server wins; otherwise the first discovered
            // server that is serving this project with a valid id is used.
            var actualServer = InstallationSystemManager.Instance.DeployedServer
                               ?? InstSysDiscoveryManager.Instance.GetAllServers().FirstOrDefault(x => x.IsProjectIdValid && x.ProjectId == infos.ProjectId && x.IsServing);

            // With no server found, a CCAV device deployed with a server or any WMCP-flagged
            // device of this project still shows a deployment. In that case the UnknownServer
            // placeholder is exposed instead of null.
            if (actualServer == null
                && InstSysDiscoveryManager.Instance.GetAllDevices().Any(x => x.IsProjectIdValid && x.ProjectId == infos.ProjectId && (
                (x.Type == DeviceType.CCAV && x.DeployWithServer) || x.Type.HasFlag(DeviceType.WMCP))))
            {
                ActuallyDeployedServer = UnknownServer;
            }
            else
            {
                ActuallyDeployedServer = actualServer;
            }

            // LastKnownServer receives the real lookup result, so it stays null when only the
            // placeholder is shown.
            InstallationSystemManager.Instance.LastKnownServer = actualServer;

            ActuallyDeployedServerAddress = getCorrectIPAddress(ActuallyDeployedServer);

            // needs to be set after actual server because we need calculate actual server for this
            var deployedServer = ActuallyDeployedServer;
            // The views host is looked up among audio-system entities by the deployed server's
            // UniqueId. The local copy keeps the lambda on the value read here.
            RunningOnViewsHost = deployedServer is not null
                ? m_audioSystem.Entities.OfType<IViewsHost>().FirstOrDefault(v => v.UniqueId == deployedServer.UniqueId)
                : null;

            // A found views host becomes the remembered last deployed server. It survives later
            // refreshes that find none, until a mode change away from Deployed, its removal or a
            // reset clears it.
            if (RunningOnViewsHost is not null)
            {
                LastDeployedServer = RunningOnViewsHost;
                m_lastDeployedServerUniqueId = RunningOnViewsHost.UniqueId;
                LastDeployedServerModel = RunningOnViewsHost.Model?.Name;
            }

            // Computed last because it reads RunningOnViewsHost, ActuallyDeployedServer, its
            // address and the remembered host set above.
            ActuallyDeployedServerName = getActuallyServerName();
        }

        /// <summary>
        /// Picks a display name in this order: the running views host's name; this machine's name
        /// with a localized suffix for the local-host server; the remembered host's name for the
        /// placeholder; the remembered host with a serial or address; model and serial for any
        /// other device; finally the bare address or an empty string.
        /// </summary>
        private string getActuallyServerName()
        {
            if (RunningOnViewsHost is { } actualViewsHost)
            {
                return actualViewsHost.Name;
            }

            if (ActuallyDeployedServer == InstSysDiscoveryManager.Instance.LocalHostServer)
            {
                // The local-host branch also overwrites the displayed model with a dash.
                LastDeployedServerModel = "-";
                return Environment.MachineName + " (" + LocalizationManager.GetResource(TextKeysArmoniaVm.ThisPc) + ")";
            }

            if (ActuallyDeployedServer == UnknownServer)
            {
                return m_lastDeployedServer?.Name ?? string.Empty;
            }

            // In this case we try to resolve the last known deployed server. But first we can try to get the last server from the audio system as fallback
            if (LastDeployedServer is { } lastViewsHost)
            {
                var ipAddress = string.Empty;

                // In this case the last deployed server instance is comming from another client, so we retrieve the device by its unique ids
                var lastDevice = InstSysDiscoveryManager.Instance.GetAllServers().FirstOrDefault(s => s.UniqueId == m_lastDeployedServerUniqueId);
                if (lastDevice is not null)
                {
                    ipAddress = lastDevice.SerialNumber;
                }
                else if (ActuallyDeployedServerAddress is not null)
                {
                    ipAddress = ActuallyDeployedServerAddress.ToString();
                }

                // If the server is a viewshost we return the serial number
                if (lastDevice is { Type: DeviceType.Vehicle })
                {
                    return lastDevice.SerialNumber;
                }

                if (string.IsNullOrEmpty(ipAddress))
                {
                    return lastViewsHost.Name;
                }

                return lastViewsHost.Name + " (" + ipAddress + ")";
            }

            // In this case the last actuallyDeployedServerDevice is a wmcp
            if (ActuallyDeployedServer is { } actualDevice)
            {
                // For example, a WMCP-flagged device with serial 1234 is shown as "WallMount
                // (1234)".
                return getServerModel(actualDevice) + " (" + actualDevice.SerialNumber + ")";
            }

            // If we reached this point is likely that we can only return ip address as last option
            return ActuallyDeployedServerAddress?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Maps device type flags to a display model. WMCP is tested first, so a device carrying
        /// both flags shows as WallMount; other devices fall back to their ModelId.
        /// </summary>
        private string getServerModel(InstSysRemoteDevice device)
        {
            if (device.Type.HasFlag(DeviceType.WMCP))
            {
                return "WallMount";
            }

            if (device.Type.HasFlag(DeviceType.Vehicle))
            {
                return "ViewsHost";
            }

            return device.ModelId;
        }

        protected void SetControlsAndUiEnable(bool value, bool force)
        {
            // Ignored when the value already holds (unless forced), when any mode change is
            // running, or outside Configuration mode.
            if ((value == ControlsAndUiEnable && !force) || IsActivating || !CanManageControlsAndUi)
            {
                return;
            }

            // Set synchronously before the task starts, so a second call made meanwhile sees
            // IsActivating and returns.
            IsChangingControls = true;

            Task.Factory.StartNew(
                async () =>
                {
                    try
                    {
                        // The timer is stopped so a tick cannot observe an intermediate mode while
                        // TrySetSystemMode runs.
                        m_controlAndUiRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);

                        if (value)
                        {
                            LogManager.WriteInformation("Changing controls and ui enable to true so setting system mode to deployed");
                            await m_manager.TrySetSystemMode(SystemMode.Deployed);
                        }
                        else
                        {
                            // Disabling controls keeps synchronization: with sync on the system
                            // drops back to Emulation, and with sync off the project's devices are
                            // force-undeployed.
                            if (SynchronizationEnable)
                            {
                                LogManager.WriteInformation("Changing controls and ui enable to false but sync should be enabled so setting system mode to emulation");
                                await m_manager.TrySetSystemMode(SystemMode.Emulation);
                            }
                            else
                            {
                                LogManager.WriteInformation("Changing controls and ui enable to false but the system is already offline so we need to undeploy the system");
                                IProvideProjectInfos infos = m_projectInfosProvider;

                                var toUndeploy = InstSysDiscoveryManager.Instance.GetAllDevices().Where(x => x.IsProjectIdValid && x.ProjectId == infos.ProjectId).ToList();
                                // When any vehicle-flagged device belongs to the project, only
                                // those are undeployed; otherwise every matching device is. For
                                // example, two WMCP devices and one views host leave a list with
                                // just the views host.
                                var viewsHostsToUndeploy = toUndeploy.Where(x => x.Type.HasFlag(DeviceType.Vehicle)).ToList();
                                if (viewsHostsToUndeploy.Count > 0)
                                {
                                    toUndeploy = viewsHostsToUndeploy;
                                }

                                // The undeploy is tried at most twice; the second attempt runs
                                // only when the first returns false.
                                if (!await InstallationSystemManager.Instance.ForceUndeploy(toUndeploy))
                                {
                                    await InstallationSystemManager.Instance.ForceUndeploy(toUndeploy);
                                }
                            }

                            // A fresh discovery and a three second pause let device reports
                            // reflect the change before the timer resumes.
                            InstSysDiscoveryManager.Instance.ForceDiscovery();
                            await Task.Delay(TimeSpan.FromSeconds(3));
                        }

                        // Restarted with a 10 ms due time, so the status is recomputed almost at
                        // once after the change.
                        m_controlAndUiRefreshTimer.Change(10, CONTROLS_STATUS_REFRESH_INTERVAL);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        throw;
                    }
                    finally
                    {
                        // Cleared in finally, so a failed mode change does not leave IsActivating
                        // set and block further requests.
                        IsChangingControls = false;
                    }
                });
        }

        #endregion

        #region Commands Handlers

        public void OpenServerWebViews()
        {
            // Read once into a local, so the URL uses one device even if a timer tick replaces
            // ActuallyDeployedServer meanwhile.
            InstSysRemoteDevice remoteServer = ActuallyDeployedServer;
            if (remoteServer == null)
            {
                return;
            }

            IPAddress deployedServerAddress = getCorrectIPAddress(remoteServer);
            // The web app URL is built from the loopback-corrected address, the server's
            // InstSysServerPort and the /webapp/ path.
            string toOpen = $"http://{deployedServerAddress}:{remoteServer.InstSysServerPort}/webapp/";
            LinkOpener.TryOpenLink(toOpen);
        }

        #endregion

        #region Methods

        public void SetControlsAndUiEnable(bool value)
        {
            SetControlsAndUiEnable(value, false);
        }

        public void SetSynchronizationEnable(bool value)
        {
            // Ignored when the value already holds or any mode change is running.
            if (value == SynchronizationEnable || IsActivating)
            {
                return;
            }

            IsChangingSynchronization = true;

            Task.Factory.StartNew(async () =>
            {
                try
                {
                    m_controlAndUiRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);

                    SystemMode newMode;

                    if (value)
                    {
                        // Turning sync on resumes Deployed when controls are enabled and Emulation
                        // otherwise; turning it off always means Off.
                        newMode = ControlsAndUiEnable ? SystemMode.Deployed : SystemMode.Emulation;
                    }
                    else
                    {
                        newMode =  SystemMode.Off;
                    }

                    LogManager.WriteInformation($"Changing synchronization enable to {value} so setting system mode to {newMode}");
                    await m_manager.TrySetSystemMode(newMode);
                    // Restarted with due time 0, so a refresh runs as soon as the mode request
                    // completes.
                    m_controlAndUiRefreshTimer.Change(0, CONTROLS_STATUS_REFRESH_INTERVAL);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    throw;
                }
                finally
                {
                    IsChangingSynchronization = false;
                }
            });
        }

        public void LocateViewsHost()
        {
            // Selects the running views host, falls back to the last deployed one, and does
            // nothing when neither is known.
            if (RunningOnViewsHost is not null || m_lastDeployedServer is not null)
            {
                IoC.Get<IWorkspace>().SelectViewsHostInWorkspace(RunningOnViewsHost ?? m_lastDeployedServer, true);
            }
        }

        #endregion
    }

    #endregion
}
