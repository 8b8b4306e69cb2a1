/*
 * AudioSystem holds a project's entities and pairs them with the devices the communication manager
 * discovers. Each discovered remote entity is wrapped in m_WrapRegister; a model with several
 * entities gathers all its role entities under one wrapper, keyed by the first two '|' segments of
 * their unique ids. Link records a local RemoteableEntity against a remote unique id in
 * m_LinksRegistry and hooks events, so commands travel out and operations come back. Two one-shot
 * timers run while the communication manager runs: one probes remote entities, the other resends
 * periodic status commands. GetStatus, SetStatus, the Restore* methods and the static
 * Get*Representation helpers convert entities, groups, zones, speakers, features and links to and
 * from AudioSystemStatus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Threading;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows.InstallSys.UpdateManagers;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Common.Windows.Extensions;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Diagnostics.Logging;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Definition;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.BaseImplementations;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.FirmwareUpdate;
using DalroVio.MVVM;
using DalroVio.Network;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Helpers.WIZnet;
using DalroVio.Network.Helpers.WIZnet.Models;
using DalroVio.Network.Interfaces;
using DalroVio.Threading;
using DalroVio.WebSDK;
using DalroVio.WebSDK.Models;
using DalroVio.WebSDK.PackageManager;

namespace DalroVio.Audio.Windows
{
    public sealed partial class AudioSystem : BaseEntitySystem, INotifyPropertyChanged, IFeatureable, IDisposable, IEventDefinitionProvider
    {
        #region Events

        /// <summary>
        /// Raised at the end of a successful Link, after the link is registered, SignalLinked has
        /// run and the wrapper has received the entity; the public Link always passes fireEvent
        /// true.
        /// </summary>
        public event EventHandler<LinkCreatedEventArgs> LinkCreated;
        /// <summary>
        /// Raised at the end of a successful Unlink; the wrapper in the arguments is null when no
        /// wrap entry matched the unlinked remote entity.
        /// </summary>
        public event EventHandler<LinkRemovedEventArgs> LinkRemoved;
        /// <summary>
        /// Raised by OnResetted after the base reset has run and Name is back to "New system".
        /// </summary>
        public event EventHandler<AudioSystemResettedEventArgs> Resetted;
        /// <summary>
        /// Raised by OnResetting after the base class has run its own resetting step.
        /// </summary>
        public event EventHandler<EventArgs> Resetting;
        /// <summary>
        /// For single-entity models this is raised through signalRemoteEntityFound, which calls
        /// each handler separately; for multi-entity models it is raised directly, and only once
        /// the last role entity has joined its wrapper.
        /// </summary>
        public event EventHandler<RemoteEntityWrapperAddedEventArgs> RemoteEntityWrapperAdded;
        public event EventHandler<RemoteEntityWrapperRemovedEventArgs> RemoteEntityWrapperRemoved;
        /// <summary>
        /// Raised when applying an operation received from a remote entity to its linked local
        /// entity throws; the exception goes no further than this event.
        /// </summary>
        public event EventHandler<EntityUnhandledExceptionEventArgs> OperationExecuteUnhandledException;
        /// <summary>
        /// Declared with new, so it hides the base event; OnPropertyChanged raises only this one,
        /// and handlers attached through a base-typed reference receive nothing from it.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised whenever a wrap entry is found for a remote entity that reported an ICallNotify
        /// operation, after any identification flags have been toggled.
        /// </summary>
        public event EventHandler<RemoteEntityWrapperEventArgs> RemoteEntitySentCallOperation;
        /// <summary>
        /// Forwards each device update from WIZnetManager, paired with that device's IsReachable
        /// flag at the time of the update.
        /// </summary>
        public event EventHandler<KeyValuePair<INetworkDevice, bool>> NetworkDeviceFound;
        #endregion

        #region Members
        /// <summary>
        /// How many priority input GPIs, scene selectors and system standby GPIs one system holds (the workspace's
        /// design mode offers no further one once the count is reached).
        /// </summary>
        public const int MaxPriorityInputCount = 1;
        public const int MaxSceneSelectorCount = 1;
        public const int MaxSysStandbyCount = 1;
        /// <summary>
        /// Maps the unique id of each linked remote entity (the LinkId of the local entity) to its
        /// link entry; a remote id holds at most one link, and Link checks this under the write
        /// token.
        /// </summary>
        private readonly ThreadSafeDictionary<string, LinkEntry> m_LinksRegistry;
        /// <summary>
        /// Its ModelAdded and ModelRemoved events feed AddModel and RemoveModel of the base system;
        /// wrap keys and firmware checks also resolve models through it.
        /// </summary>
        private readonly EntityModelManager m_ModelManager;
        private readonly AudioSystemModificationManager m_modificationManager;
        /// <summary>
        /// Stays null until InstallationSystemManager first reports a deployed server; it is then
        /// created once and stopped and disposed in Dispose.
        /// </summary>
        private ServerfullUpdateManager m_serverfullUpdateManager;
        private readonly CommunicationManager m_CommunicationManager;
        /// <summary>
        /// The wrappers that callers see: a single-entity wrapper is added as soon as it is found,
        /// and a multi-entity wrapper only when all of its role entities are present.
        /// </summary>
        private readonly ThreadSafeList<RemoteEntityWrapper> m_RemoteEntities;
        /// <summary>
        /// One-shot timer for periodic commands; OnAutoInvokeTimerTimeout rearms it after each pass
        /// while the communication manager is running.
        /// </summary>
        private readonly Timer m_AutoInvokeTimer;
        /// <summary>
        /// One-shot timer for probing; OnAutoProbeTimerTimeout rearms it after each pass while the
        /// communication manager is running.
        /// </summary>
        private readonly Timer m_AutoProbeTimer;
        /// <summary>
        /// Keyed by the wrap unique id: the full remote unique id for single-entity models (or an
        /// unknown model), and the first two '|' segments for multi-entity models.
        /// </summary>
        private readonly ThreadSafeDictionary<string, WrapEntry> m_WrapRegister;
        /// <summary>
        /// Read each time the periodic timer is rearmed, so a new value takes effect from the next
        /// pass.
        /// </summary>
        private TimeSpan m_MinPeriodicInvokeDelay;
        private String m_Name;
        /// <summary>
        /// Read each time the probe timer is rearmed, so a new value takes effect from the next
        /// pass.
        /// </summary>
        private TimeSpan m_ProbeDelay;
        private IEventManager m_eventManager;
        private readonly FeatureCollection m_Features;
        /// <summary>
        /// Keyed by the local entity's Id; the predicate receives the entity and the probe decision
        /// already computed, and its result replaces that decision.
        /// </summary>
        private readonly ThreadSafeDictionary<Guid, Func<IEntity, bool, bool>> m_ProbePredicateRegistry;
        /// <summary>
        /// One list of periodic command states per linked remote entity; Link creates the list
        /// under the links write token and Unlink removes it under the same token.
        /// </summary>
        private readonly ThreadSafeDictionary<RemoteEntity, ThreadSafeList<PeriodicInvokeState>> m_periodicPendingEntities;
        /// <summary>
        /// Commands sent to every linked entity in addition to those of its model; every access
        /// locks the list itself.
        /// </summary>
        private readonly List<PeriodicInvokeCommandData> m_systemPeriodicCommands = new List<PeriodicInvokeCommandData>();
        private AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Starts at MinValue, so the first probe pass that finds a linked entity disconnected can
        /// start a discovery at once.
        /// </summary>
        private DateTime m_LastProbeDiscovery = DateTime.MinValue;
        /// <summary>
        /// Minimum time between two discoveries started by the probe pass, for example 30 s with
        /// the default.
        /// </summary>
        private TimeSpan m_ProbeDiscoveryDelay = TimeSpan.FromSeconds(30);
        #endregion
        #region Inner Classes

        /// <summary>
        /// Ties one wrapper to the remote entities that make it up and runs the identification
        /// toggle, with a one-shot timer that clears the identification flags when the model's
        /// timeout expires.
        /// </summary>
        private class WrapEntry : DisposableBase
        {
            private readonly RemoteEntity m_Entity;
            private readonly RemoteEntityWrapper m_Wrapper;
            private readonly Timer m_IdentificationTimer;
            /// <summary>
            /// In milliseconds; it stays 0, and the identification command stays null, when the
            /// wrapper's model is not an IRemoteableEntityModel, in which case IdentifyMySelf does
            /// nothing.
            /// </summary>
            private readonly Int32 m_IdentificationTimerDueTime;
            private readonly Command m_IdentificationCommand;


            /// <summary>
            /// With EntitiesNumber 1 the remote unique id is returned as it is; otherwise "A|B|C"
            /// gives "A|B", so every role of one device shares one key. An id with no '|' fails at
            /// the second index.
            /// </summary>
            public static String GetUniqueId(RemoteEntity entity, IEntityModel model)
            {
                if (model.EntitiesNumber == 1)
                    return entity.UniqueId;

                var originalRoleUniqueIds = entity.UniqueId.Split('|');
                return $"{originalRoleUniqueIds[0]}|{originalRoleUniqueIds[1]}";
            }
            public RemoteEntityWrapper Wrapper
            {
                get; private set;
            }

            public List<RemoteEntity> Entities
            {
                get; private set;
            }

            /// <summary>
            /// Serializes IdentifyMySelf calls, so reading IdentificationRunning, changing the
            /// timer and sending the command happen as one step.
            /// </summary>
            private readonly object m_IdentificationSyncRoot = new object();

            /// <summary>
            /// Starts the entry with its first remote entity; multi-entity models add the others
            /// through InsertEntity.
            /// </summary>
            public WrapEntry(RemoteEntity entity, RemoteEntityWrapper wrapper)
            {
                Entities = new List<RemoteEntity>();
                Entities.Add(entity);

                Wrapper = wrapper;
                Wrapper.PropertyChanged += OnPropertyChanged;

                // Created without a due time, so it does not fire until IdentifyMySelf arms it.
                m_IdentificationTimer = new Timer(OnIdentificationTimeOut);
                if (wrapper.Model is IRemoteableEntityModel)
                {
                    var model = (IRemoteableEntityModel)wrapper.Model;
                    // The model timeout is given in seconds: 30 becomes 30000 ms.
                    m_IdentificationTimerDueTime = model.IdentificationTimeOut * 1000;
                    m_IdentificationCommand = model.IdentificationCommand;
                }
            }

            /// <summary>
            /// Called for each further role entity of a multi-entity device; it adds no duplicate
            /// check.
            /// </summary>
            public void InsertEntity(RemoteEntity entity)
            {
                Entities.Add(entity);
            }

            /// <summary>
            /// When the wrapper becomes linked while identification is running, the timer is
            /// stopped and IdentifyMySelf is called with no desired state; since the flag is true
            /// it toggles off, and the off command is sent to the device.
            /// </summary>
            private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var senderWrapper = (RemoteEntityWrapper)sender;
                if (e.PropertyName.Equals(nameof(RemoteEntityWrapper.IsLinked))
                    && senderWrapper != null
                    && senderWrapper.IsLinked
                    && senderWrapper.IdentificationRunning)
                {
                    m_IdentificationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    IdentifyMySelf();
                }
            }

            /// <summary>
            /// With desiredState null the current wrapper flag is inverted; otherwise the given
            /// state is applied. Turning on arms the timeout and turning off cancels it. With
            /// executeCommand false only the flags change and nothing is sent.
            /// </summary>
            public void IdentifyMySelf(Boolean executeCommand = true, Boolean? desiredState = null)
            {
                lock (m_IdentificationSyncRoot)
                {
                    if (m_IdentificationCommand != null)
                    {
                        bool turnOn;
                        if (desiredState.HasValue)
                        {
                            turnOn = desiredState.Value;
                        }
                        else
                        {
                            // Example: IdentificationRunning false makes turnOn true, so the timer
                            // is armed and the on command is sent.
                            turnOn = !Wrapper.IdentificationRunning;
                        }

                        if (turnOn)
                        {
                            // The timer fires once after the due time; a later call that turns
                            // identification on again restarts the countdown.
                            m_IdentificationTimer.Change(m_IdentificationTimerDueTime, Timeout.Infinite);
                            Wrapper.IdentificationRunning = true;
                            // Wrapper.Entities are the local entities linked to this wrapper, not
                            // the remote entities in this entry's Entities list.
                            foreach (var relatedEntity in Wrapper.Entities)
                            {
                                relatedEntity.IdentificationRunning = true;
                            }
                        }
                        else
                        {
                            m_IdentificationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            Wrapper.IdentificationRunning = false;
                            foreach (var relatedEntity in Wrapper.Entities)
                            {
                                relatedEntity.IdentificationRunning = false;
                            }
                        }

                        if (executeCommand)
                        {
                            // An aggregated command is split, and each inner command is sent on
                            // its own to every remote entity.
                            if (m_IdentificationCommand is BaseAggregatedCommand)
                            {
                                foreach (var command in ((BaseAggregatedCommand)m_IdentificationCommand).Commands)
                                {
                                    ExecuteIdentificationCommand(command);
                                }
                            }
                            else
                            {
                                ExecuteIdentificationCommand(m_IdentificationCommand);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// TurnOff is set from the flag that was just updated, so the command carries the new
            /// state; the command is executed on each remote entity of the entry. Any command that
            /// is not an IIdentificationCommand throws.
            /// </summary>
            private void ExecuteIdentificationCommand(Command identificationCommand)
            {
                if (identificationCommand is IIdentificationCommand)
                {
                    ((IIdentificationCommand)identificationCommand).TurnOff = !Wrapper.IdentificationRunning;
                    foreach (var relatedEntities in Entities)
                    {
                        relatedEntities.Execute(identificationCommand);
                    }
                }
                else
                {
                    throw new ArgumentException("Identification Command not Valid !");
                }
            }

            /// <summary>
            /// Runs on a timer thread once the timeout expires; it only clears the flags on the
            /// wrapper and its linked entities, and it sends no off command.
            /// </summary>
            private void OnIdentificationTimeOut(object state)
            {
                Wrapper.IdentificationRunning = false;
                foreach (var relatedEntities in Wrapper.Entities)
                {
                    relatedEntities.IdentificationRunning = false;
                }
            }

            #region Overrides of DisposingObject

            /// <summary>
            /// Detaches from the wrapper so it no longer drives identification from IsLinked
            /// changes.
            /// </summary>
            protected override void DisposeManagedResources()
            {
                Wrapper.PropertyChanged -= OnPropertyChanged;
                base.DisposeManagedResources();
            }

            #endregion
        }

        /// <summary>
        /// Pairs a local entity with the remote entity it is linked to; both are fixed once the
        /// entry is created.
        /// </summary>
        private class LinkEntry
        {
            public RemoteableEntity Entity
            {
                get { return m_Entity; }
            }

            public RemoteEntity RemoteEntity
            {
                get { return m_RemoteEntity; }
            }

            public LinkEntry(RemoteableEntity entity, RemoteEntity remoteEntity)
            {
                m_Entity = entity;
                m_RemoteEntity = remoteEntity;
            }

            private readonly RemoteableEntity m_Entity;
            private readonly RemoteEntity m_RemoteEntity;
        }

        /// <summary>
        /// State of one periodic command for one remote entity. Deadline starts at MinValue, so the
        /// first check finds it due. Pending is true from the send until the matching answer or
        /// failure arrives.
        /// </summary>
        public class PeriodicInvokeState
        {
            public PeriodicInvokeCommandData Data { get; private set; }
            public DateTime Deadline { get; set; }
            public Boolean Pending { get; set; }

            public PeriodicInvokeState(PeriodicInvokeCommandData data)
            {
                Data = data;
                Deadline = DateTime.MinValue;
                Pending = false;
            }

            /// <summary>
            /// Shows the deadline and the command data, for logs and debugging.
            /// </summary>
            public override string ToString()
            {
                return $"[{Deadline.ToANSIString()}] {Data?.ToString()}";
            }
        }
        #endregion
        #region Properties
        public TimeSpan ProbeDiscoveryDelay
        {
            get { return m_ProbeDiscoveryDelay; }
            set { m_ProbeDiscoveryDelay = value; }
        }

        /// <summary>
        /// While true, a probe pass sends no probe and starts no discovery, but the timer keeps
        /// rearming.
        /// </summary>
        public bool ProbeIsPaused{ get; set; }

        /// <summary>
        /// A read-only view of the wrappers list; what it reflects after later additions depends on
        /// AsReadOnly.
        /// </summary>
        public ThreadSafeReadOnlyList<RemoteEntityWrapper> RemoteEntities
        {
            get { return m_RemoteEntities.AsReadOnly(); }
        }
        public EntityModelManager ModelManager
        {
            get { return m_ModelManager; }
        }

        /// <summary>
        /// The SpeakerMate models the plug-ins registered; mates read from a project find their model here.
        /// </summary>
        public SpeakerMateModelManager SpeakerMateModelManager { get; } = new SpeakerMateModelManager();
        /// <summary>
        /// Delegates to the communication manager, so it belongs to the manager created in the
        /// constructor.
        /// </summary>
        public ProtocolManager ProtocolManager
        {
            get { return m_CommunicationManager.ProtocolManager; }
        }

        public AudioSystemModificationManager ModificationManager
        {
            get
            {
                return m_modificationManager;
            }
        }
        public CommunicationManager CommunicationManager
        {
            get { return m_CommunicationManager; }
        }
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public TimeSpan MinPeriodicInvokeDelay
        {
            get { return m_MinPeriodicInvokeDelay; }
            set
            {
                if (m_MinPeriodicInvokeDelay != value)
                {
                    m_MinPeriodicInvokeDelay = value;
                    OnPropertyChanged("MinPeriodicDelay");
                }
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public TimeSpan ProbeDelay
        {
            get { return m_ProbeDelay; }
            set
            {
                if (m_ProbeDelay != value)
                {
                    m_ProbeDelay = value;
                    OnPropertyChanged("ProbeDelay");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged on change; SetStatus writes m_Name directly, so loading a status
        /// raises no notification.
        /// </summary>
        public String Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Entities of the system that implement IFeatureable; the sequence is evaluated each time
        /// it is enumerated.
        /// </summary>
        public IEnumerable<IFeatureable> FeatureableChildren
        {
            get { return Entities.OfType<IFeatureable>(); }
        }

        public FeatureCollection Features
        {
            get { return m_Features; }
        }

        /// <summary>
        /// Counts wrappers whose IsLinked is set, not local entities; a multi-entity wrapper counts
        /// once.
        /// </summary>
        public int LinkedEntityCount
        {
            get { return m_RemoteEntities.Count(x => x.IsLinked); }
        }

        /// <summary>
        /// Counts wrappers whose IsConnected is set.
        /// </summary>
        public int ConnectedEntityCount
        {
            get { return m_RemoteEntities.Count(x => x.IsConnected); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Delegates to the full constructor with 11 and 4096000, which go to the communication
        /// manager as prioritiesCount and unhandledThreshold.
        /// </summary>
        public AudioSystem(TimeSpan minPeriodicInvokeDelay, TimeSpan probeDelay)
             : this(minPeriodicInvokeDelay, probeDelay, 11, 4096000)
        {
        }

        /// <summary>
        /// Serializes AddAndLinkAllEntities and AddAndLinkEntity; the nested lock in
        /// AddAndLinkEntity re-enters on the same thread, because C# lock is reentrant.
        /// </summary>
        readonly object m_AddAndLinkSyncRoot = new object();

        private readonly EventWaitHandle m_waiter = new EventWaitHandle(true, EventResetMode.AutoReset);
        /// <summary>
        /// Builds the registries and the communication manager, then subscribes to its start, stop
        /// and remote entity events. The timers are created stopped; only the manager's Started
        /// event starts them. The system also attaches to the installation system manager, to
        /// WIZnetManager's static update event and to the event manager, which starts monitoring
        /// this system.
        /// </summary>
        public AudioSystem(TimeSpan minPeriodicInvokeDelay, TimeSpan probeDelay, int prioritiesCount, int unhandledThreshold)
            : base()
        {
            ProbeIsPaused = false;
            m_ProbePredicateRegistry = new ThreadSafeDictionary<Guid, Func<IEntity, bool, bool>>();
            m_Name = "New system";

            m_WrapRegister = new ThreadSafeDictionary<String, WrapEntry>();
            m_RemoteEntities = new ThreadSafeList<RemoteEntityWrapper>();

            m_CommunicationManager = new CommunicationManager("MAIN_COM_MANAGER", prioritiesCount, unhandledThreshold);

            m_MinPeriodicInvokeDelay = minPeriodicInvokeDelay;
            m_ProbeDelay = probeDelay;

            m_ModelManager = new EntityModelManager();
            m_ModelManager.ModelAdded += OnModelAdded;
            m_ModelManager.ModelRemoved += OnModelRemoved;

            m_LinksRegistry = new ThreadSafeDictionary<String, LinkEntry>();
            m_periodicPendingEntities = new ThreadSafeDictionary<RemoteEntity, ThreadSafeList<PeriodicInvokeState>>();

            m_CommunicationManager.Started += OnCommunicationManagerStarted;
            m_CommunicationManager.Stopped += OnCommunicationManagerStopped;

            m_CommunicationManager.RemoteEntityFound += OnRemoteEntityFound;
            m_CommunicationManager.RemoteEntityInformationsChanged += OnRemoteEntityInformationsChanged;
            m_CommunicationManager.RemoteEntityRemoved += OnRemoteEntityRemoved;
            m_CommunicationManager.RemoteEntityRemoving += OnRemoteEntityRemoving;

            m_AutoInvokeTimer = new Timer(OnAutoInvokeTimerTimeout);
            m_AutoProbeTimer = new Timer(OnAutoProbeTimerTimeout);
            m_Features = new FeatureCollection(this);
            m_modificationManager = new AudioSystemModificationManager(this);
            InstallationSystemManager.Instance.PropertyChanged += InstallationSystemManager_PropertyChanged;

            WIZnetManager.OnWiznetUpdated += WIZnetManager_OnWiznetUpdated;

            m_eventManager = IoC.Get<IEventManager>();
            m_eventManager.StartMonitoring(this);
            // Removing the handler before adding it keeps a single subscription for this handler,
            // even if this line runs again.
            ModelManager.ModelAdded -= ModelManager_ModelAdded;
            ModelManager.ModelAdded += ModelManager_ModelAdded;
        }

        /// <summary>
        /// The serverfull update manager follows the deployed installation-system server from the first time one is set
        /// (the plug-ins, whose web-socket protocols it registers, are loaded by then); it follows the later changes itself.
        /// </summary>
        private void InstallationSystemManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to DeployedServer, only while no update manager exists and only when a
            // server is actually set, so it runs at most once per system.
            if (e.PropertyName != nameof(InstallationSystemManager.DeployedServer) || m_serverfullUpdateManager != null
                || InstallationSystemManager.Instance.DeployedServer == null)
                return;

            m_serverfullUpdateManager = new ServerfullUpdateManager(this, InstallationSystemManager.Instance);
            // Starts with a null argument; from then on the update manager itself follows later
            // server changes.
            m_serverfullUpdateManager.Start(null);
        }

        /// <summary>
        /// Every added model that also provides event definitions gets them registered with the
        /// event manager; other models are ignored.
        /// </summary>
        private void ModelManager_ModelAdded(object sender, EntityModelAddedEventArgs e)
        {
            if (!(e.Model is IEventDefinitionProvider prov))
                return;
            IoC.Get<IEventManager>()
                .RegisterEventDefinition(prov);

        }

        /// <summary>
        /// Releases the timers and the update manager, and suppresses the finalizer, which would
        /// release nothing anyway.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Keeps the base model list in step with the model manager when a model is removed.
        /// </summary>
        private void OnModelRemoved(object sender, EntityModelRemovedEventArgs args)
        {
            RemoveModel(args.Model);
        }

        /// <summary>
        /// Keeps the base model list in step with the model manager when a model is added.
        /// </summary>
        private void OnModelAdded(object sender, EntityModelAddedEventArgs args)
        {
            AddModel(args.Model);
        }

        /// <summary>
        /// Model lookups by the base class go through the model manager.
        /// </summary>
        protected override Boolean OnTryGetModel(String modelId, out IEntityModel model)
        {
            return m_ModelManager.TryGetModel(modelId, out model);
        }

        /// <summary>
        /// Works on an array snapshot, so wrappers added or removed during the loop do not disturb
        /// it. It returns how many wrappers got a new local entity and link; those already linked
        /// count as failures.
        /// </summary>
        public Int32 AddAndLinkAllEntities()
        {
            lock (m_AddAndLinkSyncRoot)
            {
                var entities = m_RemoteEntities.ToArray();
                int count = 0;

                foreach (var entity in entities)
                {
                    RemoteableEntity remoteableEntity;
                    if (AddAndLinkEntity(entity.UniqueId, out remoteableEntity))
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Creates a local entity from the wrapper's model and links it. The result is false when
        /// the remote id is already linked, has no wrap entry, or the entity cannot be added.
        /// remoteableEntity is set only for single entities and stays null for multi-entity ones.
        /// </summary>
        public Boolean AddAndLinkEntity(String remoteEntityId, out RemoteableEntity remoteableEntity, Boolean speakerSide = false)
        {
            lock (m_AddAndLinkSyncRoot)
            {
                remoteableEntity = null;

                if (m_LinksRegistry.ContainsKey(remoteEntityId))
                {
                    return false;
                }

                WrapEntry wrapEntry;

                if (!m_WrapRegister.TryGetValue(remoteEntityId, out wrapEntry))
                {
                    return false;
                }

                var wrapInfo = wrapEntry.Wrapper;
                IEntity entity;
                // An unmodelled wrapper passes an empty model id. The initializer sets
                // IsSpeakerSide from speakerSide on entities that support both workspace sides,
                // and always accepts the entity.
                var added = AddEntity(wrapInfo.Model != null ? wrapInfo.Model.UniqueId : string.Empty, null, out entity, StatusOperation.None, null,
                    e =>
                    {

                        var iProvideSpeaker = e as ISupportBothWorkspaceSides;
                        if (iProvideSpeaker != null)
                            iProvideSpeaker.IsSpeakerSide = speakerSide;
                        return true;
                    });

                if (!added)
                {
                    return false;
                }

                // Each synchronizable child is linked to the remote entity whose RoleInfo equals
                // its own; a child without IProvideRoleInfo throws InvalidDataException, and a
                // role with no matching remote entity makes First throw.
                var multyEntities = entity as MultiSynchronizableEntity;
                if (multyEntities != null)
                {
                    bool rsl = true;


                    foreach (var synchronizable in multyEntities.SynchronizableChildrens)
                    {
                        var iProvide = synchronizable as IProvideRoleInfo;
                        if (iProvide == null)
                        {
                            throw new InvalidDataException();
                        }

                        // The flag is set before Link runs, so it is already in place when the
                        // link is signalled.
                        synchronizable.IgnoreNextDesynchronization = true;
                        var remote = wrapEntry.Entities.First(re => re.RoleInfo == iProvide.RoleInfo);
                        // With &= every child is still attempted after a failure, and the overall
                        // result is false if any child failed.
                        rsl &= Link(synchronizable, remote.UniqueId);
                    }

                    return rsl;
                }
                else
                {
                    remoteableEntity = entity as RemoteableEntity;

                    if (remoteableEntity == null)
                    {
                        return false;
                    }
                    else
                    {
                        remoteableEntity.IgnoreNextDesynchronization = true;
                        // Linked by the wrapper's unique id, which for a single-entity model is
                        // the remote entity's own id.
                        return Link(remoteableEntity, wrapInfo.UniqueId);
                    }
                }
            }
        }

        /// <summary>
        /// Before removal, every linked remoteable part (the children of a multi-entity or the
        /// entity itself) is unlinked; then the speaker ways that use any of its speakerables are
        /// unassigned.
        /// </summary>
        protected override void OnEntityRemoving(IEntity entity)
        {
            base.OnEntityRemoving(entity);

            var entities = new List<RemoteableEntity>();

            if (entity is MultiSynchronizableEntity)
            {
                entities.AddRange(((MultiSynchronizableEntity)entity).SynchronizableChildrens);
            }
            else if (entity is RemoteableEntity)
            {
                entities.Add((RemoteableEntity)entity);
            }

            foreach (var egEntity in entities)
            {
                Unlink(egEntity);
            }

            if (entity is ISpeakerableEntity speakerableEntity && speakerableEntity.Speakerables != null)
            {
                foreach (var speakerable in speakerableEntity.Speakerables)
                {
                    // Speaker ways that were assigned to the deleted Speakerable get unassigned instead.
                    foreach (var sw in Entities.OfType<ISpeaker>().SelectMany(speaker => speaker.Ways.Where(sw => sw.Member == speakerable)))
                    {
                        sw.TryAssignSpeakerable(null);
                    }
                }
            }
        }

        /// <summary>
        /// Cleanup runs in this order: event monitoring is detached and active events cleared, the
        /// system is marked modified, the probe predicate dropped, then group, zone and zoneable
        /// relations cleared and subscribers told, before the base raises its removed notification.
        /// </summary>
        protected override void OnEntityRemoved(EntityRemovedEventArgs args)
        {
            var entity = args.Entity;

            detachEventManager(entity);

            IoC.Get<IEventManager>()
                .RemoveAllActiveEventsRelativeToTarget(entity);

            ModificationManager.SetIsModified(true, true);
            // Clear probe predicate associated with the Entity
            UnregisterProbePredicate(entity);

            if (entity is IGroup group)
            {
                // A removed group releases all its members.
                group.Members.Clear();
            }

            // The entity and all its nested children are taken out of every group that holds them.
            ClearGroupingRelation(entity);

            if (entity is IZone zone)
            {
                zone.Zoned.Clear();
            }

            if (entity is IZoneable zoneable)
            {
                IZoneableExtensions.Unassign(zoneable);
            }

            if (entity is IZoneableEntity zoneableEntity)
            {
                IZoneableEntityExtensions.Unassign(zoneableEntity);
            }

            foreach (var subscriber in Entities.OfType<IEntitySubscriber>())
            {
                subscriber.OnEntityRemoved(entity);
            }

            IoC.Get<IEventManager>().StopMonitoring(args.Entity);

            base.OnEntityRemoved(args);
        }

        /// <summary>
        /// Walks the container tree recursively, removing each groupable from every group it
        /// belongs to; the groups are copied with ToArray first, so the loop runs over a copy. A
        /// null container or null children ends the walk.
        /// </summary>
        private static void ClearGroupingRelation(IComponentContainer container)
        {
            if (container == null) return;

            if (container is IGroupable groupable)
                groupable.Groups?.ToArray().ForEach(g => g?.Members?.Remove(groupable));

            var children = container.Children;
            if (children == null)
                return;

            foreach (var child in children)
                ClearGroupingRelation(child);
        }

        /// <summary>
        /// Subscribers hear about the entity first; then monitoring is attached, and the base
        /// notification comes last.
        /// </summary>
        protected override void OnEntityAdded(EntityAddedEventArgs args)
        {
            foreach (var subscriber in Entities.OfType<IEntitySubscriber>())
            {
                subscriber.OnEntityAdded(args.Entity);
            }

            attachEventManager(args.Entity);

            base.OnEntityAdded(args);
        }

        /// <summary>
        /// Only remoteable entities are monitored; they also get realign, reconfigure and
        /// forcing-link-up handlers, which detachEventManager removes again.
        /// </summary>
        private void attachEventManager(IEntity entity)
        {
            if (!(entity is RemoteableEntity rm))
                return;
            IoC.Get<IEventManager>().StartMonitoring(entity);
            rm.RealignSucceeded += remoteable_RealignSucceeded;
            if (rm is IReconfigurableEntity rc)
                rc.Reconfigured += riconfigurable_Reconfigured;
            rm.ForcingLinkUp += Remoteable_ForcingLinkUp;
        }

        /// <summary>
        /// Forcing the link up is allowed only when the entity is linked, its link is registered
        /// and that remote entity is connected. Example: linked but disconnected gives Cancel true;
        /// unlinked always gives Cancel true.
        /// </summary>
        private void Remoteable_ForcingLinkUp(object sender, CancellableEventArgsWrapper<IRemoteableEntity> e)
        {
            if(e.Value.IsLinked && m_LinksRegistry.TryGetValue(e.Value.LinkId, out var entry))
                e.Cancel = !(entry.RemoteEntity?.IsConnected ?? false);
            else
                e.Cancel = true;
        }

        /// <summary>
        /// Mirrors attachEventManager, so a removed entity keeps no handler that points back at
        /// this system.
        /// </summary>
        private void detachEventManager(IEntity entity)
        {
            if (!(entity is RemoteableEntity rm))
                return;
            IoC.Get<IEventManager>().StopMonitoring(entity);
            rm.RealignSucceeded -= remoteable_RealignSucceeded;
            if (rm is IReconfigurableEntity rc)
                rc.Reconfigured -= riconfigurable_Reconfigured;
            rm.ForcingLinkUp -= Remoteable_ForcingLinkUp;
        }

        /// <summary>
        /// Restarts monitoring, so the event manager works from the reconfigured entity.
        /// </summary>
        private void riconfigurable_Reconfigured(object sender)
        {
            IoC.Get<IEventManager>().StopMonitoring(sender);
            IoC.Get<IEventManager>().StartMonitoring(sender);
        }

        /// <summary>
        /// After a successful realign, active events for the entity are cleared and monitoring
        /// restarts from its new state.
        /// </summary>
        private void remoteable_RealignSucceeded(object sender, RealignSucceededEventArgs e)
        {
            IoC.Get<IEventManager>().RemoveAllActiveEventsRelativeToTarget(sender);
            IoC.Get<IEventManager>().StopMonitoring(sender);
            IoC.Get<IEventManager>().StartMonitoring(sender);
        }

        /// <summary>
        /// Looks up the entry by wrap key, so a multi-entity device needs its combined key. An
        /// unknown id does nothing. The identification command is always sent.
        /// </summary>
        public void IdentifyRemoteEntity(String uniqueId, Boolean? desiredState = null)
        {
            WrapEntry entry;

            if (m_WrapRegister.TryGetValue(uniqueId, out entry))
            {
                entry.IdentifyMySelf(true, desiredState);
            }
        }

        /// <summary>
        /// Both timers fire at once when the manager starts; each then rearms itself after its
        /// pass.
        /// </summary>
        private void OnCommunicationManagerStarted(object sender, CommunicationManagerEventArgs args)
        {
            lock (m_AutoProbeTimer)
            {
                m_AutoProbeTimer.Change(0, Timeout.Infinite);
            }

            lock (m_AutoInvokeTimer)
            {
                m_AutoInvokeTimer.Change(0, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Both timers are parked; the callbacks also stop rearming once the manager no longer
        /// runs.
        /// </summary>
        private void OnCommunicationManagerStopped(object sender, CommunicationManagerEventArgs args)
        {
            lock (m_AutoProbeTimer)
            {
                m_AutoProbeTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            lock (m_AutoInvokeTimer)
            {
                m_AutoInvokeTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Register a predicate that will be invoked on any RemoteableEntity linked to the supplied entity so that
        /// it can ultimately determine if the Probe function for a given RemoteableEntity should be executed.
        /// </summary>
        /// <param name="entity">Remote entity to attach predicate to</param>
        /// <param name="predicate">Predicate that will be invoked, the boolean parameter notes if the entity is connected over network and the return value dets if the probe should occur</param>
        public bool RegisterProbePredicate(IEntity entity, Func<IEntity, bool, bool> predicate)
        {
            // A null predicate throws; a null entity fails when its Id is read.
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            // The write token makes the check and the store one step; the result is true when an
            // earlier predicate for the same entity was replaced.
            using (var token = m_ProbePredicateRegistry.Lock.CreateWriteToken())
            {
                token.Acquire();
                var replaced = m_ProbePredicateRegistry.ContainsKey(entity.Id);

                m_ProbePredicateRegistry[entity.Id] = predicate;

                return replaced;
            }
        }

        /// <summary>
        /// Remove the registered predicate associated with the entity
        /// </summary>
        /// <param name="entity">Remote entity associated with the registered predicate</param>
        public bool UnregisterProbePredicate(IEntity entity)
        {
            // Returns whether a predicate was registered for the entity; OnEntityRemoved calls it
            // for each removed entity.
            return m_ProbePredicateRegistry.Remove(entity.Id);
        }

        /// <summary>
        /// A wrapper without a link is always probed. A linked one is probed when disconnected,
        /// when its link is paused, or when it is set to always probe; a registered predicate gets
        /// this decision and replaces it. Linked remote entities found disconnected are collected
        /// for a discovery.
        /// </summary>
        private void OnAutoProbeTimerTimeout(object userState)
        {
            if (!ProbeIsPaused)
            {
                var reportedDisconnect = new List<RemoteEntity>();

                foreach (var entity in m_RemoteEntities)
                {
                    bool probeEntity = true;
                    LinkEntry linkEntry;
                    if (m_LinksRegistry.TryGetValue(entity.UniqueId, out linkEntry))
                    {
                        if (!entity.IsConnected && !reportedDisconnect.Contains(linkEntry.RemoteEntity))
                        {
                            reportedDisconnect.Add(linkEntry.RemoteEntity);
                        }

                        // Example: a linked, connected entity that is not paused and not set to
                        // always probe gives false, so no probe is sent unless its predicate
                        // returns true.
                        probeEntity = !entity.IsConnected ||
                                      linkEntry.Entity.IsCommunicationLinkPaused ||
                                      linkEntry.Entity.AlwaysProbe;
                        Func<IEntity, bool, bool> predicate;
                        if (m_ProbePredicateRegistry.TryGetValue(linkEntry.Entity.Id, out predicate))
                        {
                            probeEntity = predicate(linkEntry.Entity, probeEntity);
                        }
                    }

                    if (probeEntity)
                        m_CommunicationManager.Probe(entity.UniqueId);
                }

                var currentTime = DateTime.Now;
                // Discovery runs only when entities were found disconnected and more than
                // ProbeDiscoveryDelay has passed: with 30 s and the last discovery at 10:00:00, a
                // pass at 10:00:20 skips it and one at 10:00:31 runs it.
                if (currentTime - m_LastProbeDiscovery > m_ProbeDiscoveryDelay && reportedDisconnect.Any())
                {
                    m_LastProbeDiscovery = currentTime;
                    m_CommunicationManager.Discovery(reportedDisconnect);
                }
            }

            // Once the manager has stopped, the timer is not rearmed; it starts again when the
            // manager raises Started.
            if (!m_CommunicationManager.IsRunning)
            {
                return;
            }

            lock (m_AutoProbeTimer)
            {
                // The delay is truncated to whole milliseconds, for example 2.5 s becomes 2500;
                // the pass time adds to the real interval.
                m_AutoProbeTimer.Change((int)(m_ProbeDelay.TotalMilliseconds), Timeout.Infinite);
            }
        }

        /// <summary>
        /// Checks for each remote entity that is tracking a periodic invokable command (aka status)
        /// whether the command needs to be re-issued again.
        /// </summary>
        private void OnAutoInvokeTimerTimeout(object userState)
        {
            // One timestamp serves the whole pass, so every deadline is compared against the same
            // time.
            DateTime now = DateTime.Now;
            // The read token is held for the whole pass, so Link and Unlink, which take the write
            // token, wait until it ends, and each link's pending list stays present meanwhile.
            using (var linksToken = m_LinksRegistry.Lock.CreateReadToken())
            {
                linksToken.Acquire();
                PeriodicInvokeCommandData[] systemCommands;
                // A snapshot is taken, so AddPeriodicInvoke is not blocked for the length of the
                // pass.
                lock (m_systemPeriodicCommands)
                {
                    systemCommands = m_systemPeriodicCommands.ToArray();
                }

                foreach (LinkEntry linkEntry in m_LinksRegistry.Values)
                {
                    // The model's own periodic commands, then the ones the system registers for
                    // every linked entity (AddPeriodicInvoke below).
                    var periodicInvokableEntity = linkEntry.Entity.Model as IProvidePeriodicCommands;
                    if (periodicInvokableEntity != null)
                    {
                        using (var registerToken = periodicInvokableEntity.AutoInvokeRegister.Lock.CreateReadToken())
                        {
                            registerToken.Acquire();
                            foreach (PeriodicInvokeCommandData periodicCommand in periodicInvokableEntity.AutoInvokeRegister.Values)
                            {
                                InvokePeriodicIfDue(linkEntry, periodicCommand, now);
                            }
                        }
                    }

                    foreach (PeriodicInvokeCommandData periodicCommand in systemCommands)
                    {
                        InvokePeriodicIfDue(linkEntry, periodicCommand, now);
                    }
                }
            }

            if (!m_CommunicationManager.IsRunning)
            {
                return;
            }

            lock (m_AutoInvokeTimer)
            {
                // The timer is one-shot and is rearmed only at the end of the callback, so passes
                // never overlap. The real interval is MinPeriodicInvokeDelay plus the time the
                // pass took. A command whose Interval is shorter than that still goes out at most
                // once per pass.
                m_AutoInvokeTimer.Change((int)(m_MinPeriodicInvokeDelay.TotalMilliseconds), Timeout.Infinite);
            }
        }

        /// <summary>
        /// Sends a periodic command to a linked entity when its deadline has passed and its last
        /// send was answered (or failed).
        /// </summary>
        private void InvokePeriodicIfDue(LinkEntry linkEntry, PeriodicInvokeCommandData periodicCommand, DateTime now)
        {
            // The list exists for every registered link, because Link adds it and Unlink removes
            // it under the links write token, which this pass excludes by holding the read token.
            var pending = m_periodicPendingEntities[linkEntry.RemoteEntity];
            bool canInvokePeriodic;
            using (var pendingToken = pending.Lock.CreateUpgradeableReadToken())
            {
                pendingToken.Acquire();
                // States are matched by equality of the command data; the first check for a
                // command creates its state, with a deadline that is already due.
                var currentState = pending.FirstOrDefault(x => x.Data.Equals(periodicCommand));

                if (currentState == null)
                {
                    currentState = new PeriodicInvokeState(periodicCommand);
                    pending.Add(currentState);
                }

                if (now < currentState.Deadline)
                {
                    // Leaving through return disposes the pending token, so the
                    // list lock is released before the next command is examined.
                    return;
                }

                // Still waiting for an answer, or the entity is not ready (link inactive,
                // initializing, realigning, or rejected by the command's own predicate): nothing
                // is sent, and the deadline is left unchanged.
                if (currentState.Pending || !CanInvoke(linkEntry.Entity, periodicCommand.CanInvoke))
                {
                    return;
                }

                // Pending and Deadline are set while the upgradeable lock is held
                // and before anything is sent. Example: with an Interval of 1 s, a
                // command sent at 10:00:00.0 is not due before 10:00:01.0, and
                // even then only if its answer or failure has already arrived.
                currentState.Pending = true;
                currentState.Deadline = now + periodicCommand.Interval;

                canInvokePeriodic = true;
            }

            if (canInvokePeriodic)
            {
                // Sent after the list lock has been released; the answer or failure later clears
                // Pending through OnOperationInvoked or OnCommandFailed.
                linkEntry.RemoteEntity.ExecuteAsync(periodicCommand.Command);
            }
        }

        /// <summary>
        /// Registers a command the system sends periodically to every linked entity, besides the
        /// commands of each entity's model; false when a command with the same id is registered.
        /// </summary>
        public bool AddPeriodicInvoke(PeriodicInvokeCommandData data)
        {
            // Registration is for the whole system; the command goes to every linked entity in
            // each pass.
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            lock (m_systemPeriodicCommands)
            {
                // Duplicates are detected by CommandId alone, so the same command with another
                // interval is also rejected.
                if (m_systemPeriodicCommands.Any(x => x.Command.CommandId == data.Command.CommandId))
                {
                    return false;
                }

                m_systemPeriodicCommands.Add(data);
                return true;
            }
        }

        /// <summary>
        /// All four conditions must hold; the command's own predicate is checked last, so it only
        /// runs for an active, settled link.
        /// </summary>
        private static Boolean CanInvoke(RemoteableEntity entity, Predicate<ICommandProducer> canInvoke)
        {
            return entity.IsLinkActive &&
                !entity.IsInitializing &&
                !entity.IsRealigning &&
                canInvoke(entity);
        }

        /// <summary>
        /// Checks a link without making it: the entity must have no LinkId. A single entity needs
        /// its remote entity known, unlinked and of a matching model. A multi-entity needs as many
        /// role ids as children, and each child's role must be available.
        /// </summary>
        public Boolean CanBeLinked(RemoteableEntity entity, RemoteEntityWrapper wrapper)
        {
            var uniqueId = wrapper.UniqueId;
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            else if (String.IsNullOrEmpty(uniqueId))
            {
                throw new ArgumentException(@"The string has to be not null nor empty", "entityId");
            }

            if (entity.LinkId != null)
            {
                return false;
            }

            var multyEntities = entity as MultiSynchronizableEntity;
            if (multyEntities == null)
            {
                return IsEntityAvailableToBeLinked(entity, uniqueId);
            }
            else
            {
                // Example: a wrapper with two role ids and an entity with three children gives
                // false before any child is checked.
                if (wrapper.RoleUniqueIds.Count != multyEntities.SynchronizableChildrens.Count)
                {
                    return false;
                }

                bool rsl = true;

                foreach (var synchronizableEntity in multyEntities.SynchronizableChildrens)
                {
                    string roleInfo = String.Empty;
                    if (synchronizableEntity is IProvideRoleInfo)
                    {
                        roleInfo = ((IProvideRoleInfo)synchronizableEntity).RoleInfo;
                    }

                    // A child with no role info, or an empty one, throws rather than returning
                    // false.
                    if (roleInfo == String.Empty)
                    {
                        throw new InvalidCastException("SynchronizableEntity owned by a MultiSynchronizableEntity MUST implemented IProvideRoleInfo");
                    }

                    // The role id paired with the child's role is the remote id checked; First
                    // throws when the wrapper has no such role.
                    var pair = wrapper.RoleUniqueIds.First(pair => { return pair.First.Equals(roleInfo); });
                    rsl &= IsEntityAvailableToBeLinked(synchronizableEntity, pair.Second);
                }
                return rsl;
            }
        }

        /// <summary>
        /// The remote entity must be known to the communication manager, not linked yet, and of the
        /// same model or one the local model declares compatible.
        /// </summary>
        private Boolean IsEntityAvailableToBeLinked(RemoteableEntity entity, String entityId)
        {
            RemoteEntity remoteEntity;
            if (!m_CommunicationManager.GetRemoteEntity(entityId, out remoteEntity))
            {
                return false;
            }

            if (m_LinksRegistry.ContainsKey(entityId))
            {
                return false;
            }

            return entity.Model.UniqueId.Equals(remoteEntity.ModelId)
                    || entity.Model.IsCompatibleWith(remoteEntity.ModelId);
        }

        /// <summary>
        /// Links every child of a multi-entity to the remote id paired with its role; children are
        /// still attempted after a failure, and any failure makes the result false.
        /// </summary>
        public bool Link(MultiSynchronizableEntity multyEntities, List<Pair<String, String>> roleUniqueIds)
        {
            bool rsl = true;

            foreach (var synchronizableEntity in multyEntities.SynchronizableChildrens)
            {
                string roleInfo = String.Empty;
                if (synchronizableEntity is IProvideRoleInfo)
                {
                    roleInfo = ((IProvideRoleInfo)synchronizableEntity).RoleInfo;
                }

                if (roleInfo == String.Empty)
                {
                    throw new InvalidCastException("SynchronizableEntity owned by a MultiSynchronizableEntity MUST implemented IProvideRoleInfo");
                }

                var pair = roleUniqueIds.First(pair => { return pair.First.Equals(roleInfo); });
                rsl &= Link(synchronizableEntity, pair.Second);
            }

            return rsl;
        }

        /// <summary>
        /// Always fires LinkCreated on success.
        /// </summary>
        public Boolean Link(RemoteableEntity entity, String entityId)
        {
            return Link(entity, entityId, true);
        }

        /// <summary>
        /// Returns false for an empty id, an entity already linked, an unknown or
        /// unsupported-firmware remote entity, a missing wrap entry, an id already linked or an
        /// incompatible model. Registration and event hooks happen under the write token; the
        /// notifications follow after it is released.
        /// </summary>
        private Boolean Link(RemoteableEntity entity, String entityId, Boolean fireEvent)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            if (String.IsNullOrEmpty(entityId))
            {
                return false;
            }

            if (entity.LinkId != null)
            {
                return false;
            }

            Boolean rsl = false;
            LinkEntry linkEntry = null;
            WrapEntry wrapEntry = null;
            RemoteEntity remoteEntity;

            if (m_CommunicationManager.GetRemoteEntity(entityId, out remoteEntity)
                && remoteEntity.IsFirmwareSupported)
            {

                var entityKeyId = remoteEntity.UniqueId;
                // An owned child of a multi-entity model finds its wrapper under the two-segment
                // key, while the link itself is stored under the full remote id.
                if (entity.IsOwned)
                {
                    entityKeyId = WrapEntry.GetUniqueId(remoteEntity, entity.OwnerModel);
                }

                if (!m_WrapRegister.TryGetValue(entityKeyId, out wrapEntry))
                {
                    return false;
                }

                using (var linksToken = m_LinksRegistry.Lock.CreateWriteToken())
                {
                    linksToken.Acquire();
                    // Checked again under the write token, so two concurrent calls cannot both
                    // link the same remote id.
                    if (!m_LinksRegistry.ContainsKey(entityId))
                    {
                        if (entity.Model.UniqueId.Equals(remoteEntity.ModelId) ||
                            entity.Model.IsCompatibleWith(remoteEntity.ModelId))
                        {
                            linkEntry = new LinkEntry(entity, remoteEntity);

                            // The wrapper's validity is read under its lock, so the entity starts
                            // with a consistent value.
                            using (var validToken = wrapEntry.Wrapper.UpdateIsValidForTheCurrentSystemLock.CreateReadToken())
                            {
                                validToken.Acquire();
                                entity.IsValidForTheCurrentSystem = wrapEntry.Wrapper.IsValidForTheCurrentSystem;
                            }

                            m_LinksRegistry.Add(entityId, linkEntry);
                            // An existing list is kept, so periodic states survive a link that
                            // reuses the same remote entity.
                            if (!m_periodicPendingEntities.ContainsKey(linkEntry.RemoteEntity))
                            {
                                m_periodicPendingEntities.Add(linkEntry.RemoteEntity,
                                    new ThreadSafeList<PeriodicInvokeState>());
                            }

                            LinkEvents(entity, remoteEntity);

                            rsl = true;
                        }
                    }
                }
            }

            if (!rsl)
            {
                return false;
            }

            // Passes the remote entity's communication details to the base link signal.
            SignalLinked(entity,
                entityId,
                remoteEntity.CommunicationId,
                remoteEntity.ProtocolId,
                remoteEntity.IsConnected,
                remoteEntity.CommunicationAddress,
                remoteEntity.DiscoveryString,
                remoteEntity.FirmwareVersionString,
                remoteEntity.UniversoProjectId);

            // The wrapper now lists the local entity, which IsLinked and GetStatus rely on.
            wrapEntry.Wrapper.EntitiesMgmt(entity,NotifyCollectionChangedAction.Add);

            if (fireEvent)
            {
                OnLinkCreated(linkEntry.Entity, wrapEntry.Wrapper);
            }


            return true;
        }

        private void OnLinkCreated(RemoteableEntity entity, RemoteEntityWrapper wrapper)
        {
            var linkCreated = LinkCreated;

            if (linkCreated != null)
            {
                linkCreated(this, new LinkCreatedEventArgs(entity, wrapper));
            }
        }

        /// <summary>
        /// SignalUnlinking is raised first; under the write token the event hooks, the link and its
        /// periodic states are removed. Then the entity is signalled unlinked, its validity is
        /// reset to true, it leaves the wrapper, and LinkRemoved is raised.
        /// </summary>
        public Boolean Unlink(RemoteableEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            if (entity.LinkId == null)
            {
                return false;
            }

            Boolean rsl = false;
            // Raised before the registry is checked, so it fires even when false is returned
            // below.
            SignalUnlinking(entity);

            LinkEntry linkEntryRef;
            using (var linksToken = m_LinksRegistry.Lock.CreateWriteToken())
            {
                linksToken.Acquire();
                if (m_LinksRegistry.TryGetValue(entity.LinkId, out linkEntryRef))
                {
                    UnlinkEvents(linkEntryRef.Entity, linkEntryRef.RemoteEntity);
                    m_LinksRegistry.Remove(entity.LinkId);
                    m_periodicPendingEntities.Remove(linkEntryRef.RemoteEntity);
                    rsl = true;
                }
            }

            if (!rsl)
            {
                return false;
            }
            SignalUnlinked(entity);
            WrapEntry wrapEntry;
            // The wrapper is found through the model-derived key, so children of multi-entity
            // models reach their shared wrapper.
            if (m_WrapRegister.TryGetValue(GetWrapUniqueId(linkEntryRef.RemoteEntity), out wrapEntry))
            {
                using (var validToken = wrapEntry.Wrapper.UpdateIsValidForTheCurrentSystemLock.CreateReadToken())
                {
                    validToken.Acquire();
                    // An unlinked entity no longer depends on the device, so it counts as valid
                    // for the system again.
                    entity.IsValidForTheCurrentSystem = true;
                }

                wrapEntry.Wrapper.EntitiesMgmt(entity, NotifyCollectionChangedAction.Remove);
            }

            var linkRemoved = LinkRemoved;

            if (linkRemoved != null)
            {
                linkRemoved(this, new LinkRemovedEventArgs(linkEntryRef.Entity, wrapEntry?.Wrapper));
            }

            return true;
        }

        /// <summary>
        /// Re-evaluates firmware support when device information changes; nothing happens while the
        /// version is unknown or when the remote entity's own unique id has no wrap entry. Support
        /// is copied to the wrapper, and an unsupported device that is linked is unlinked.
        /// </summary>
        private void OnRemoteEntityInformationsChanged(object sender, RemoteEntityFoundEventArgs args)
        {
            var entity = args.Entity;
            WrapEntry wrapEntry;

            if (entity.FirmwareVersionString == null)
                return;

            if (!m_WrapRegister.TryGetValue(entity.UniqueId, out wrapEntry))
                return;

            var fwrefmodel = wrapEntry.Wrapper.Model as IProvideFirmwareReferences;
            // Example: a reference version that differs from the reported version makes the
            // firmware unsupported; with no reference model the firmware is supported unless it is
            // listed as bad below.
            if (fwrefmodel != null &&
                fwrefmodel.ReferenceFwVersion.CompareVersion(entity.FirmwareVersionString) != FirmwareReference.CompareResult.Equal)
            {
                entity.IsFirmwareSupported = false;
            }
            else
            {
                entity.IsFirmwareSupported = true;
            }

            var firmwaremodel = wrapEntry.Wrapper.Model as IFirmwareUpdatableModel;
            if (firmwaremodel != null && FirmwareDownloadManager.Istance.IsBadFirmware(firmwaremodel.FirmwareModelIdentifier, entity.FirmwareVersionString))
            {
                entity.IsFirmwareSupported = false;
            }

            if (!entity.IsFirmwareSupported)
            {
                IoC.Get<ILogWriterManager>().Write(LogMessageType.Warning, entity.UniqueId + ": Firmware is not supported!");
            }

            wrapEntry.Wrapper.IsFirmwareSupported = entity.IsFirmwareSupported;
            wrapEntry.Wrapper.FirmwareVersionString = entity.FirmwareVersionString;
            wrapEntry.Wrapper.DiscoveryString = entity.DiscoveryString;
            wrapEntry.Wrapper.InstSysServerPort = entity.InstSysServerPort;
            wrapEntry.Wrapper.UniversoProjectId = entity.UniversoProjectId;

            // Supported firmware leaves any existing link in place.
            if (entity.IsFirmwareSupported)
            {
                return;
            }
            else
            {
                LinkEntry linkEntry;
                m_LinksRegistry.TryGetValue(entity.UniqueId, out linkEntry);
                if (linkEntry != null)
                {
                    Unlink(linkEntry.Entity);
                }
            }
        }

        /// <summary>
        /// Each handler runs on its own, so one that throws does not stop the others; exceptions
        /// are discarded.
        /// </summary>
        private void signalRemoteEntityFound(RemoteEntityWrapper entity)
        {
            if (RemoteEntityWrapperAdded == null)
            {
                return;
            }

            foreach (var eh in RemoteEntityWrapperAdded.GetInvocationList())
            {
                try
                {
                    ((EventHandler<RemoteEntityWrapperAddedEventArgs>)eh)(this, new RemoteEntityWrapperAddedEventArgs(entity));
                }
                catch
                {
                    //irrelevant handler maybe
                }
            }
        }

        /// <summary>
        /// Messages also go to the log service as warnings.
        /// </summary>
        protected override void AddLog(String message)
        {
            base.AddLog(message);
            IoC.Get<ILogService>().Write(LogMessageType.Warning, message);
        }

        /// <summary>
        /// Resolves the model, dropping it when the device reports another manufacturer, and
        /// computes firmware support from the reference version, restrictions and the bad-firmware
        /// list. A single-entity or unknown model gets its own wrapper at once; the roles of a
        /// multi-entity model are gathered into one shared wrapper.
        /// </summary>
        private void OnRemoteEntityFound(object sender, RemoteEntityFoundEventArgs args)
        {
            var entity = args.Entity;
            IEntityModel model;
            if(!m_ModelManager.TryGetModel(entity.ModelId, out model))
            {
                model = null;
            }
            
            // The manufacturer is compared only when the device reports one; an empty id keeps the
            // model.
            if(!String.IsNullOrEmpty(entity.ManufacturerId)
            && model != null
            && model.ManufacturerId != entity.ManufacturerId)
            {
                model = null;
            }

            var probableModel = model as IRemoteableEntityProbeCapableModel;
            if (probableModel != null
                && entity.ProbeTimerEnabled)
            {
                // The model's probe interval applies only when the device has its probe timer
                // enabled.
                entity.CommunicationProbeIntervall = probableModel.ProbeIntervall;
            }

            var fwrefmodel = model as IProvideFirmwareReferences;
            if (entity.FirmwareVersionString != null
            && fwrefmodel != null)
            {
                // Supported only when the reference comparison gives Equal; without a version or a
                // reference model this step counts as supported, and the checks below can still
                // clear it.
                entity.IsFirmwareSupported = fwrefmodel.ReferenceFwVersion.CompareVersion(entity.FirmwareVersionString) == FirmwareReference.CompareResult.Equal;
            }
            else
            {
                entity.IsFirmwareSupported = true;
            }

            var iExtRest = model as IRemoteEntityRestricted;
            if (iExtRest != null
                && iExtRest.IsRemoteEntityRestricted(entity))
            {
                entity.IsFirmwareSupported = false;
            }

            var firmwaremodel = model as IFirmwareUpdatableModel;
            if (firmwaremodel != null && FirmwareDownloadManager.Istance.IsBadFirmware(firmwaremodel.FirmwareModelIdentifier, entity.FirmwareVersionString))
            {
                entity.IsFirmwareSupported = false;
            }

            // An unknown model is treated like a single-entity model, so the device still appears,
            // with a null Model.
            if (model == null || model.EntitiesNumber == 1)
            {
                // Any exception thrown here is discarded, and no added event is raised for the
                // entity.
                try
                {
                    RemoteEntityWrapper wrapEntity;
                    // The wrap register stays locked while handlers are hooked, the wrapper is
                    // built and it is registered, so other threads see the entry complete.
                    using(var wrapToken = m_WrapRegister.Lock.CreateUpgradeableReadToken())
                    {
                        wrapToken.Acquire();
                        entity.Connected += OnRemoteEntityConnected;
                        entity.Disconnected += OnRemoteEntityDisconnected;
                        entity.OperationIgnored += entity_OperationIgnored;
                        entity.CommunicationChanged += OnRemoteEntityCommunicationChanged;

                        wrapEntity = new RemoteEntityWrapper(entity.UniqueId, entity.CommunicationId, entity.ProtocolId, entity.RoleInfo, model, entity.FirmwareVersionString,
                            entity.IsFirmwareSupported, entity.IsNetworkAddressReachable(), null, entity.CommunicationAddress);
                        // Single-entity wrappers are keyed by the full remote unique id.
                        m_WrapRegister.Add(entity.UniqueId, new WrapEntry(entity, wrapEntity));

                        wrapEntity.InstSysServerPort = entity.InstSysServerPort;
                        wrapEntity.UniversoProjectId = entity.UniversoProjectId;
                        wrapEntity.DiscoveryString = entity.DiscoveryString;

                        // A single-entity wrapper becomes visible in RemoteEntities at once.
                        m_RemoteEntities.Add(wrapEntity);

                        // An entity that is already connected sets the wrapper's connected state
                        // now, with its current address and reachability.
                        if (entity.IsConnected)
                        {
                            wrapEntity._OnConnected(
                                entity.CommunicationId,
                                entity.ProtocolId,
                                entity.CommunicationAddress,entity.IsNetworkAddressReachable());
                        }
                    }

                    // Raised after the register lock has been released.
                    signalRemoteEntityFound(wrapEntity);
                }
                catch (Exception)
                {
                    //irrelevant entity
                }
            }
            else
            {
                // More than 1 EntityModelReference
                Boolean found = false;
                // Example with EntitiesNumber 2: "A|B|X" creates wrapper "A|B" with its first
                // entity; "A|B|Y" joins it, brings the count to 2, and only then is the wrapper
                // added to RemoteEntities and announced.
                WrapEntry wrapEntry;
                var entityKey = WrapEntry.GetUniqueId(entity, model);
                using (var wrapToken = m_WrapRegister.Lock.CreateUpgradeableReadToken())
                {
                    wrapToken.Acquire();
                    entity.Connected += OnRemoteEntityConnected;
                    entity.Disconnected += OnRemoteEntityDisconnected;
                    entity.OperationInvoked += entity_OperationIgnored;
                    entity.CommunicationChanged += OnRemoteEntityCommunicationChanged;

                    if (!m_WrapRegister.TryGetValue(entityKey, out wrapEntry))
                    {
                        var wrapEntity = new RemoteEntityWrapper(entityKey, entity.CommunicationId, entity.ProtocolId, entity.RoleInfo, model, entity.FirmwareVersionString,
                            entity.IsFirmwareSupported, entity.IsNetworkAddressReachable(), entity.UniqueId, entity.CommunicationAddress);
                        wrapEntry = new WrapEntry(entity, wrapEntity);
                        m_WrapRegister.Add(entityKey, wrapEntry);
                    }
                    else
                    {
                        wrapEntry.InsertEntity(entity);
                        wrapEntry.Wrapper.InsertEntityInfo(entity);
                        
                        // Equality rather than at-least, so the wrapper is added once, when the
                        // count is reached.
                        if (model.EntitiesNumber == wrapEntry.Entities.Count)
                        {
                            found = true;
                            m_RemoteEntities.Add(wrapEntry.Wrapper);
                        }
                    }

                    wrapEntry.Wrapper.DiscoveryString = entity.DiscoveryString;
                    wrapEntry.Wrapper.InstSysServerPort = entity.InstSysServerPort;
                    wrapEntry.Wrapper.UniversoProjectId = entity.UniversoProjectId;

                    if (entity.IsConnected)
                    {
                        wrapEntry.Wrapper._OnConnected(
                            entity.CommunicationId,
                            entity.ProtocolId,
                            entity.CommunicationAddress, entity.IsNetworkAddressReachable());
                    }
                }

                // Raised directly rather than through signalRemoteEntityFound, so an exception in
                // a handler reaches the caller.
                if (found)
                {
                    var rewad = RemoteEntityWrapperAdded;
                    if (rewad != null)
                    {
                        rewad(this, new RemoteEntityWrapperAddedEventArgs(wrapEntry.Wrapper));
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the new communication id, address and reachability to the wrapper found by the
        /// model-derived key.
        /// </summary>
        private void OnRemoteEntityCommunicationChanged(object sender, RemoteEntityCommunicationChangedEventArgs args)
        {
            var entity = args.Entity;
            WrapEntry wrapEntry;

            String wrapEntryId = GetWrapUniqueId(entity);

            if (!m_WrapRegister.TryGetValue(wrapEntryId, out wrapEntry))
            {
                return;
            }

            wrapEntry.Wrapper._OnCommunicationChanged(args.Entity.CommunicationId, args.Entity.CommunicationAddress, args.Entity.IsNetworkAddressReachable());
        }

        /// <summary>
        /// The wrap entry is looked up by the remote entity's own unique id. When no local entity
        /// is linked to the wrapper, only the identification flags are toggled and nothing is sent;
        /// the event is raised whenever an entry was found.
        /// </summary>
        private void entity_OperationIgnored(object sender, OperationInvokedEventArgs e)
        {
            if (!(e.Operation is ICallNotify))
            {
                return;
            }          

            //l'entità mi sta notificando la call IGNORATA, controllo che la call fosse di tipo ICallNotify (es: Identify...)
            var entity = sender as RemoteEntity;

            if (entity == null)
            {
                return;
            }
            WrapEntry wrapEntry;         

            if(m_WrapRegister.TryGetValue(entity.UniqueId,out wrapEntry))
            {
                // With no linked entity, executeCommand false toggles the state without sending
                // the command again.
                if (wrapEntry.Wrapper.Entities.Count == 0)
                {
                    wrapEntry.IdentifyMySelf(false);
                }
            }

            if (wrapEntry != null)
            {
                RemoteEntitySentCallOperation?.Invoke(this, new RemoteEntityWrapperEventArgs(wrapEntry.Wrapper));
            }

        }

        
        /// <summary>
        /// Unlinks before the communication manager removes the entity, so the link is gone while
        /// the remote entity still exists.
        /// </summary>
        private void OnRemoteEntityRemoving(object sender, RemoteEntityRemovingEventArgs args)
        {
            var entity = args.Entity;
            LinkEntry linkEntry;
            m_LinksRegistry.TryGetValue(entity.UniqueId, out linkEntry);
            if (linkEntry != null)
            {
                Unlink(linkEntry.Entity);
            }
        }

        /// <summary>
        /// Unlinks, unhooks the handlers and removes the wrap entry under the write token; the
        /// combined key is used only for multiple entities with a known model. The wrapper is then
        /// removed from the list, announced, and disposed together with its entry.
        /// </summary>
        private void OnRemoteEntityRemoved(object sender, RemoteEntityRemovedEventArgs args)
        {
            var entity = args.Entity;
            LinkEntry linkEntry;
            m_LinksRegistry.TryGetValue(entity.UniqueId, out linkEntry);
            if (linkEntry != null)
            {
                Unlink(linkEntry.Entity);
            }

            entity.Connected -= OnRemoteEntityConnected;
            entity.Disconnected -= OnRemoteEntityDisconnected;
            entity.OperationInvoked -= entity_OperationIgnored;
            entity.CommunicationChanged -= OnRemoteEntityCommunicationChanged;

            WrapEntry wrapEntry;
            WrapEntry oldWrapEntry = null;

            using (var wrapToken = m_WrapRegister.Lock.CreateWriteToken())
            {
                wrapToken.Acquire();
                var entityKeyId = entity.UniqueId;
                IEntityModel model;              
                if (args.MultipleEntities && ModelManager.TryGetModel(entity.ModelId, out model))
                {
                    entityKeyId = WrapEntry.GetUniqueId(entity, model);
                }

                if (m_WrapRegister.TryGetValue(entityKeyId, out wrapEntry))
                {
                    // Only a removal that succeeded counts, so the event below fires once per
                    // wrapper.
                    if (m_WrapRegister.Remove(entityKeyId))
                    {
                        oldWrapEntry = wrapEntry;
                    }
                }            
            }

            if (oldWrapEntry != null)
            {
                m_RemoteEntities.Remove(oldWrapEntry.Wrapper);

                var rewrd = RemoteEntityWrapperRemoved;
                if (rewrd != null)
                {
                    rewrd(this, new RemoteEntityWrapperRemovedEventArgs(oldWrapEntry.Wrapper));
                }

                // Disposed after the event, so handlers still see the wrapper alive.
                oldWrapEntry.Wrapper.Dispose();
                oldWrapEntry.Dispose();
            }
        }

        /// <summary>
        /// Updates the wrapper, marks a restricted device as unsupported, then either signals the
        /// link as up or unlinks it when the firmware is unsupported.
        /// </summary>
        private void OnRemoteEntityConnected(object sender, RemoteEntityConnectedEventArgs args)
        {
            var entity = args.Entity;
            WrapEntry wrapEntry;

            String wrapEntryId = GetWrapUniqueId(entity);
            if (!m_WrapRegister.TryGetValue(wrapEntryId, out wrapEntry))
            {
                return;
            }

            RemoteEntityWrapper wrapper = wrapEntry.Wrapper;


            wrapper._OnConnected(entity.CommunicationId,
                                 entity.ProtocolId,
                                 entity.CommunicationAddress,
                                 entity.IsNetworkAddressReachable());

            var iExtRest = wrapper.Model as IRemoteEntityRestricted;
            if (iExtRest != null
                && iExtRest.IsRemoteEntityRestricted(entity))
            {
                entity.IsFirmwareSupported = false;
                wrapper.IsFirmwareSupported = false;
            }            

            LinkEntry linkEntry;
            // Links are keyed by the full remote id, even when the wrapper uses the combined key.
            if (m_LinksRegistry.TryGetValue(entity.UniqueId, out linkEntry))
            {
                if (wrapper.IsFirmwareSupported)
                {

                    SignalLinkStateChanged(linkEntry.Entity, entity.CommunicationId, entity.CommunicationAddress, entity.ProtocolId, entity.DiscoveryString, entity.FirmwareVersionString, entity.UniversoProjectId, entity.IsConnected);
                }
                else
                {
                    // [unlink & relink] on the wrapper lead to an useless set of side effects); unlink on entity is what we really aim
                    Unlink(linkEntry.Entity);
                }
            }
        }

        /// <summary>
        /// Updates the wrapper, then, for a linked entity, signals the new link state; entities
        /// that implement ISupportLazyPiratePattern also report the disconnection to the
        /// communication manager.
        /// </summary>
        private void OnRemoteEntityDisconnected(object sender, RemoteEntityDisconnectedEventArgs args)
        {
            var entity = args.Entity;
            WrapEntry wrapEntry;

            var entityId = entity.UniqueId;
             var wrapEntryId = GetWrapUniqueId(entity);

            if (!m_WrapRegister.TryGetValue(wrapEntryId, out wrapEntry))
            {
                return;
            }

            wrapEntry.Wrapper._OnDisconnected();
            LinkEntry linkEntry;
            if (!m_LinksRegistry.TryGetValue(entityId, out linkEntry))
            {
                return;
            }

            SignalLinkStateChanged(linkEntry.Entity, entity.CommunicationId, entity.CommunicationAddress, entity.ProtocolId, entity.DiscoveryString, entity.FirmwareVersionString, entity.UniversoProjectId, entity.IsConnected);

            if (linkEntry.Entity is ISupportLazyPiratePattern)
            {
                m_CommunicationManager.RemoteEntityHasBeenDisconected(entity.UniqueId);
            }
        }
        /// <summary>
        /// Uses the combined key when the model is known (for example "A|B|C" becomes "A|B" with
        /// EntitiesNumber 2) and the full id otherwise, so an unknown model always maps to the full
        /// id.
        /// </summary>
        private String GetWrapUniqueId(RemoteEntity entity)
        {
             IEntityModel model;

            var uniqueId = entity.UniqueId;
            if (m_ModelManager.TryGetModel(entity.ModelId, out model))
            {
                uniqueId = WrapEntry.GetUniqueId(entity, model);
            }
            return uniqueId;
        }

        /// <summary>
        /// Remote failures, busy status and operations are forwarded to this system, and commands
        /// from the local entity go out; UnlinkEvents removes exactly these four handlers.
        /// </summary>
        private void LinkEvents(RemoteableEntity entity, RemoteEntity remoteEntity)
        {
            remoteEntity.CommandFailed += OnCommandFailed;
            remoteEntity.LinkBusyStatusChanged += remoteEntity_LinkBusyStatusChanged;
            remoteEntity.OperationInvoked += OnOperationInvoked;
            entity.CommandInvoked += OnCommandInvoked;
        }

        /// <summary>
        /// Passes the busy state on to the local entity linked under the remote id.
        /// </summary>
        private void remoteEntity_LinkBusyStatusChanged(object sender, RemoteEntityLinkBusyStatusChangedEventArgs e)
        {
            LinkEntry linkEntry;
            m_LinksRegistry.TryGetValue(e.Entity.UniqueId, out linkEntry);
            if (linkEntry != null)
            {
                SignalLinkBusyStatusChanged(linkEntry.Entity, e.LinkIsBusy);
            }
        }

        /// <summary>
        /// Clears Pending on the matching periodic states, so a failed status command is resent
        /// once its deadline passes, then reports the failure on the linked local entity.
        /// </summary>
        private void OnCommandFailed(object sender, CommandFailedEventArgs args)
        {
            var remoteEntity = (RemoteEntity)sender;

            if (m_periodicPendingEntities.ContainsKey(remoteEntity))
            {
                foreach (var elem in m_periodicPendingEntities[remoteEntity]
                    .Where(x => x.Data.Command.Equals(args.Command)))
                {
                    elem.Pending = false;
                }
            }

            LinkEntry linkEntry;
            if (m_LinksRegistry.TryGetValue(remoteEntity.UniqueId, out linkEntry))
            {
                SignalCommandFailed(linkEntry.Entity, args.Command);
            }
        }

        /// <summary>
        /// Mirrors LinkEvents; called under the links write token in Unlink.
        /// </summary>
        private void UnlinkEvents(RemoteableEntity entity, RemoteEntity remoteEntity)
        {
            remoteEntity.CommandFailed -= OnCommandFailed;
            remoteEntity.LinkBusyStatusChanged -= remoteEntity_LinkBusyStatusChanged;
            remoteEntity.OperationInvoked -= OnOperationInvoked;
            entity.CommandInvoked -= OnCommandInvoked;
        }

        /// <summary>
        /// Commands from a linked entity are executed on its remote entity. Without a registered
        /// link the event is logged and the handler detaches itself, so that entity forwards no
        /// more commands until it is linked again.
        /// </summary>
        private void OnCommandInvoked(object sender, CommandInvokedEventArgs args)
        {
            var entity = (RemoteableEntity)sender;
            String linkId = entity.LinkId;

            LinkEntry linkEntry;
            if (linkId != null && m_LinksRegistry.TryGetValue(linkId, out linkEntry))
            {
                linkEntry.RemoteEntity.Execute(args.Command);
            }
            else
            {
                DalroVio.Diagnostics.Logging.LogManager.WriteWarning($"Command invoked on entity '{entity}' but can't find any entry with the link id '{linkId}'");
                entity.CommandInvoked -= OnCommandInvoked;
            }
        }

        /// <summary>
        /// An answer clears Pending on the matching periodic states, then the operation is applied
        /// to the linked local entity; a throw is reported through
        /// OperationExecuteUnhandledException.
        /// </summary>
        private void OnOperationInvoked(object sender, OperationInvokedEventArgs args)
        {
            var remoteEntity = (RemoteEntity)sender;
            LinkEntry linkEntry;
            if (m_LinksRegistry.TryGetValue(remoteEntity.UniqueId, out linkEntry))
            {
                Operation op = args.Operation;

                if (op.Command != null && m_periodicPendingEntities.ContainsKey(remoteEntity))
                {
                    foreach (var elem in m_periodicPendingEntities[remoteEntity]
                        .Where(elem => elem.Data.Command.Equals(op.Command)))
                    {
                        elem.Pending = false;
                    }
                }

                try
                {
                    linkEntry.Entity.Execute(op);
                }
                catch (Exception ex)
                {
                    OperationExecuteUnhandledException?.Invoke(this, new EntityUnhandledExceptionEventArgs(linkEntry.Entity, ex));
                }
            }
        }
        #endregion

        #region Event Methods

        /// <summary>
        /// Raises the class's own PropertyChanged event, which hides the base one.
        /// </summary>
        void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The base resetting step runs before the Resetting event.
        /// </summary>
        protected override void OnResetting()
        {
            base.OnResetting();

            if (Resetting != null)
            {
                Resetting(this, EventArgs.Empty);
            }            
        }

        /// <summary>
        /// After the base reset, Name goes back to "New system", Resetted is raised, then two
        /// forced collections run.
        /// </summary>
        protected override void OnResetted()
        {
            base.OnResetted();

            Name = "New system";

            var reset = Resetted;
            if (reset != null)
            {
                reset(this, AudioSystemResettedEventArgs.Empty);
            }

            // Two rounds of collect and wait for finalizers, so objects released by finalizers in
            // the first round are reclaimed by the second.
            GCCollect();
            GCCollect();
        }
        #endregion
        #region AudioSystemNewAPI
        /// <summary>
        /// Stops the communication manager, resets the system, removes every remote entity while
        /// the wrapper list's write token is held, and restarts the manager if it was running
        /// before. Stopping and restarting drive the timers through Stopped and Started.
        /// </summary>
        public void Clear()
        {
            var restart = m_CommunicationManager.IsRunning;
            m_CommunicationManager.Stop();
            Reset();


            using (var remoteToken = m_RemoteEntities.Lock.CreateWriteToken())
            {
                remoteToken.Acquire();
                foreach (var entity in m_CommunicationManager.RemoteEntities)
                {
                    m_CommunicationManager.RemoveRemoteEntity(entity.UniqueId, false);
                }
            }

            if (restart)
            {
                m_CommunicationManager.Start();
            }
        }

        /// <summary>
        /// Only an explicit Dispose releases anything: the timers, the installation manager
        /// subscription and the update manager.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timers and the serverfull update manager are released here. The finalizer
                // passes false and releases nothing.
                m_AutoProbeTimer.Dispose();
                m_AutoInvokeTimer.Dispose();
                InstallationSystemManager.Instance.PropertyChanged -= InstallationSystemManager_PropertyChanged;
                m_serverfullUpdateManager?.Stop();
                m_serverfullUpdateManager?.Dispose();
            }
        }

        /// <summary>
        /// For a multi-entity model, every child status must carry a "GUID" entry; fewer or more
        /// than EntitiesNumber throws. The initializer sets IsSpeakerSide and IsGlobal from the
        /// status (false when missing), applies the status tree, and logs any exception and returns
        /// false.
        /// </summary>
        public bool AddEntity(AudioSystemStatusEntity entry, StatusOperation operation)
        {
            IEntityModel model;
            List<Guid?> childrenGUID = null;

            if (TryGetModel(entry.ModelId, out model) && model.EntitiesNumber > 1)
            {
                childrenGUID = new List<Guid?>();
                foreach (var tStatus in entry.ChildrenStatus)
                {
                    object element;
                    if (tStatus.Registry.TryGetValue("GUID", out element))
                    {
                        childrenGUID.Add((Guid)element);
                    }
                }

                if (childrenGUID.Count != model.EntitiesNumber)
                {
                    throw new NotImplementedException("All children of MultiSynchroEntity should always put GUID in the STATUS");
                }

            }

            IEntity entity;

            return AddEntity(entry.ModelId,
                new Guid(entry.Id), out entity, operation, childrenGUID, x =>
                {
                    var iSupportBothSides = x as IGraphicComponentEntity;
                    if (iSupportBothSides != null)
                    {
                        // Only a present entry whose value is true gives true.
                        iSupportBothSides.IsSpeakerSide = entry.Status.Registry.TryGetValue<string, object, bool>("IsSpeakerSide", out var isSpeakerSide) && isSpeakerSide;
                    }

                    if (x is IGlobable globable)
                    {
                        globable.IsGlobal = entry.Status.Registry.TryGetValue<string, object, bool>("IsGlobal", out var isGlobal) && isGlobal;
                    }

                    try
                    {

                        return x.SetStatusTree(entry, true, false, operation);
                    }
                    catch (Exception e)
                    {
                        IoC.Get<ILogService>().WriteError("Exception on AddEntity:\n{0}", e.GetLogMessage());
                        return false;
                    }

                })
                ;
        }

        /// <summary>
        /// Unlike the overload above, this one catches no exception and passes no child ids. A
        /// two-argument call binds to that overload, because C# prefers the candidate that fills no
        /// optional parameter. On success it may rename the entity and add nested entities.
        /// </summary>
        public bool AddEntity(AudioSystemStatusEntity entry, StatusOperation operation, String newName = null)
        {
            IEntity entity;
            if (!AddEntity(entry.ModelId, new Guid(entry.Id), out entity, operation, null, x =>
            {
                var iSupportBothSides = x as IGraphicComponentEntity;
                if (iSupportBothSides != null)
                {
                    iSupportBothSides.IsSpeakerSide = entry.Status.Registry.TryGetValue<string, object, bool>("IsSpeakerSide", out var isSpeakerSide) && isSpeakerSide;
                }

                if (x is IGlobable globable)
                {
                    globable.IsGlobal = entry.Status.Registry.TryGetValue<string, object, bool>("IsGlobal", out var isGlobal) && isGlobal;
                }

                return x.SetStatusTree(entry, true, false, operation);
            }))
            {
                return false;
            }

            if (newName != null)
            {
                var remoteable = entity as IRemoteableEntity;

                if (remoteable != null)
                {
                    // A remoteable entity is renamed through its editable name state; any other
                    // entity through Name.
                    remoteable.RemoteableName.EditableState = newName;
                }
                else
                {
                    entity.Name = newName;
                }
            }

            // Undo and template operations stop here and do not rebuild nested child entities.
            if (operation == StatusOperation.Undo || operation == StatusOperation.Template)
            {
                return true;
            }

            var container = entity as IEntityContainer;
            if (container == null)
                return true;

            var finalRsl = true;
            // Nested entity statuses are the registry values that are themselves
            // AudioSystemStatusEntity.
            foreach (AudioSystemStatusEntity astatus in entry.Status.Registry.Values.OfType<AudioSystemStatusEntity>() )
            {
                IEntity childrenEntity;
                if (AddEntity(astatus.ModelId, new Guid(astatus.Id), out childrenEntity, operation, null, x =>
                {
                    var iSupportBothSides = x as IGraphicComponentEntity;
                    if (iSupportBothSides != null)
                    {
                        iSupportBothSides.IsSpeakerSide = astatus.Status.Registry.TryGetValue<string, object, bool>("IsSpeakerSide", out var isSpeakerSide) && isSpeakerSide;
                    }

                    if (x is IGlobable globable)
                    {
                        globable.IsGlobal = astatus.Status.Registry.TryGetValue<string, object, bool>("IsGlobal", out var isGlobal) && isGlobal;
                    }

                    return x.SetStatusTree(astatus, true, false, operation);
                    }))
                {
                    container.AddEntity(childrenEntity);                    
                }
                else
                {
                    finalRsl = false;
                    break;
                }
            }

            if (finalRsl)
            {
                return true;
            }

            // The first child that fails stops the loop, and the parent is removed, so no entity
            // is left half built.
            RemoveEntity(entity);
            return false;
        }

        /// <summary>
        /// Loads without resetting first.
        /// </summary>
        public void SetStatus(AudioSystemStatus config, StatusOperation operation)
        {
            SetStatus(config, false, operation);
        }
        /// <summary>
        /// Order matters: discovery starts, features and remote entities are registered, entities
        /// are created, groups are restored, and links are restored last, once both the local
        /// entities and the remote entities exist.
        /// </summary>
        public void SetStatus(AudioSystemStatus config, bool reset, StatusOperation operation)
        {
            if (reset)
                Reset();

            m_CommunicationManager.Discovery();

            // Written to the field directly, so no PropertyChanged is raised for Name.
            m_Name = config.Name;

            if (config.Features != null)
            {
                foreach (Feature feature in Features)
                {
                    var statusAware = feature as IStatusAware;
                    if (statusAware != null)
                    {
                        var uid = feature.Factory.Guid;
                        var fetureStatus = config.Features.FirstOrDefault(target => uid.ToString().Equals(target.Id));
                        if (fetureStatus != null)
                            statusAware.SetStatus(fetureStatus, operation);
                    }
                }
            }
            foreach (AudioSystemStatusRemoteEntity entity in config.RemoteEntities)
            {
                // Only remote entities that were saved with a link id are added to the
                // communication manager.
                if (entity.LinkId.Length > 0)
                {
                    m_CommunicationManager.TryAddRemoteEntity(entity.CommunicationId, entity.UniqueId, entity.ProtocolId, entity.ModelId, Audio.Common.Utilities.GetRoleInfo(entity.UniqueId),entity.TryGetSerial());
                }
            }

            foreach (AudioSystemStatusEntity entity in config.Entities)
            {
                AddEntity(entity, operation);
            }

            // Groups are restored after every entity exists, because a group may name entities
            // that come after it in the status.
            foreach (var g1 in Entities)
            {
                var group = g1 as IGroup;
                if (group != null)
                {
                    foreach (AudioSystemStatusEntity entity in config.Entities)
                    {
                        var guid = group.Id;
                        if (guid.ToString().Equals(entity.Id))
                            RestoreGroup(group, entity.Groups);
                    }
                }
            }

            // Each saved link is restored by entity guid against its remote unique id.
            foreach (AudioSystemStatusRemoteEntity entity in config.RemoteEntities)
            {
                if (!string.IsNullOrEmpty(entity.EntityGuid))
                {
                    RestoreRemoteEntityLinks(entity.EntityGuid, entity.UniqueId);
                }
            }
        }

        /// <summary>
        /// Each map pairs an entity id with a container name. The entity is searched among
        /// top-level entities, then among multi-entity children. If its own container name matches
        /// it is added; otherwise the first matching groupable two or three levels below it is
        /// added.
        /// </summary>
        public void RestoreGroup(IGroup group, List<Pair<String, String>> maps)
        {
            foreach (var map in maps)
            {
                var id = map.First;
                var entity = Entities.FirstOrDefault(e => e.Id.ToString().Equals(id));
                bool isFound = false;

                if (entity == null)
                {
                    entity = Entities.OfType<MultiSynchronizableEntity>()
                                        .SelectMany(e => e.SynchronizableChildrens)
                                        .FirstOrDefault(e => e.Id.ToString().Equals(id));
                }

                if (entity == null)
                {
                    continue;
                }


                var container = entity as IComponentContainer;
                

                // If TryAdd fails here, the map is dropped and no descendant is searched.
                if (container.ContainerName.Equals(map.Second))
                {
                    if (group.Members.TryAdd(container as IGroupable))
                    {
                        continue;
                    }
                }
                else
                {                    
                    foreach (var root in container.Children) // can be the section container BBQ / Subwoofers
                    {             
                        foreach ( var child in root.Children) // can be the sub container Sub 1 / Sub 2 / Sub 3
                        {
                            if (child is IGroupable)
                            {
                                // A legacy component can also match a group name from an older
                                // format.
                                if (child.ContainerName.Equals(map.Second)
                                    || child is ILegacyGroupComponent && ((ILegacyGroupComponent)child).TryMatchOldGroupName(map.Second))
                                {
                                    group.Members.TryAdd(child as IGroupable);
                                    isFound = true;
                                    break;
                                }
                            }

                            if(child.Children != null)
                            {
                                foreach (var tertiaryChild in child.Children)
                                {
                                    
                                    if (tertiaryChild.ContainerName.Equals(map.Second) && tertiaryChild is IGroupable)
                                    {
                                        group.Members.TryAdd(tertiaryChild as IGroupable);
                                        isFound = true;
                                        break;
                                    }
                                }
                            }

                            if (isFound)
                                break;                            
                        }

                        if (isFound)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as RestoreGroup; when the entity's own name does not match, its zoneables
        /// are searched and the first one that is both matching and accepted is added.
        /// </summary>
        public void RestoreZone(IZone zone, List<Pair<String, String>> maps)
        {
            foreach (var map in maps)
            {
                var id = map.First;
                var entity = Entities.FirstOrDefault(e => e.Id.ToString().Equals(id));

                if (entity == null)
                {
                    entity = Entities.OfType<MultiSynchronizableEntity>()
                        .SelectMany(e => e.SynchronizableChildrens)
                        .FirstOrDefault(e => e.Id.ToString().Equals(id));
                }

                if (entity == null)
                {
                    continue;
                }

                var container = entity as IComponentContainer;

                if (container.ContainerName.Equals(map.Second))
                {
                    if (zone.Zoned.TryAdd(container as IZoneable))
                    {
                        continue;
                    }
                }
                else
                {
                    if (entity is IZoneableEntity z)
                        foreach (var child in z.Zoneables.OfType<IComponentContainer>())
                        {
                            if (child.ContainerName.Equals(map.Second))
                            {
                                if (zone.Zoned.TryAdd(child as IZoneable))
                                {
                                    break;
                                }
                            }
                        }
                }
            }
        }

        /// <summary>
        /// First has the form "N_id", for example "3_&lt;id&gt;" for sub zone 3; a number that does
        /// not parse throws, and a sub zone that does not exist skips the map.
        /// </summary>
        public void RestoreSubZones(IZone zone, List<Pair<String, String>> maps)
        {
            foreach (var map in maps)
            {
                var subZoneNumber = uint.Parse(map.First.Split('_')[0]);
                var subZone = zone.SubZones.FirstOrDefault(x => x.SubZoneNumber == subZoneNumber);

                if (subZone == null)
                    continue;

                var id = map.First.Split('_')[1];
                var entity = Entities.FirstOrDefault(e => e.Id.ToString().Equals(id));

                if (entity == null)
                {
                    entity = Entities.OfType<MultiSynchronizableEntity>()
                        .SelectMany(e => e.SynchronizableChildrens)
                        .FirstOrDefault(e => e.Id.ToString().Equals(id));
                }

                if (entity == null)
                {
                    continue;
                }

                var container = entity as IComponentContainer;

                if (container.ContainerName.Equals(map.Second))
                {
                    if (subZone.SubZoned.TryAdd(container as ISubZoneable))
                    {
                        continue;
                    }
                }
                else
                {
                    if (entity is IZoneableEntity z)
                    {
                        foreach (var child in z.Zoneables.OfType<ISubZoneable>().OfType<IComponentContainer>())
                        {
                            if (child.ContainerName.Equals(map.Second))
                            {
                                if (subZone.SubZoned.TryAdd(child as ISubZoneable))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// First is a way index and Second is "entityId_globalIndex", for example "1" and
        /// "&lt;id&gt;_4"; any part that fails to parse or to match skips the map, and null maps do
        /// nothing.
        /// </summary>
        public void RestoreSpeaker(ISpeaker speaker, List<Pair<String, String>> maps)
        {
            if (maps == null)
            {
                return;
            }

            foreach (var map in maps)
            {
                var wayIndex = 0;

                if( int.TryParse(map.First, out wayIndex ) )
                {
                    var way = speaker.Ways.FirstOrDefault( x => x.Index == wayIndex );
                    if (way != null)
                    {
                        var values = map.Second.Split('_');

                        if (values.Length >= 2)
                        {
                            var entityGuid = values[0];
                            var speakerableIndex = 0;

                            if (int.TryParse(values[1], out speakerableIndex))
                            {
                                var speakerable = Entities.OfType<ISpeakerableEntity>()
                                                            .FirstOrDefault(x => x.Id.ToString().Equals(entityGuid));

                                if (speakerable != null)
                                {
                                    var member = speakerable.Speakerables.FirstOrDefault(x => x.GlobalIndex == speakerableIndex);

                                    if (member != null)
                                    {
                                        way.TryAssignSpeakerable(member);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the entity with the given guid, either a top-level remoteable entity or a
        /// multi-entity child, raises unlinking and unlinked for it, then links it to the remote
        /// id; a malformed guid throws.
        /// </summary>
        public void RestoreRemoteEntityLinks(String entityGuid, String uniqueId)
        {
            Guid childEntityId = new Guid(entityGuid);
            foreach(var entity in Entities)
            {
                var multiSynchEntity = entity as MultiSynchronizableEntity;

                if (multiSynchEntity != null)
                {
                    foreach (var childEntity in multiSynchEntity.SynchronizableChildrens)
                    {
                        if (childEntity.Id == childEntityId)
                        {
                            SignalUnlinking(childEntity);
                            SignalUnlinked(childEntity);
                            Link(childEntity, uniqueId);
                        }
                    }

                    continue;
                }

                var single = entity as RemoteableEntity;
                if (single != null)
                {                  
                    
                    if (single.Id != childEntityId)
                    {                        
                        continue;
                    }
                    SignalUnlinking(single);
                    SignalUnlinked(single);
                    Link(single, uniqueId);
                }
            }
        }

        /// <summary>
        /// isTemplate selects Template, otherwise Undo. A feature that is not found still gives
        /// true; only an exception gives false.
        /// </summary>
        public Boolean SetFeatureStatus(BaseStatus featureStatus, Boolean isTemplate)
        {
            try
            {
                var f = Features.FirstOrDefault(target => target.Factory.Guid.ToString().Equals(featureStatus.Id) && target is IStatusAware);
                if (f != null)
                    ((IStatusAware)f).SetStatus(featureStatus, isTemplate ? StatusOperation.Template : StatusOperation.Undo);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Collects the name, the status of every status-aware feature, every entity with a model
        /// along with its group members, and one remote entity entry per linked modelled wrapper,
        /// or one per role for multi-entity wrappers.
        /// </summary>
        public AudioSystemStatus GetStatus(StatusOperation operation)
        {
            
            AudioSystemStatus config = new AudioSystemStatus { Name = Name };


            foreach (Feature feature in m_Features.OfType<IStatusAware>())
            {
                var statusAware = (IStatusAware)feature;
                if (statusAware != null)
                {                    
                    var status = statusAware.GetStatus(operation);
                    if( status != null )
                    {
                        status.Id = feature.Factory.Guid.ToString();
                        config.Features.Add(status);
                    }
                }
            }

            foreach (IEntity entity in base.Entities)
            {
                if (entity.Model != null)
                {
                    var status = entity.GetStatusTree(true, operation);
                    status.Id = entity.Id.ToString();
                    config.Entities.Add(status);

                    if (entity is IGroup group)
                    {
                        foreach (var child in group.Members)
                        {
                            var pair = new Pair<string, string>();

                            var childContainer = child as IComponentContainer;
                            if (childContainer != null)
                            {
                                // The member is recorded under the nearest IEntity among itself
                                // and up to three ancestors; anything deeper throws.
                                if (childContainer is IEntity)
                                    pair.First = ((IEntity)childContainer).Id.ToString();
                                else if (childContainer.Parent != null
                                    && childContainer.Parent is IEntity)
                                    pair.First = ((IEntity)childContainer.Parent).Id.ToString();
                                else if (childContainer.Parent != null
                                    && childContainer.Parent.Parent != null
                                    && childContainer.Parent.Parent is IEntity)
                                    pair.First = ((IEntity)childContainer.Parent.Parent).Id.ToString();
                                else if (childContainer.Parent != null
                                   && childContainer.Parent.Parent != null
                                   && childContainer.Parent.Parent.Parent != null
                                   && childContainer.Parent.Parent.Parent is IEntity)
                                    pair.First = ((IEntity)childContainer.Parent.Parent.Parent).Id.ToString();
                                else
                                {
                                    throw new InvalidDataException("Entity details must be specified when saving a group!");
                                }

                                pair.Second = childContainer.ContainerName;

                                status.Groups.Add(pair);
                            }
                        }
                    }
                }
            }

            foreach (RemoteEntityWrapper wrapIstance in m_RemoteEntities)
            {
                if (wrapIstance.Model != null)
                {                    
                    if (wrapIstance.IsLinked)
                    {
                        // A wrapper with several linked entities writes one entry per entity, each
                        // with the remote id of that entity's role.
                        if (wrapIstance.Entities.Count > 1)
                        {
                            foreach (var entity in wrapIstance.Entities)
                            {
                                // First throws when the wrapper holds no id for the entity's role.
                                string uid = wrapIstance.RoleUniqueIds.Where(pair =>
                                {
                                    return pair.First == ((IProvideRoleInfo)entity).RoleInfo;

                                }).First().Second;
                                AudioSystemStatusRemoteEntity entry = new AudioSystemStatusRemoteEntity
                                {
                                    CommunicationId = entity.CommunicationId,
                                    ProtocolId = entity.ProtocolId,
                                    ModelId = wrapIstance.Model.UniqueId,
                                    UniqueId = uid,
                                    LinkId = entity.LinkId,
                                    EntityGuid = entity.Id.ToString()
                                };

                                config.RemoteEntities.Add(entry);
                            }
                        }
                        else
                        {
                            AudioSystemStatusRemoteEntity entry = new AudioSystemStatusRemoteEntity
                                    {
                                        CommunicationId = wrapIstance.CommunicationId,
                                        ProtocolId = wrapIstance.ProtocolId,
                                        ModelId = wrapIstance.Model.UniqueId,
                                        UniqueId = wrapIstance.UniqueId,
                                        LinkId = wrapIstance.LinkId,
                                    };
                            // The entity guid is written only when the wrapper has a linked
                            // entity.
                            if (wrapIstance.Entity != null)
                            {
                                entry.EntityGuid = (wrapIstance.Id.ToString());
                            }

                            config.RemoteEntities.Add(entry);
                        }
                    }
                }
            }

            return config;
        }

        /// <summary>
        /// Returns null for an entity without a model. Besides the status tree, it writes group
        /// members, zones and sub zones under their root entity id, and the assigned speaker ways,
        /// in the formats RestoreGroup, RestoreZone, RestoreSubZones and RestoreSpeaker read back.
        /// </summary>
        public static AudioSystemStatusEntity GetEntityRepresentation(IEntity entity, StatusOperation operation)
        {
            AudioSystemStatusEntity entry = null;

            if (entity.Model == null)
            {
                return entry;
            }

            entry = entity.GetStatusTree(true, operation);
            entry.Id = entity.Id.ToString();

            var entityAsIGroup = entity as IGroup;

            if (entityAsIGroup != null)
            {
                foreach (var child in entityAsIGroup.Members)
                {
                    var pair = new Pair<string, string>();

                    var childContainer = child as IComponentContainer;
                    if (childContainer != null)
                    {
                        if (childContainer is IEntity)
                            pair.First = ((IEntity)childContainer).Id.ToString();
                        else if (childContainer.Parent != null
                            && childContainer.Parent is IEntity)
                            pair.First = ((IEntity)childContainer.Parent).Id.ToString();
                        else if (childContainer.Parent != null
                            && childContainer.Parent.Parent != null
                            && childContainer.Parent.Parent is IEntity)
                            pair.First = ((IEntity)childContainer.Parent.Parent).Id.ToString();
                        else if (childContainer.Parent != null
                           && childContainer.Parent.Parent != null
                           && childContainer.Parent.Parent.Parent != null
                           && childContainer.Parent.Parent.Parent is IEntity)
                            pair.First = ((IEntity)childContainer.Parent.Parent.Parent).Id.ToString();
                        else
                        {
                            throw new InvalidDataException("Entity details must be specified when saving a group!");
                        }

                        pair.Second = childContainer.ContainerName;

                        entry.Groups.Add(pair);
                    }
                }
            }
            var zoned = entity as IZone;
            if (zoned != null)
            {
                foreach (var child in zoned.Zoned)
                {
                    var pair = new Pair<string, string>();

                    var childContainer = child as IComponentContainer;
                    if (childContainer != null)
                    {
                        IEntity root = childContainer.RootElement() as IEntity;
                        if (root == null)
                        {
                            throw new InvalidDataException("Entity details must be specified when saving a zone!");
                        }

                        // The zoned component is recorded under its root entity id and its own
                        // container name.
                        pair.First = root.Id.ToString();

                        pair.Second = childContainer.ContainerName;

                        entry.Zones.Add(pair);
                    }
                }

                foreach (var subZone in zoned.SubZones)
                {
                    foreach (var child in subZone.SubZoned)
                    {
                        var pair = new Pair<string, string>();

                        var childContainer = child as IComponentContainer;
                        if (childContainer != null)
                        {
                            IEntity root = childContainer.RootElement() as IEntity;
                            if (root == null)
                            {
                                throw new InvalidDataException("Entity details must be specified when saving a zone!");
                            }
                        
                            // Example: a member of sub zone 2 becomes "2_<root id>", which
                            // RestoreSubZones splits on '_'.
                            pair.First = $"{subZone.SubZoneNumber}_{root.Id}";
                            pair.Second = childContainer.ContainerName;

                            entry.SubZones.Add(pair);
                        }
                    }
                }
            }

            var speaker = entity as ISpeaker;

            if (speaker != null)
            {
                foreach (var way in speaker.Ways.Where(x => x.IsAssigned))
                {
                    // Example: way 1 assigned to speakerable 4 of an entity becomes "1" and
                    // "<id>_4", the form RestoreSpeaker parses.
                    var pair = new Pair<string, string>
                    {
                        // The root element of any speaker should be a device->instance
                        First = $"{way.Index}",
                        Second = $"{((IEntity)way.Member.RootElement()).Id}_{way.Member.GlobalIndex}"
                    };

                    entry.Speakers.Add(pair);
                }
            }

            return entry;
        }

        /// <summary>
        /// Same rules as the remote entity part of GetStatus, for one wrapper; an unmodelled or
        /// unlinked wrapper gives an empty list.
        /// </summary>
        public static List<AudioSystemStatusRemoteEntity> GetRemoteEntitiesRepresentation(RemoteEntityWrapper wrapper, StatusOperation operation)
        {
            List<AudioSystemStatusRemoteEntity> list = new List<AudioSystemStatusRemoteEntity>();
            if (wrapper.Model != null
                && wrapper.IsLinked)
            {
                if (wrapper.Entities.Count > 1)
                {
                    foreach (var entity in wrapper.Entities)
                    {
                        string uid = wrapper.RoleUniqueIds.Where(pair =>
                        {
                            return pair.First == ((IProvideRoleInfo)entity).RoleInfo;

                        }).First().Second;
                        AudioSystemStatusRemoteEntity rentity = new AudioSystemStatusRemoteEntity
                        {
                            CommunicationId = entity.CommunicationId,
                            ProtocolId = entity.ProtocolId,
                            ModelId = wrapper.Model.UniqueId,
                            UniqueId = uid,
                            LinkId = entity.LinkId,
                            EntityGuid = entity.Id.ToString()
                        };

                        list.Add(rentity);
                    }
                }
                else
                {
                    AudioSystemStatusRemoteEntity rentity = new AudioSystemStatusRemoteEntity()
                    {
                        CommunicationId = wrapper.CommunicationId,
                        ProtocolId = wrapper.ProtocolId,
                        ModelId = wrapper.Model.UniqueId,
                        UniqueId = wrapper.UniqueId,
                        LinkId = wrapper.LinkId
                    };
                    if (wrapper.Entity != null)
                    {
                        rentity.EntityGuid = (wrapper.Id.ToString());
                    }

                    list.Add(rentity);
                }
            }

            return list;
        }

        /// <summary>
        /// Null for a feature that is not status-aware or has no status; otherwise the status
        /// carries the factory guid as its id, as SetStatus expects.
        /// </summary>
        public static BaseStatus GetFeatureRepresentation(Feature feature, StatusOperation operation)
        {            
            var statusAware = feature as IStatusAware;
            if (statusAware == null)
                return null;

            var status = statusAware.GetStatus(operation);
            if (status == null)
                return null;

            status.Id = feature.Factory.Guid.ToString();
            return status;
        }       

        /// <summary>
        /// Releases nothing, since Dispose(false) skips all cleanup.
        /// </summary>
        ~AudioSystem()
        {
            Dispose(false);
        }
        #endregion
        /// <summary>
        /// This system declares a single event definition, the default link-lost one.
        /// </summary>
        public IEnumerable<EventDefinition> GetEventDefinitions()
        {
            yield return LinkLostDefinition.Default;
        }

        /// <summary>
        /// Forces a full collection, then waits until all pending finalizers have run.
        /// </summary>
        private void GCCollect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Called on whichever thread WIZnetManager raises its event.
        /// </summary>
        private void WIZnetManager_OnWiznetUpdated(object sender, WIZnet device)
        {
            NetworkDeviceFound?.Invoke(this, new KeyValuePair<INetworkDevice, bool>(device, device.IsReachable));
        }

        /// <summary>
        /// Compares against all entities of any type.
        /// </summary>
        public bool IsNameAlreadyTaken(IEntity entityToCheck, string newName)
        {
            return IsNameAlreadyTaken<IEntity>(entityToCheck, newName, false);
        }

        /// <summary>
        /// Case-insensitive under the current culture, excluding entityToCheck itself; for example
        /// "Zone 1" conflicts with another entity named "zone 1". With checkType true only entities
        /// of type T are compared.
        /// </summary>
        public bool IsNameAlreadyTaken<T>(IEntity entityToCheck, string newName, bool checkType = true) where T : IEntity
        {
            var source = Entities;

            if (checkType)
                source = source.OfType<T>().Cast<IEntity>();

            foreach (var e in source)
                if (string.Equals(e.Name, newName, StringComparison.CurrentCultureIgnoreCase) && e != entityToCheck)
                    return true;
            return false;
        }

        /// <summary>
        /// Copies the wrapper's validity to the entity linked under the wrapper's unique id,
        /// reading it under the wrapper's lock; a wrapper with no link does nothing.
        /// </summary>
        internal void OnIsValidForTheCurrentSystemChanged(RemoteEntityWrapper remoteEntityWrapper)
        {
            if (!m_LinksRegistry.TryGetValue(
                remoteEntityWrapper.UniqueId,
                out var linkEntry) || linkEntry == null)
                return;
            using (var validToken = remoteEntityWrapper.UpdateIsValidForTheCurrentSystemLock.CreateReadToken())
            {
                validToken.Acquire();
                linkEntry.Entity.IsValidForTheCurrentSystem = remoteEntityWrapper.IsValidForTheCurrentSystem;
            }
        }
    }
}
