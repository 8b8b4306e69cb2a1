/*
 * Tracks one device found by network discovery: its address, ports, identity strings, deployed
 * project and connection state. Each discovery announcement goes through UpdateInfos, which
 * refreshes the fields, records the network interface it arrived on, recomputes reachability when
 * that interface set or the address changes, and marks the device connected. RemoveDiscoveredOnNic
 * drops an interface, and once none remain OnDisconnected clears the connection state. ProjectId,
 * IsProjectIdValid and IsConnected raise property-changed notifications, while the other
 * properties are set silently. Deploy mode and the deployed project id are fetched asynchronously
 * through the commands helper, and each fetch has a flag that drops calls made while it runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Entities.Communication;
using DalroVio.Audio.Common.InstallSys.Commands;

namespace DalroVio.Audio.Common.InstallSys.Discovery
{
    [DebuggerDisplay("{Type} {CommunicationAddress}({IsReachable}) {ModelId}|{SerialNumber} {OemModelId}|{OemSerialNumber} {MacAddress} {FirmwareVersion} {InstSysServerPort} -- {ProjectId} {IsProjectIdValid}")]
    public class InstSysRemoteDevice : PropertyChangedBase, IProvideCommunicationAddress, IProvideInstSysServerPort, IProvideUniqueId
    {
        #region Properties
        //
        //  General purpose properties
        //
        public CommunicationAddress CommunicationAddress
        {
            get;
            private set;
        }

        public uint InstSysServerPort
        {
            get;
            private set;
        }

        public uint InstSysWebSocketServerPort
        {
            get;
            private set;
        }

        public string UniqueId
        {
            get;
            private set;
        }

        public string MacAddress
        {
            get;
            private set;
        }

        //
        //  Device state
        //
        private Guid m_projectId;
        /// <summary>
        /// Notification fires only on a real change, so repeated announcements with the same id
        /// stay quiet. UpdateInfos compares the old and new value itself to decide whether deploy
        /// mode must be fetched again.
        /// </summary>
        public Guid ProjectId
        {
            get { return m_projectId; }
            private set
            {
                if (m_projectId == value)
                    return;

                m_projectId = value;
                OnPropertyChanged(nameof(ProjectId));
            }
        }

        private bool m_isProjectIdValid;
        public bool IsProjectIdValid
        {
            get { return m_isProjectIdValid; }
            private set
            {
                if (m_isProjectIdValid == value)
                    return;

                m_isProjectIdValid = value;
                OnPropertyChanged(nameof(IsProjectIdValid));
            }
        }


        bool m_isConnected;

        public bool IsConnected
        {
            get { return m_isConnected; }
            private set
            {
                if (m_isConnected == value)
                    return;

                m_isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
            }
        }

        /// <summary>
        /// Raises no notification. It is recomputed only through updateIsReachable: when an
        /// interface is added or removed, when the address changes, or on disconnect.
        /// </summary>
        public bool IsReachable
        {
            get;
            private set;
        }

        public DeviceType Type
        {
            get;
            private set;
        }

        public string SerialNumber
        {
            get;
            private set;
        }

        public string ModelId
        {
            get;
            private set;
        }

        public string OemSerialNumber
        {
            get;
            private set;
        }

        public string OemModelId
        {
            get;
            private set;
        }

        public string FirmwareVersion
        {
            get;
            private set;
        }

        public DateTime LastDiscovered
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the interfaces the device was announced on. DiscoveredOnNics is a read-only view
        /// over this list, and the device counts as gone once it is empty.
        /// </summary>
        readonly ThreadSafeList<NICDetails> m_discoveredOnNics;
        public ThreadSafeReadOnlyList<NICDetails> DiscoveredOnNics { get; }

        /// <summary>
        /// True for every device except an amplifier with a non-empty project. For such an
        /// amplifier it holds the helper's reported mode, and false when the helper returns no
        /// value.
        /// </summary>
        public bool DeployWithServer { get; private set; }
        /// <summary>
        /// Stays set while deploy mode is being fetched, so a project change that arrives during
        /// the fetch does not start a second fetch.
        /// </summary>
        bool m_gettingConfig = false;
        private bool m_isUpdatingProjectId = false;
        #endregion
        #region ctor
        /// <summary>
        /// The list must exist before UpdateInfos runs, because UpdateInfos adds the first
        /// interface and calls OnConnected. A new instance therefore starts connected with one
        /// interface. MacAddress is set only here and is not refreshed by later announcements.
        /// </summary>
        public InstSysRemoteDevice(CommunicationAddress address, Guid projectId, DeviceType type, string serialNumber, string modelId, string oemSerialNumber, string oemModelId, string firmwareVersion, string macAddress, bool isProjectIdValid, uint serverPort, uint webSocketServerPort, NICDetails nic, bool isServing)
        {
            MacAddress = macAddress;

            //
            //  Init discovery
            //
            m_discoveredOnNics = new ThreadSafeList<NICDetails>();
            DiscoveredOnNics = m_discoveredOnNics.AsReadOnly();

            UpdateInfos(address, projectId, type, serialNumber, modelId, oemSerialNumber, oemModelId, firmwareVersion, isProjectIdValid, serverPort, webSocketServerPort, nic, isServing);
        }

        public bool IsServing { get; private set; }

        #endregion
        #region private methods
        private void updateDeployWithServer()
        {
            if (m_gettingConfig)
            {
                return;
            }

            m_gettingConfig = true;

            if (Type == DeviceType.Amplifier && ProjectId != Guid.Empty)
            {
                // The fetch runs on a background task that is not awaited. The flag is cleared
                // inside that task, only after DeployWithServer has been stored.
                Task.Factory.StartNew<Task>(async () =>
                {

                    DeployWithServer = (await InstallationSystemCommandsHelper.GetAmplifierDeployMode(this)).GetValueOrDefault();
                    m_gettingConfig = false;
                });
            }
            else
            {
                DeployWithServer = true;
                m_gettingConfig = false;
            }
        }


        private void updateIsReachable()
        {
            IsReachable = GetIsReachable();
        }
        #endregion


        #region internal methods

        internal void OnConnected()
        {
            if (IsConnected)
                return;
            IsConnected = true;

            LogManager.WriteTrace("Inst Sys Remote Device {0}_{1}_{2}_{3}: connected", CommunicationAddress, Type, UniqueId, MacAddress);
        }

        /// <summary>
        /// IsProjectIdValid is cleared before the guard, so it drops to false even when the device
        /// was already disconnected.
        /// </summary>
        internal void OnDisconnected()
        {
            IsProjectIdValid = false;

            if (!IsConnected)
                return;

            IsConnected = false;
            // Clearing the list first makes the reachability check that follows yield false.
            m_discoveredOnNics.Clear();
            updateIsReachable();

            LogManager.WriteTrace("Inst Sys Remote Device {0}_{1}_{2}_{3}: disconnected", CommunicationAddress, Type, UniqueId, MacAddress);
        }

        /// <summary>
        /// The write lock is held across removal, the count check and the disconnect, so another
        /// thread cannot add an interface in between. An interface that was never recorded still
        /// triggers a disconnect when the list is already empty.
        /// </summary>
        internal void RemoveDiscoveredOnNic(NICDetails nic)
        {
            using (var token = m_discoveredOnNics.Lock.CreateWriteToken())
            {
                //
                //  Acquire an exclusive lock
                //
                token.Acquire();

                if (m_discoveredOnNics.Remove(nic))
                {
                    updateIsReachable();
                }

                if (m_discoveredOnNics.Count == 0)
                {
                    OnDisconnected();
                }
            }
        }

        internal void UpdateInfos(CommunicationAddress address, Guid projectId, DeviceType type, string serialNumber, string modelId, string oemSerialNumber, string oemModelId, string firmwareVersion, bool isProjectIdValid, uint serverPort, uint webSocketServerPort, NICDetails nic, bool isServing)
        {
            // Uses local time, not UTC.
            LastDiscovered = DateTime.Now;
            // The old address and project id are captured before they are overwritten, because the
            // change checks below compare against them.
            var oldAddress = CommunicationAddress;
            CommunicationAddress = address;

            var oldProjectId = ProjectId;
            ProjectId = projectId;


            Type = type;
            SerialNumber = serialNumber;
            ModelId = modelId;
            OemSerialNumber = oemSerialNumber;
            OemModelId = oemModelId;
            FirmwareVersion = firmwareVersion;
            IsProjectIdValid = isProjectIdValid;
            InstSysServerPort = serverPort;
            InstSysWebSocketServerPort = webSocketServerPort;
            // Example: model "A", OEM model "B", serial "123" and an empty OEM serial give "A" +
            // "B" + "_" + "123" = "AB_123". An OEM serial of "X9" replaces the serial, giving
            // "AB_X9".
            UniqueId = BuildUniqueId(ModelId, OemModelId, SerialNumber, OemSerialNumber);


            // Reachability is recomputed only when AddIfNotExist reports an addition or the
            // address changed. A repeat announcement on a known interface at the same address
            // skips it.
            if (m_discoveredOnNics.AddIfNotExist(nic) ||
                oldAddress != CommunicationAddress)
            {
                updateIsReachable();
            }

            if (oldProjectId != ProjectId)
            {
                updateDeployWithServer();
            }

            IsServing = isServing;

            // OnConnected does nothing if the device is already connected, so only the first
            // announcement after a disconnect logs and notifies.
            OnConnected();
        }


        protected virtual bool GetIsReachable()
        {
            // Addresses that are not IPAddress instances, or a null address, make the device
            // unreachable.
            var ipAddress = CommunicationAddress?.Address as IPAddress;
            return ipAddress != null &&
                   m_discoveredOnNics.Any(x => x.IsIPReachable(ipAddress));
        }

        /// <summary>
        /// Returns the first parseable interface address that can reach the device. Failing that,
        /// it returns the first parseable interface address, and null when no interface address
        /// parses or the list is empty. The reachability test is skipped for interfaces whose
        /// address does not parse.
        /// </summary>
        public IPAddress GetLocalCommunicationAddress()
        {
            var targetAddress = CommunicationAddress?.Address as IPAddress;
            IPAddress firstValidAddress = null;

            foreach (var nic in DiscoveredOnNics)
            {
                if (IPAddress.TryParse(nic.Address, out var localAddress))
                {
                    if ((targetAddress != null) &&
                        (nic.IsIPReachable(targetAddress)))
                    {
                        return localAddress;
                    }

                    if (firstValidAddress == null)
                        firstValidAddress = localAddress;
                }
            }

            return firstValidAddress;
        }

        public static string BuildUniqueId(string modelId, string oemModelId, string serialNumber, string oemSerialNumber)
        {
            var serialNumberString = string.IsNullOrEmpty(oemSerialNumber) ? serialNumber : oemSerialNumber;
            return modelId + oemModelId + "_" + serialNumberString;
        }

        #endregion

        #region utils

        /// <summary>
        /// Sorts servers ahead of all other types and treats any two devices of the same kind as
        /// equal. Example: x is a server and y an amplifier; the first test is false, x is a
        /// server, y is not, so the result is -1 and x comes first.
        /// </summary>
        public static int CompareServerFirst(InstSysRemoteDevice x, InstSysRemoteDevice y)
        {
            if ((x.Type == DeviceType.Server) == (y.Type == DeviceType.Server))
            {
                return 0;
            }

            if (x.Type != DeviceType.Server)
            {
                return 1;
            }

            if (y.Type != DeviceType.Server)
            {
                return -1;
            }

            return 0;
        }
        #endregion
        #region project id

        /// <summary>
        /// The flag makes a call that overlaps a running update return at once without waiting for
        /// it.
        /// </summary>
        public async Task UpdateProjectId()
        {
            if (m_isUpdatingProjectId)
            {
                return;
            }

            try
            {
                m_isUpdatingProjectId = true;
                // Per the note below, a null result clears the project rather than keeping the old
                // id.
                Guid? id = await InstallationSystemCommandsHelper.GetDeployedProjectId(this);
                if (id.HasValue == true)
                {
                    ProjectId = id.Value;
                    IsProjectIdValid = true;
                }
                else
                {
                    //NOTE: I know it's not safe to assume that if you can't read the id of the project
                    //      you have no project deployed, but if we keep the old id even if the call
                    //      to GetDeployedProjectId() fails then it is possible that an executable
                    //      stays forever in the 'Going Offline' state, because we will always retain
                    //      the same invalid project id, not being able to determine if the executable
                    //      has been connected to avoid the reconnection timeout of The Manager
                    ProjectId = Guid.Empty;
                    IsProjectIdValid = false;
                }
            }
            catch (Exception e)
            {
                // When the helper throws, the exception is only logged and the previous ProjectId
                // and IsProjectIdValid are kept.
                e.LogAsError($"Can't update project id for {UniqueId} ({CommunicationAddress})");
            }
            finally
            {
                m_isUpdatingProjectId = false;
            }
        }

        public Task UpdateProjectIdAsync()
        {
            // Task.Run starts UpdateProjectId on the thread pool, so even the part before its
            // first await stays off the caller's thread.
            return Task.Run(UpdateProjectId);
        }
        #endregion
    }
}
