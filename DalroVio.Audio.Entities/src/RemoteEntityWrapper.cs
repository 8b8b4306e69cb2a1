using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Firmware;
using DalroVio.Network;

namespace DalroVio.Audio.Entities
{
    /// <summary>
    /// One discovered device as the audio system lists it: the model it matches, its communication
    /// state and the project entities linked to it. A multi-entity model shares one wrapper among
    /// its role entities; <see cref="RoleUniqueIds"/> keeps each role's own unique id.
    /// </summary>
    public class RemoteEntityWrapper : DisposablePropertyChangedBase
    {
        private readonly object m_entitiesLock = new object();
        private readonly List<RemoteableEntity> m_entities = new List<RemoteableEntity>();
        private readonly List<Pair<string, string>> m_roleUniqueIds = new List<Pair<string, string>>();
        private readonly ReaderWriterLockSlim m_updateIsValidForTheCurrentSystemLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        private string m_communicationId;
        private string m_protocolId;
        private CommunicationAddress m_communicationAddress;
        private bool m_isConnected;
        private bool m_isReachable;
        private string m_firmwareVersionString;
        private bool m_isFirmwareSupported;
        private string m_discoveryString;
        private uint m_instSysServerPort;
        private Guid m_universoProjectId;
        private bool m_identificationRunning;
        private bool m_isValidForTheCurrentSystem = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteEntityWrapper"/> class.
        /// </summary>
        /// <param name="uniqueId">The wrapper id (for multi-entity models the role-stripped id)</param>
        /// <param name="communicationId">The communication id</param>
        /// <param name="protocolId">The protocol id</param>
        /// <param name="roleInfo">The role of the first discovered entity</param>
        /// <param name="model">The matched model</param>
        /// <param name="firmwareVersionString">The firmware version</param>
        /// <param name="isFirmwareSupported">Whether the firmware is supported</param>
        /// <param name="isReachable">Whether the network address is reachable</param>
        /// <param name="roleUniqueId">The unique id of the first role entity (null for single-entity models)</param>
        /// <param name="communicationAddress">The communication address</param>
        public RemoteEntityWrapper(string uniqueId, string communicationId, string protocolId, string roleInfo, IEntityModel model,
            string firmwareVersionString, bool isFirmwareSupported, bool isReachable, string roleUniqueId, CommunicationAddress communicationAddress)
        {
            UniqueId = uniqueId;
            Model = model;
            m_communicationId = communicationId;
            m_protocolId = protocolId;
            m_firmwareVersionString = firmwareVersionString;
            m_isFirmwareSupported = isFirmwareSupported;
            m_isReachable = isReachable;
            m_communicationAddress = communicationAddress;
            if (roleUniqueId != null)
            {
                m_roleUniqueIds.Add(new Pair<string, string>(roleInfo, roleUniqueId));
            }
        }

        public string UniqueId { get; }

        public IEntityModel Model { get; }

        /// <summary>
        /// The easy-swap id the remote entity was added with (null or empty when none).
        /// </summary>
        public string EasySwapId { get; set; }

        /// <summary>
        /// Gets the serial number: the second '|'-separated field of <see cref="UniqueId"/> ("model|serial|role"), or an empty string
        /// </summary>
        public string Serial
        {
            get
            {
                string[] fields = UniqueId?.Split('|') ?? Array.Empty<string>();
                return fields.Length > 1 ? fields[1] : string.Empty;
            }
        }

        public string CommunicationId => m_communicationId;

        public string ProtocolId => m_protocolId;

        public CommunicationAddress CommunicationAddress => m_communicationAddress;

        public bool IsConnected => m_isConnected;

        /// <summary>
        /// Gets whether the device's network address was reachable at the last connection update
        /// </summary>
        public bool IsReachable => m_isReachable;

        /// <summary>
        /// Gets the (role, unique id) pairs of a multi-entity device's role entities
        /// </summary>
        public IList<Pair<string, string>> RoleUniqueIds
        {
            get
            {
                lock (m_entitiesLock)
                {
                    return m_roleUniqueIds.ToList();
                }
            }
        }

