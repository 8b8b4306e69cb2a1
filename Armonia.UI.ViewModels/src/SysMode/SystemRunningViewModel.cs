/*
 * Backs the screen shown while a system deployment runs, following InstallationSystemManager
 * events through the DeployState values Deploying, ConfirmLocalHost, Succeeding, Succeeded and
 * Failed. The constructor subscribes to the manager's success, failure and local-host confirmation
 * events, and Close unsubscribes them. A local-host confirmation blocks the thread that raised it
 * on an AutoResetEvent until ConfirmLocalHostDeploy or CancelDeploy sets the shared
 * m_deployCanceled flag and releases it. On success, the screen works out which transmitters feed
 * zones spread over more than two devices before moving to Succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Enums;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using DalroVio.Audio.Entities.InstallSys.Models;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Common;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Windows;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace Armonia.UI.ViewModels.SysMode
{
    public class SystemRunningViewModel : LocalizableScreen
    {
        #region Members

        /// <summary>
        /// Stays null until the analysis after a successful deploy has finished.
        /// </summary>
        private List<string> m_dangerousTransmitters;
        private DeployState m_state;
        /// <summary>
        /// Created unsignaled, so the first WaitOne blocks until Set; it resets itself after
        /// releasing one waiter.
        /// </summary>
        private AutoResetEvent m_waitForConfirm;
        /// <summary>
        /// Written by the user actions before Set and read by the waiting handler after WaitOne
        /// returns.
        /// </summary>
        private bool m_deployCanceled;
        private string m_hostName;

        #endregion

        #region Properties

        public string HostName
        {
            get { return m_hostName; }
            private set
            {
                if (m_hostName == value)
                    return;

                m_hostName = value;
                NotifyOfPropertyChange(() => HostName);
            }
        }

        /// <summary>
        /// Dante transmitters whose zones reach more than two devices.
        /// </summary>
        public List<string> DangerousTransmitters
        {
            get { return m_dangerousTransmitters; }
            private set
            {
                if (m_dangerousTransmitters == value)
                    return;

                m_dangerousTransmitters = value;
                NotifyOfPropertyChange(() => DangerousTransmitters);
            }
        }

        public DeployState State
        {
            get => m_state;
            set
            {
                if (m_state == value)
                    return;

                m_state = value;
                NotifyOfPropertyChange(() => State);
            }
        }

        /// <summary>
        /// Replaced as a whole by Instance_DeployFailed and otherwise left empty.
        /// </summary>
        public BindableCollection<DeployErrorInfo> Errors { get; }

        #endregion

        public SystemRunningViewModel()
        {
            m_waitForConfirm = new AutoResetEvent(false);

            State = DeployState.Deploying;
            Errors = new BindableCollection<DeployErrorInfo>();

            // Subscribing in the constructor rather than in OnActivate means events raised before
            // activation still update the state.
            InstallationSystemManager.Instance.DeploySucceed += Instance_DeploySucceed;
            InstallationSystemManager.Instance.DeployFailed += Instance_DeployFailed;
            InstallationSystemManager.Instance.DeployConfirmLocalHost += Instance_DeployConfirmLocalHost;

            DisplayName = AudioCommonTextKeys.RunningSystem.GetString();
        }

        /// <summary>
        /// Runs on the thread that raised the event and blocks it until ConfirmLocalHostDeploy or
        /// CancelDeploy calls Set. e.Cancel then carries the user's choice back to the manager, and
        /// the state returns to Deploying. If Set was called with no waiter, the event stays
        /// signaled and this wait returns at once with the last value of m_deployCanceled.
        /// </summary>
        private void Instance_DeployConfirmLocalHost(object sender, CancelEventArgs e)
        {
            State = DeployState.ConfirmLocalHost;
            m_waitForConfirm.WaitOne();
            e.Cancel = m_deployCanceled;
            State = DeployState.Deploying;
        }

        private void Instance_DeployFailed(object sender, IEnumerable<DeployErrorInfo> e)
        {
            // Notifications are suspended while the list is replaced, and Refresh then raises a
            // single reset instead of one event per error; a null error list leaves Errors empty.
            Errors.IsNotifying = false;
            Errors.Clear();

            if (e != null)
            {
                Errors.AddRange(e);
            }

            Errors.IsNotifying = true;
            Errors.Refresh();

            State = DeployState.Failed;
        }

        private void Instance_DeploySucceed(object sender, TotalConfigurationStatus e)
        {
            // The host name is set before the state changes, so it is already filled when
            // Succeeding is raised.
            HostName = getHostName();
            State = DeployState.Succeeding;
            Task.Factory.StartNew(async () =>
            {
                // The delay starts before the analysis, so Succeeded follows 1500 ms after the
                // task starts or when the analysis ends, whichever is later.
                var delayTask = Task.Delay(1500);

                // Collect the zones fed by each Dante transmitter
                Dictionary<string, List<ZoneStatus>> resultZonesByDanteTransmit = new Dictionary<string, List<ZoneStatus>>();

                // Only sources with SourceFormat.Dante and a non-null Transmitter are considered;
                // sources sharing a transmitter name merge into one dictionary entry.
                foreach (SourceStatus danteSource in e.Config.Sources.Where(x => x.Type == DalroVio.Entities.Enums.SourceFormat.Dante && x.Transmitter != null))
                {
                    // Retrieve all zone linked to this transmitter
                    List<ZoneStatus> allZone = e.Config.Zones.Where(x => x.AvailableSources.Contains(danteSource.Id)).ToList();

                    // No zone ? Continue
                    if (allZone.Count == 0)
                    {
                        continue;
                    }

                    // Search or create entry for current transmitter
                    if (!resultZonesByDanteTransmit.TryGetValue(danteSource.Transmitter, out var s))
                    {
                        s = new List<ZoneStatus>();
                        resultZonesByDanteTransmit[danteSource.Transmitter] = s;
                    }

                    // Transfert all zones
                    s.AddRangeIfNotExist(allZone);
                }

                // Keep dante transmitter that have more than 2 speaker device connected to
                List<string> dangerousTransmitters = new List<string>();
                // Example: transmitter T feeds zones Z1 and Z2, Z1's speakers sit on devices A and
                // B, and Z2's sit on C; the list then holds A, B and C, and since 3 > 2, T is
                // added.
                foreach (var (transmitter, allZones) in resultZonesByDanteTransmit)
                {
                    List<DeviceStatus> instDeviceConnected = new List<DeviceStatus>();
                    foreach (ZoneStatus zone in allZones)
                    {
                        // A device belongs to a zone when it holds at least one of that zone's
                        // speakers.
                        IEnumerable<DeviceStatus> allAmps = e.Config.Devices.Where(device => zone.Speakers.Any(zoneSpeaker => device.Speakers.Contains(zoneSpeaker)));
                        instDeviceConnected.AddRangeIfNotExist(allAmps);
                    }

                    if (instDeviceConnected.Count > 2)
                    {
                        dangerousTransmitters.Add(transmitter);
                    }
                }

                // Transfert result
                DangerousTransmitters = dangerousTransmitters;

                await delayTask;
                // Reached only after both the analysis and the delay have completed.
                State = DeployState.Succeeded;
            });
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }

        /// <summary>
        /// Chooses a display name for the deploy target in this order: the distributed-amplifiers
        /// text when no server was deployed, this machine's name with a this-PC suffix, the name of
        /// a views host with the same UniqueId, the server's communication address, and finally the
        /// unknown-host text.
        /// </summary>
        private string getHostName()
        {
            if (InstallationSystemManager.Instance.DeployedServer == null)
                return LocalizationManager.GetResource<string>(TextKeysArmoniaVm.AmplifiersDistributed);

            if (InstallationSystemManager.Instance.DeployedServer == InstSysDiscoveryManager.Instance.LocalHostServer)
                return Environment.MachineName + " (" + LocalizationManager.GetResource<string>(TextKeysArmoniaVm.ThisPc) + ")";

            var viewsHost = Caliburn.Micro.IoC.Get<IAudioPluginHost>()
                .AudioSystem.Entities.OfType<IViewsHost>()
                .FirstOrDefault(v => v.UniqueId == InstallationSystemManager.Instance.DeployedServer.UniqueId);

            if (viewsHost != null)
                return viewsHost.Name;

            return InstallationSystemManager.Instance.DeployedServer.CommunicationAddress != null
                ? InstallationSystemManager.Instance.DeployedServer.CommunicationAddress.ToString()
                : LocalizationManager.GetResource<string>(TextKeysArmoniaVm.UnknownHost);
        }

        public void Close()
        {
            // An inactive screen is left alone, including its event subscriptions.
            if (!IsActive)
                return;

            try
            {
                InstallationSystemManager.Instance.DeploySucceed -= Instance_DeploySucceed;
                InstallationSystemManager.Instance.DeployFailed -= Instance_DeployFailed;
                InstallationSystemManager.Instance.DeployConfirmLocalHost -= Instance_DeployConfirmLocalHost;
                TryClose();
            }
            catch (Exception ex)
            {
                // Failures while unsubscribing or closing are logged rather than thrown, so
                // TryAgain and CancelDeploy carry on after Close.
                LogManager.WriteError(ex.GetLogMessage("Can't close system running windows"));
            }
        }

        public void TryAgain()
        {
            Close();
            LogManager.WriteInformation("The user choose to try again the deploy.");
            // The system mode request runs on a separate task after this screen closes, and its
            // result is not awaited here.
            Task.Factory.StartNew(async () => {return await IoC.Get<IProvideSystemMode>().TrySetSystemMode(SystemMode.PcControl);});
        }

        public void CancelDeploy()
        {
            // The flag must be set before Set so the released handler reads it and cancels the
            // deploy; Close then takes the screen away.
            m_deployCanceled = true;
            m_waitForConfirm.Set();
            Close();
        }

        public void ConfirmLocalHostDeploy()
        {
            // Clears any earlier cancel choice before releasing the waiting handler, which lets
            // the deploy go on while the screen stays open in Deploying.
            m_deployCanceled = false;
            m_waitForConfirm.Set();
        }
    }
}