        /// <summary>
        /// Gets the project entities linked to this device
        /// </summary>
        public IList<RemoteableEntity> Entities
        {
            get
            {
                lock (m_entitiesLock)
                {
                    return m_entities.ToList();
                }
            }
        }

        /// <summary>
        /// Gets the first linked entity, or null
        /// </summary>
        public RemoteableEntity Entity
        {
            get
            {
                lock (m_entitiesLock)
                {
                    return m_entities.FirstOrDefault();
                }
            }
        }

        public bool IsLinked
        {
            get
            {
                lock (m_entitiesLock)
                {
                    return m_entities.Count > 0;
                }
            }
        }

        /// <summary>
        /// Gets the id of the linked entity (empty when not linked)
        /// </summary>
        public Guid Id => Entity?.Id ?? Guid.Empty;

        /// <summary>
        /// Gets the link id of the linked entity, or null
        /// </summary>
        public string LinkId => Entity?.LinkId;

        /// <summary>
        /// Gets the firmware versions of the linked entity (null when not linked or when it gives none)
        /// </summary>
        public DalroVio.Collections.ObjectModel.ReadOnlyDictionary<string, string> FirmwareVersions => (Entity as DalroVio.Audio.Common.IProvideFirmwareVersions)?.FirmwareVersions;

        public string FirmwareVersionString
        {
            get => m_firmwareVersionString;
            set
            {
                if (SetPropertyValueWithPropertyEvents(value, ref m_firmwareVersionString))
                {
                    OnPropertyChanged(nameof(FirmwareVersion));
                }
            }
        }

        /// <summary>
        /// Gets the firmware version parsed from <see cref="FirmwareVersionString"/>, or <see cref="global::DalroVio.Entities.Firmware.FirmwareVersion.Empty"/>
        /// </summary>
        public FirmwareVersion FirmwareVersion => global::DalroVio.Entities.Firmware.FirmwareVersion.TryParse(m_firmwareVersionString, out var version) ? version : global::DalroVio.Entities.Firmware.FirmwareVersion.Empty;

        public bool IsFirmwareSupported
        {
            get => m_isFirmwareSupported;
            set => SetPropertyValueWithPropertyEvents(value, ref m_isFirmwareSupported);
        }

        public string DiscoveryString
        {
            get => m_discoveryString;
            set => SetPropertyValueWithPropertyEvents(value, ref m_discoveryString);
        }

        public uint InstSysServerPort
        {
            get => m_instSysServerPort;
            set => SetPropertyValueWithPropertyEvents(value, ref m_instSysServerPort);
        }

        /// <summary>
        /// Gets or sets the Universo site (cloud project) the device reports it is monitored in; Guid.Empty when none
        /// </summary>
        public Guid UniversoProjectId
        {
            get => m_universoProjectId;
            set => SetPropertyValueWithPropertyEvents(value, ref m_universoProjectId);
        }

        /// <summary>
        /// Gets the project the device reports it runs, as the install-system discovery last read it at this
        /// wrapper's address; Guid.Empty when the discovery does not know the device
        /// </summary>
        public Guid ProjectId => global::DalroVio.Audio.Common.InstallSys.Discovery.InstSysDiscoveryManager.Instance.GetAllDevices()
            .FirstOrDefault(device => device.CommunicationAddress == m_communicationAddress)?.ProjectId ?? Guid.Empty;

        /// <summary>
        /// Sends the device a quick IP change through the install-system discovery, to the device it last saw at this
        /// wrapper's address; nothing is sent when the discovery does not know the device
        /// </summary>
        public void QuickChangeIp(global::DalroVio.Network.Abstraction.NetworkRouting mode, System.Net.IPAddress ipAddress,
            System.Net.IPAddress subnet, System.Net.IPAddress gateway)
        {
            var discovery = global::DalroVio.Audio.Common.InstallSys.Discovery.InstSysDiscoveryManager.Instance;
            discovery.ChangeIp(discovery.GetAllDevices().FirstOrDefault(device => device.CommunicationAddress == m_communicationAddress),
                mode, ipAddress, subnet, gateway);
        }

        public bool IdentificationRunning
        {
            get => m_identificationRunning;
            set => SetPropertyValueWithPropertyEvents(value, ref m_identificationRunning);
        }

        /// <summary>
        /// Gets the lock readers take to read <see cref="IsValidForTheCurrentSystem"/> together with the linked entities
        /// </summary>
        public ReaderWriterLockSlim UpdateIsValidForTheCurrentSystemLock => m_updateIsValidForTheCurrentSystemLock;

        /// <summary>
        /// Gets or sets whether the device may be used by the currently open system; written under the write lock
        /// </summary>
        public bool IsValidForTheCurrentSystem
        {
            get => m_isValidForTheCurrentSystem;
            set
            {
                bool changed;
                m_updateIsValidForTheCurrentSystemLock.EnterWriteLock();
                try
                {
                    changed = m_isValidForTheCurrentSystem != value;
                    m_isValidForTheCurrentSystem = value;
                }
                finally
                {
                    m_updateIsValidForTheCurrentSystemLock.ExitWriteLock();
                }

                if (changed)
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Records the role and unique id of a further role entity of a multi-entity device
        /// </summary>
        public void InsertEntityInfo(RemoteEntity entity)
        {
            lock (m_entitiesLock)
            {
                if (!m_roleUniqueIds.Any(pair => pair.Second == entity.UniqueId))
                {
                    m_roleUniqueIds.Add(new Pair<string, string>(entity.RoleInfo, entity.UniqueId));
                }
            }
        }

        /// <summary>
        /// Adds or removes a linked project entity
        /// </summary>
        public void EntitiesMgmt(RemoteableEntity entity, NotifyCollectionChangedAction action)
        {
            bool wasLinked;
            bool changed;
            lock (m_entitiesLock)
            {
                wasLinked = m_entities.Count > 0;
                switch (action)
                {
                    case NotifyCollectionChangedAction.Add:
                        changed = !m_entities.Contains(entity);
                        if (changed)
                        {
                            m_entities.Add(entity);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        changed = m_entities.Remove(entity);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        changed = m_entities.Count > 0;
                        m_entities.Clear();
                        break;
                    default:
                        changed = false;
                        break;
                }
            }

            if (!changed)
            {
                return;
            }

            OnPropertyChanged(nameof(Entities));
            OnPropertyChanged(nameof(Entity));
            OnPropertyChanged(nameof(Id));
            OnPropertyChanged(nameof(LinkId));
            if (wasLinked != IsLinked)
            {
                OnPropertyChanged(nameof(IsLinked));
            }
        }

        public void _OnConnected(string communicationId, string protocolId, CommunicationAddress communicationAddress, bool isReachable)
        {
            SetPropertyValueWithPropertyEvents(communicationId, ref m_communicationId, nameof(CommunicationId));
            SetPropertyValueWithPropertyEvents(protocolId, ref m_protocolId, nameof(ProtocolId));
            SetPropertyValueWithPropertyEvents(communicationAddress, ref m_communicationAddress, nameof(CommunicationAddress));
            SetPropertyValueWithPropertyEvents(isReachable, ref m_isReachable, nameof(IsReachable));
            SetPropertyValueWithPropertyEvents(true, ref m_isConnected, nameof(IsConnected));
        }

        public void _OnCommunicationChanged(string communicationId, CommunicationAddress communicationAddress, bool isReachable)
        {
            SetPropertyValueWithPropertyEvents(communicationId, ref m_communicationId, nameof(CommunicationId));
            SetPropertyValueWithPropertyEvents(communicationAddress, ref m_communicationAddress, nameof(CommunicationAddress));
            SetPropertyValueWithPropertyEvents(isReachable, ref m_isReachable, nameof(IsReachable));
        }

        public void _OnDisconnected()
        {
            SetPropertyValueWithPropertyEvents(false, ref m_isConnected, nameof(IsConnected));
        }

        public bool Equals(RemoteEntityWrapper other)
        {
            return other != null && UniqueId == other.UniqueId;
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            lock (m_entitiesLock)
            {
                m_entities.Clear();
            }

            m_updateIsValidForTheCurrentSystemLock.Dispose();
            base.DisposeManagedResources();
        }
    }
}
