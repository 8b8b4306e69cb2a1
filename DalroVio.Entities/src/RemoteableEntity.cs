using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Communication;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Events;

namespace DalroVio.Entities
{
    /// <summary>
    /// Entity that mirrors a device. The entity system links it to a device (RemoteableEntityLinker);
    /// InvokeCommand raises CommandInvoked, which the system forwards to the device, and the
    /// device's answers come back through Execute, which dispatches each operation to the handler
    /// registered for its type. When the link becomes active the entity sends its initialization
    /// command; the answer completes the initialization. Realign pushes the local values to the
    /// device.
    /// </summary>
    public abstract class RemoteableEntity : Entity, IRemoteableEntity, ICommandProducer, IOperationConsumer, ICommandHandler, IGlobalAlarmable
    {
        /// <summary>
        /// Predicate for periodic commands: they are sent only while the producer can send commands.
        /// </summary>
        public static readonly Func<Command, ICommandProducer, bool> DefaultCanInvokePredicate =
            (command, producer) => producer != null && producer.CanInvokeCommands();

        private readonly Dictionary<Type, OperationHandlerCallback> m_OperationHandlers = new Dictionary<Type, OperationHandlerCallback>();
        private readonly HashSet<Type> m_IgnoredExceptionOperations = new HashSet<Type>();
        private readonly List<Command> m_WaitingResponseCommands = new List<Command>();
        private readonly Dictionary<string, DelayedCommand> m_DelayedCommands = new Dictionary<string, DelayedCommand>();
        private readonly List<SynchronousInvoke> m_SynchronousInvokes = new List<SynchronousInvoke>();

        private LinkState m_LinkState = LinkState.NotLinked;
        private bool m_IsInitializing;
        private bool m_IsRealigning;
        private bool m_IsBusy;
        private bool m_IsWaitingForForcedDelayedInit;
        private bool m_IsCommunicationLinkPaused;
        private bool m_IsDesynchronized;
        private bool m_IdentificationRunning;
        private bool m_IsValidForTheCurrentSystem = true;
        private string m_FirmwareVersion;
        private bool m_IsInSafeMode;
        private Command m_InitializationCommand;
        private Command m_RealignCommand;
        private List<AlarmSentry> m_AlarmSentries;

        #region Events

        public event EventHandler<CommandInvokedEventArgs> CommandInvoked;
        public event EventHandler<CommandFailedEventArgs> CommandFailed;
        public event EventHandler<CommandDiscardedEventArgs> CommandDiscarded;

        public event OperationExecutedEventHandler OperationExecuted;
        public event OperationIgnoredEventHandler OperationIgnored;
        public event OperationRejectedEventHandler OperationRejected;
        public event OperationUnhandledEventHandler OperationUnhandled;

        public event InitializationStartedEventHandler InitializationStarted;
        public event InitializationSucceededEventHandler InitializationSucceeded;
        public event InitializationFailedEventHandler InitializationFailed;
        public event InitializationAbortedEventHandler InitializationAborted;

        public event RealignStartedEventHandler RealignStarted;
        public event RealignSucceededEventHandler RealignSucceeded;
        public event RealignFailedEventHandler RealignFailed;
        public event RealignAbortedEventHandler RealignAborted;

        public event LinkStateChangedEventHandler LinkStateChanged;
        public event LinkUpEventHandler LinkUp;
        public event LinkDownEventHandler LinkDown;

        public event DesynchronizedEventHandler Desynchronized;

        /// <summary>
        /// Raised before a forced link-up (a resume with initialization); a handler may cancel it.
        /// </summary>
        public event EventHandler<CancellableEventArgsWrapper<IRemoteableEntity>> ForcingLinkUp;

        #endregion

        protected RemoteableEntity(IEntityModel model, Guid? guid = null, IEntityModel ownerModel = null)
            : base(model, guid)
        {
            OwnerModel = ownerModel;
            Initialize();
        }

        /// <summary>
        /// Builds the parts every remoteable entity has; runs from the constructor.
        /// </summary>
        protected virtual void Initialize()
        {
            RemoteableName = CreateNameComponent();
        }

        /// <summary>
        /// Builds the entity's components; derived entities call it from their constructor once their
        /// own fields are set, and build their components after the base ones. The base component is
        /// the device name, which the later components may hook.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            RemoteableName ??= CreateNameComponent();
        }

        #region Identity and link data

        /// <summary>
        /// The model that owns this entity when it is part of a multi-entity model.
        /// </summary>
        public IEntityModel OwnerModel { get; }

        public bool IsOwned => OwnerModel != null;

        /// <summary>
        /// The device name, kept as a remoteable component.
        /// </summary>
        public RemoteableComponent.WithCommand<string> RemoteableName { get; private set; }

        /// <summary>
        /// The device name when the entity has one, otherwise the entity name.
        /// </summary>
        public override string Name
        {
            get => RemoteableName != null ? RemoteableName.EditableState : base.Name;
            set
            {
                if (RemoteableName != null)
                {
                    var old = RemoteableName.EditableState;
                    RemoteableName.EditableState = value;
                    if (!string.Equals(old, RemoteableName.EditableState))
                    {
                        OnPropertyChanged(nameof(Name));
                        OnContainerPathChanged();
                    }
                }
                else
                {
                    base.Name = value;
                }
            }
        }

        public string Serial { get; protected set; }

        public string LinkId { get; private set; }

        public string CommunicationId { get; private set; }

        /// <summary>
        /// The local address the device is reached through, resolved by the entity system from the
        /// communication id; null when not linked or not resolved.
        /// </summary>
        public System.Net.IPAddress GetLocalCommunicationAddress() => BaseEntitySystem.ResolveLocalCommunicationAddress(CommunicationId);

        public string ProtocolId { get; private set; }

        public CommunicationAddress CommunicationAddress { get; private set; } = CommunicationAddress.Empty;

        public string DiscoveryString { get; protected set; }

        public string FirmwareVersion => m_FirmwareVersion;

        /// <summary>
        /// Safe mode, set from the general details' safe-mode button; the entity's own features
        /// read it (a DSP4 offers the input EQ bypass only outside it).
        /// </summary>
        public bool IsInSafeMode
        {
            get => m_IsInSafeMode;
            set
            {
                if (m_IsInSafeMode != value)
                {
                    m_IsInSafeMode = value;
                    OnPropertyChanged(nameof(IsInSafeMode));
                }
            }
        }

        /// <summary>
        /// The key of this entity's recursive background work (Task.Factory.StartNewRecursive): a
        /// run asked while one runs makes it run once more, one context per entity.
        /// </summary>
        protected object RecursiveInvokeContextKey { get; } = new object();

        public Guid UniversoProjectId { get; private set; }

        public LinkState LinkState => m_LinkState;

        public bool IsLinked => LinkId != null;

        public bool IsLinkActive => m_LinkState == LinkState.Active;

        public bool IsEditable => RemoteableName != null && RemoteableName.IsEditable;

        /// <summary>
        /// The name other callers give to LinkId: the unique id of the remote entity this entity
        /// is linked to (null while unlinked).
        /// </summary>
        public string UniqueId => LinkId;

        /// <summary>
        /// The name other callers give to IsLinkActive.
        /// </summary>
        public bool IsConnected => IsLinkActive;

        #endregion

        #region State flags

        public virtual bool IsInitializing => m_IsInitializing;

        public bool IsRealigning => m_IsRealigning;

        /// <summary>
        /// True from ForceInitialization until its delay has passed and the initialization starts.
        /// </summary>
        public bool IsWaitingForForcedDelayedInit
        {
            get => m_IsWaitingForForcedDelayedInit;
            private set
            {
                if (m_IsWaitingForForcedDelayedInit != value)
                {
                    m_IsWaitingForForcedDelayedInit = value;
                    OnPropertyChanged(nameof(IsWaitingForForcedDelayedInit));
                }
            }
        }

        public bool IsBusy
        {
            get => m_IsBusy;
            set
            {
                if (m_IsBusy != value)
                {
                    m_IsBusy = value;
                    OnPropertyChanged(nameof(IsBusy));
                }
            }
        }

        public bool IsCommunicationLinkPaused => m_IsCommunicationLinkPaused;

        /// <summary>
        /// True while the linked device is being identified (made to blink).
        /// </summary>
        public bool IdentificationRunning
        {
            get => m_IdentificationRunning;
            set
            {
                if (m_IdentificationRunning != value)
                {
                    m_IdentificationRunning = value;
                    OnPropertyChanged(nameof(IdentificationRunning));
                }
            }
        }

        /// <summary>
        /// Toggles the identification (blinking) of the linked device; with <paramref name="executeCommand"/>
        /// the model's identification command is sent, told to turn off when the identification stops.
        /// </summary>
        public void IdentifyMySelf(bool executeCommand = true)
        {
            IdentificationRunning = !IdentificationRunning;

            if (executeCommand && OwnerModel is IRemoteableEntityModel model && model.IdentificationCommand != null)
            {
                var commands = model.IdentificationCommand is BaseAggregatedCommand aggregated
                    ? (IEnumerable<Command>)aggregated.Commands
                    : new[] { model.IdentificationCommand };
                foreach (var command in commands)
                {
                    if (command is IIdentificationCommand identification)
                    {
                        identification.TurnOff = !IdentificationRunning;
                    }
                    InvokeCommand(command, true);
                }
            }
        }


        /// <summary>
        /// Whether the linked device may be used by the currently open system (copied from its wrapper; true when unlinked).
        /// </summary>
        public bool IsValidForTheCurrentSystem
        {
            get => m_IsValidForTheCurrentSystem;
            set
            {
                if (m_IsValidForTheCurrentSystem != value)
                {
                    m_IsValidForTheCurrentSystem = value;
                    OnPropertyChanged(nameof(IsValidForTheCurrentSystem));
                }
            }
        }

        /// <summary>
        /// When true the periodic probe is sent even while the entity is connected.
        /// </summary>
        public virtual bool AlwaysProbe => false;

        /// <summary>
        /// When set, the next link-up takes the device values without reporting a desynchronization.
        /// </summary>
        public bool IgnoreNextDesynchronization { get; set; }

        /// <summary>
        /// True from a reported desynchronization until ResetDesynchronizationState.
        /// </summary>
        public bool IsDesynchronized => m_IsDesynchronized;

        /// <summary>
        /// Asked when local and device values differ after link-up (after the Desynchronized event).
        /// </summary>
        public DesynchronizedEventHandler DesynchronizationHandler { get; set; }

        /// <summary>
        /// The operation that completed the last initialization.
        /// </summary>
        public Operation InitializationOperation { get; private set; }

        /// <summary>
        /// The operation that completed the last realign (null when the realign needed no command).
        /// </summary>
        public Operation RealignOperation { get; private set; }

        #endregion

        #region Alarms

        public abstract IEnumerable<AlarmSentry> GetAlarmsSentries();

        private List<AlarmSentry> AlarmSentries
        {
            get
            {
                if (m_AlarmSentries == null)
                {
                    m_AlarmSentries = (GetAlarmsSentries() ?? Enumerable.Empty<AlarmSentry>()).Where(s => s != null).ToList();
                    foreach (var sentry in m_AlarmSentries)
                    {
                        sentry.PropertyChanged += OnAlarmSentryChanged;
                    }
                }
                return m_AlarmSentries;
            }
        }

        /// <summary>
        /// The worst severity among the alarm sentries.
        /// </summary>
        public AlarmSeverity GlobalAlarm => AlarmSentries.Select(s => s.Severity).Worst();

        /// <summary>
        /// The descriptions of the sentries at the worst severity, comma separated.
        /// </summary>
        public string GlobalAlarmDescription
        {
            get
            {
                var worst = GlobalAlarm;
                if (worst <= AlarmSeverity.None)
                {
                    return string.Empty;
                }
                return string.Join(", ", AlarmSentries.Where(s => s.Severity == worst).Select(s => s.Description));
            }
        }

        private void OnAlarmSentryChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(GlobalAlarm));
            OnPropertyChanged(nameof(GlobalAlarmDescription));
        }

        #endregion

        #region Hooks for derived entities

        /// <summary>
        /// Creates the component that holds the device name.
        /// </summary>
        protected abstract RemoteableComponent.WithCommand<string> CreateNameComponent();

        /// <summary>
        /// The command whose answer completes the initialization; null completes it at once.
        /// </summary>
        protected abstract Command GetInitializationCommand();

        /// <summary>
        /// The command that pushes the local values to the device. Without one (null), Realign asks
        /// every remoteable component that differs from the device to send its value.
        /// </summary>
        protected virtual Command GetRealignCommand()
        {
            return null;
        }

        /// <summary>
        /// Whether the command is the initialization command this entity has sent and not yet seen answered.
        /// </summary>
        protected bool IsInitializationCommand(Command command)
        {
            return command != null && ReferenceEquals(command, m_InitializationCommand);
        }

        /// <summary>
        /// Whether the command is the realign command this entity has sent and not yet seen answered.
        /// </summary>
        protected bool IsRealignCommand(Command command)
        {
            return command != null && ReferenceEquals(command, m_RealignCommand);
        }

        /// <summary>
        /// Offers an operation no handler takes to the OperationUnhandled listeners (as Execute does): the
        /// listener's result when one took it over, otherwise null.
        /// </summary>
        protected bool? OnOperationUnhandled(Operation operation)
        {
            var args = new OperationUnhandledEventArgs(this, operation);
            OperationUnhandled?.Invoke(this, args);
            return args.Handled ? args.Result : null;
        }

        /// <summary>
        /// Asked when the initialization command failed: true gives the initialization up. The base
        /// rule gives up when the link is no longer active.
        /// </summary>
        protected virtual bool CheckInitializationAbortion()
        {
            return !IsLinkActive;
        }

        /// <summary>
        /// Asked when the device answered the initialization command and its handler took the answer:
        /// false makes the initialization fail. The base accepts every handled answer.
        /// </summary>
        protected virtual bool ValidateInitializeCommandResult(Operation operation)
        {
            return true;
        }

        /// <summary>
        /// Asked when the device answered the realign command and its handler took the answer: false
        /// makes the realign fail. The base accepts every handled answer.
        /// </summary>
        protected virtual bool ValidateRealignCommandResult(Operation operation)
        {
            return true;
        }

        /// <summary>
        /// True when the entity can be reset now: a reset is sent to the device, so it needs the link
        /// to take commands.
        /// </summary>
        public virtual bool CanReset()
        {
            return CanInvokeCommands();
        }

        /// <summary>
        /// Hook run before a status is applied to the entity.
        /// </summary>
        protected virtual void OnSetStatusBegan()
        {
        }

        /// <summary>
        /// Hook run after a status is applied, also when applying it failed.
        /// </summary>
        protected virtual void OnSetStatusEnded()
        {
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            OnSetStatusBegan();
            try
            {
                base.SetStatus(status, operation);
            }
            finally
            {
                OnSetStatusEnded();
            }
        }

        /// <summary>
        /// Compares the entity with another one (a device, or a status to apply): 0 when it is an entity
        /// of the same model, -1 otherwise.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            return obj is IEntity other && Equals(other.Model, Model) ? 0 : -1;
        }

        protected virtual void OnLinked(string entityId, string communicationId, string protocolId, bool linkActive)
        {
            OnPropertyChanged(nameof(IsLinked));
            OnPropertyChanged(nameof(LinkId));
            OnPropertyChanged(nameof(UniqueId));
        }

        protected virtual void OnUnlinked()
        {
            OnPropertyChanged(nameof(IsLinked));
            OnPropertyChanged(nameof(LinkId));
            OnPropertyChanged(nameof(UniqueId));
        }

        protected virtual void OnLinkStateChanged()
        {
            OnPropertyChanged(nameof(LinkState));
            OnPropertyChanged(nameof(IsLinkActive));
            OnPropertyChanged(nameof(IsConnected));
        }

        protected virtual void OnLinkUp()
        {
            LogManager.WriteTrace($"Entity {this}: link up");
        }

        /// <summary>
        /// Gives up a running initialization or realign and forgets the commands still waiting for
        /// an answer.
        /// </summary>
        protected virtual void OnLinkDown()
        {
            lock (m_WaitingResponseCommands)
            {
                m_WaitingResponseCommands.Clear();
            }
            CancelDelayedCommands();

            if (m_IsInitializing)
            {
                var command = m_InitializationCommand;
                m_InitializationCommand = null;
                UpdateIsInitializing(false);
                OnInitializationAborted(new InitializationAbortedEventArgs(this, command));
            }

            if (m_IsRealigning)
            {
                var command = m_RealignCommand;
                m_RealignCommand = null;
                UpdateIsRealigning(false);
                OnRealignAborted(new RealignAbortedEventArgs(this, command));
            }
        }

        protected virtual void OnFirmwareVersionChanged()
        {
            OnPropertyChanged(nameof(FirmwareVersion));
        }

        protected virtual void OnResumingCommunicationLink(bool ignoreNextDesynchronization)
        {
            IgnoreNextDesynchronization = ignoreNextDesynchronization;
        }

        protected virtual void OnInitializationStarted(InitializationStartedEventArgs args)
        {
            InitializationStarted?.Invoke(this, args);
        }

        protected virtual void OnInitializationSucceeding(Operation operation)
        {
            InitializationOperation = operation;
        }

        protected virtual void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
        {
            InitializationSucceeded?.Invoke(this, args);
        }

        protected virtual void OnInitializationFailed(InitializationFailedEventArgs args)
        {
            InitializationFailed?.Invoke(this, args);
        }

        protected virtual void OnInitializationAborted(InitializationAbortedEventArgs args)
        {
            InitializationAborted?.Invoke(this, args);
        }

        protected virtual void OnRealignStarted(RealignStartedEventArgs args)
        {
            RealignStarted?.Invoke(this, args);
        }

        protected virtual void OnRealignSucceeding(Operation operation)
        {
            RealignOperation = operation;
        }

        protected virtual void OnRealignSucceeded(RealignSucceededEventArgs args)
        {
            RealignSucceeded?.Invoke(this, args);
        }

        protected virtual void OnRealignFailed(RealignFailedEventArgs args)
        {
            RealignFailed?.Invoke(this, args);
        }

        protected virtual void OnRealignAborted(RealignAbortedEventArgs args)
        {
            RealignAborted?.Invoke(this, args);
        }

        #endregion

        #region Link signals (called by the entity system through RemoteableEntityLinker)

        internal void _Link(string entityId, string communicationId, string protocolId, bool linkActive, CommunicationAddress address,
            string discoveryString, string firmwareVersionString, Guid universoProjectId)
        {
            LinkId = entityId ?? throw new ArgumentNullException(nameof(entityId));
            CommunicationId = communicationId;
            ProtocolId = protocolId;
            CommunicationAddress = address ?? CommunicationAddress.Empty;
            DiscoveryString = discoveryString;
            UniversoProjectId = universoProjectId;
            SetFirmwareVersion(firmwareVersionString);

            OnLinked(entityId, communicationId, protocolId, linkActive);
            SetLinkState(linkActive ? LinkState.Active : LinkState.NotActive);
        }

        internal void _SignalLinkStateChanged(string communicationId, CommunicationAddress address, string protocolId, string discoveryString,
            string firmwareVersionString, Guid universoProjectId, bool linkActive)
        {
            if (!IsLinked)
            {
                return;
            }

            CommunicationId = communicationId;
            CommunicationAddress = address ?? CommunicationAddress.Empty;
            ProtocolId = protocolId;
            DiscoveryString = discoveryString;
            UniversoProjectId = universoProjectId;
            SetFirmwareVersion(firmwareVersionString);

            SetLinkState(linkActive ? LinkState.Active : LinkState.NotActive);
        }

        internal void _SignalRemoteInfoChanged(string discoveryString, string firmwareVersionString, Guid universoProjectId)
        {
            DiscoveryString = discoveryString;
            UniversoProjectId = universoProjectId;
            SetFirmwareVersion(firmwareVersionString);
            OnPropertyChanged(nameof(DiscoveryString));
        }

        /// <summary>
        /// The device is about to be unlinked: nothing more is sent to it.
        /// </summary>
        internal void _Unlinking()
        {
            CancelDelayedCommands();
            IsBusy = false;
        }

        internal void _Unlink()
        {
            if (!IsLinked)
            {
                return;
            }

            SetLinkState(LinkState.NotLinked);
            LinkId = null;
            CommunicationId = null;
            ProtocolId = null;
            CommunicationAddress = CommunicationAddress.Empty;
            OnUnlinked();
        }

        internal void _LinkBusyStatusChanged(bool status)
        {
            IsBusy = status;
        }

        /// <summary>
        /// The command could not be delivered or was refused by the device.
        /// </summary>
        internal void _CommandFailed(Command command)
        {
            RemoveWaitingResponseCommand(command);
            CommandFailed?.Invoke(this, new CommandFailedEventArgs(command, $"Command '{command?.CommandId}' failed"));
            CompleteSynchronousInvokes(command, null);

            if (command != null && ReferenceEquals(command, m_InitializationCommand))
            {
                m_InitializationCommand = null;
                UpdateIsInitializing(false);
                if (CheckInitializationAbortion())
                {
                    OnInitializationAborted(new InitializationAbortedEventArgs(this, command));
                }
                else
                {
                    OnInitializationFailed(new InitializationFailedEventArgs(this, command, $"Initialization command '{command.CommandId}' failed"));
                }
            }
            else if (command != null && ReferenceEquals(command, m_RealignCommand))
            {
                m_RealignCommand = null;
                UpdateIsRealigning(false);
                OnRealignFailed(new RealignFailedEventArgs(this, command, $"Realign command '{command.CommandId}' failed"));
            }
        }

        private void SetFirmwareVersion(string firmwareVersion)
        {
            if (!string.Equals(m_FirmwareVersion, firmwareVersion))
            {
                m_FirmwareVersion = firmwareVersion;
                OnFirmwareVersionChanged();
            }
        }

        /// <summary>
        /// Takes the firmware version string the device reports.
        /// </summary>
        protected void UpdateFirmwareVersion(string firmwareVersion)
        {
            SetFirmwareVersion(firmwareVersion);
        }

        /// <summary>
        /// Takes the serial the device reports (or the link id carries) and signals the change.
        /// </summary>
        protected void SetSerial(string serial)
        {
            if (!string.Equals(Serial, serial))
            {
                Serial = serial;
                OnPropertyChanged(nameof(Serial));
            }
        }

        private void SetLinkState(LinkState newState)
        {
            var oldState = m_LinkState;
            if (oldState == newState)
            {
                return;
            }

            m_LinkState = newState;
            OnLinkStateChanged();
            LinkStateChanged?.Invoke(this, new LinkStateChangedEventArgs(this, oldState, newState));

            if (oldState == LinkState.Active)
            {
                OnLinkDown();
                LinkDown?.Invoke(this, new LinkDownEventArgs(this));
            }

            if (newState == LinkState.Active)
            {
                OnLinkUp();
                LinkUp?.Invoke(this, new LinkUpEventArgs(this));
                StartInitialization();
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Sends the initialization command (unless the link is paused or not active).
        /// </summary>
        protected void StartInitialization()
        {
            if (!IsLinkActive || m_IsCommunicationLinkPaused)
            {
                return;
            }

            var command = GetInitializationCommand();
            m_InitializationCommand = command;
            UpdateIsInitializing(true);
            OnInitializationStarted(new InitializationStartedEventArgs(this, command));

            if (command == null)
            {
                ReportInitializationEnded(null);
            }
            else if (!InvokeCommand(command, true))
            {
                _CommandFailed(command);
            }
        }

        /// <summary>
        /// Starts a new initialization after delayMilliseconds.
        /// </summary>
        public void ForceInitialization(int delayMilliseconds)
        {
            IsWaitingForForcedDelayedInit = true;
            Task.Delay(Math.Max(0, delayMilliseconds)).ContinueWith(_ =>
            {
                IsWaitingForForcedDelayedInit = false;
                if (!IsDisposedOrDisposing())
                {
                    StartInitialization();
                }
            });
        }

        /// <summary>
        /// The device answered the initialization.
        /// </summary>
        protected virtual void ReportInitializationEnded(Operation operation)
        {
            ReportInitializationSucceeding(operation);
            ReportInitializationSucceeded(operation, false);
        }

        protected void ReportInitializationSucceeding(Operation operation)
        {
            OnInitializationSucceeding(operation);
        }

        protected void ReportInitializationSucceeded(Operation operation, bool wasDesynchronized)
        {
            m_InitializationCommand = null;
            UpdateIsInitializing(false);
            OnInitializationSucceeded(new InitializationSucceededEventArgs(this, operation?.Command, operation, wasDesynchronized), wasDesynchronized);
        }

        private void UpdateIsInitializing(bool value)
        {
            if (m_IsInitializing != value)
            {
                m_IsInitializing = value;
                OnPropertyChanged(nameof(IsInitializing));
            }
        }

        #endregion

        #region Desynchronization and realign

        /// <summary>
        /// Reports local values that differ from the device: raises Desynchronized, then asks the
        /// DesynchronizationHandler. When a handler sets Realign, the local values are pushed and true
        /// is returned; otherwise the decision (false or null) is returned and left to
        /// ForceSynchronization.
        /// </summary>
        protected bool? ReportDesynchronized(DesynchronizationEntry[] entries)
        {
            m_IsDesynchronized = true;
            OnPropertyChanged(nameof(IsDesynchronized));

            var args = new DesynchronizedEventArgs(entries);
            Desynchronized?.Invoke(this, args);
            handleDesynch(args);

            if (args.Realign == true)
            {
                Realign();
                return true;
            }

            return args.Realign;
        }

        /// <summary>
        /// Hands reported desynchronization entries to the DesynchronizationHandler, which decides
        /// whether to realign; a derived entity may settle some entries itself first.
        /// </summary>
        protected virtual void handleDesynch(DesynchronizedEventArgs desynchEventArgs)
        {
            DesynchronizationHandler?.Invoke(this, desynchEventArgs);
        }

        /// <summary>
        /// An exception thrown by the handler of an operation of this type (or a derived type) is
        /// logged and the operation taken as rejected, instead of reaching the link.
        /// </summary>
        protected void AddIgnoreException(Type operationType)
        {
            lock (m_IgnoredExceptionOperations)
            {
                m_IgnoredExceptionOperations.Add(operationType);
            }
        }

        private bool IsExceptionIgnored(Type operationType)
        {
            lock (m_IgnoredExceptionOperations)
            {
                return m_IgnoredExceptionOperations.Any(t => t.IsAssignableFrom(operationType));
            }
        }

        protected void ResetDesynchronizationState()
        {
            if (m_IsDesynchronized)
            {
                m_IsDesynchronized = false;
                OnPropertyChanged(nameof(IsDesynchronized));
            }
        }

        /// <summary>
        /// Components whose device value was out of range and had to be coerced; they have been sent
        /// back to the device with their coerced value.
        /// </summary>
        protected virtual void ReportComponentsValueCoerced(List<IRemoteableComponent> components)
        {
            LogManager.WriteWarning($"Entity {this}: device values coerced and sent back for {string.Join(", ", components.Select(c => c.GetComponentPath()))}");
        }

        /// <summary>
        /// Pushes the local values to the device. Returns false when the link is not active.
        /// </summary>
        public bool Realign()
        {
            if (!IsLinkActive)
            {
                return false;
            }

            var command = GetRealignCommand();
            m_RealignCommand = command;
            UpdateIsRealigning(true);
            OnRealignStarted(new RealignStartedEventArgs(this, command));

            if (command == null)
            {
                foreach (var component in ((IComponentContainer)this).FindComponents<IRemoteableComponent>())
                {
                    if (component.Synchronization != StateSynchronization.Synchronized)
                    {
                        component.RequestSynchronize();
                    }
                }
                ReportRealignEnded(null);
            }
            else if (!InvokeCommand(command, true))
            {
                _CommandFailed(command);
            }

            return true;
        }

        private void ReportRealignEnded(Operation operation)
        {
            var command = m_RealignCommand;
            m_RealignCommand = null;
            OnRealignSucceeding(operation);
            UpdateIsRealigning(false);
            OnRealignSucceeded(new RealignSucceededEventArgs(this, command, operation));
        }

        private void UpdateIsRealigning(bool value)
        {
            if (m_IsRealigning != value)
            {
                m_IsRealigning = value;
                OnPropertyChanged(nameof(IsRealigning));
            }
        }

        #endregion

        #region Communication link pause

        /// <summary>
        /// Stops sending commands (except those that need the link paused).
        /// </summary>
        public virtual void PauseCommunicationLink()
        {
            if (!m_IsCommunicationLinkPaused)
            {
                m_IsCommunicationLinkPaused = true;
                OnPropertyChanged(nameof(IsCommunicationLinkPaused));
            }
        }

        /// <summary>
        /// Sends commands again; with forceInitialization the entity initializes again as after a
        /// link-up.
        /// </summary>
        public virtual void ResumeCommunicationLink(bool ignoreNextDesynchronization, bool forceInitialization)
        {
            if (!m_IsCommunicationLinkPaused)
            {
                return;
            }

            m_IsCommunicationLinkPaused = false;
            OnPropertyChanged(nameof(IsCommunicationLinkPaused));
            OnResumingCommunicationLink(ignoreNextDesynchronization);

            if (forceInitialization && IsLinkActive)
            {
                var forcing = new CancellableEventArgsWrapper<IRemoteableEntity>(this);
                ForcingLinkUp?.Invoke(this, forcing);
                if (forcing.Cancel)
                {
                    return;
                }

                OnLinkUp();
                StartInitialization();
            }
        }

        #endregion

        #region Commands (ICommandProducer)

        public bool CanInvokeCommands()
        {
            return IsLinkActive && !m_IsCommunicationLinkPaused && !IsDisposedOrDisposing();
        }

        public bool CanInvokeCommand(Command command)
        {
            return CanInvokeCommand(command, out _);
        }

        /// <summary>
        /// A command can be sent when the link is active and not paused (or the command needs it
        /// paused) and the model's predicate for its type, if any, allows it; reason tells why not.
        /// </summary>
        public virtual bool CanInvokeCommand(Command command, out string reason)
        {
            if (command == null || !IsLinkActive || IsDisposedOrDisposing())
            {
                reason = command == null ? "No command" : !IsLinkActive ? "Link not active" : "Entity disposed";
                return false;
            }

            if (m_IsCommunicationLinkPaused && !command.NeedsCommunicationLinkPaused)
            {
                reason = "Communication link paused";
                return false;
            }

            var predicate = (Model as IRemoteableEntityModel)?.GetInvokePredicate(command.GetType());
            if (predicate != null && !predicate(command, this))
            {
                reason = "Refused by the model's predicate";
                return false;
            }

            reason = null;
            return true;
        }

        public bool InvokeCommand(Command command)
        {
            return InvokeCommand(command, false);
        }

        /// <summary>
        /// Sends a command now. Without force a command that cannot be sent is discarded
        /// (CommandDiscarded); with force it is sent whenever the link is active.
        /// </summary>
        public bool InvokeCommand(Command command, bool force)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            bool canSend = force ? IsLinkActive && !IsDisposedOrDisposing() : CanInvokeCommand(command);
            if (!canSend)
            {
                CommandDiscarded?.Invoke(this, new CommandDiscardedEventArgs(command));
                return false;
            }

            command.InvokedTime = DateTime.Now;
            lock (m_WaitingResponseCommands)
            {
                m_WaitingResponseCommands.Add(command);
            }

            CommandInvoked?.Invoke(this, new CommandInvokedEventArgs(command));
            return true;
        }

        public DelayedInvokeResult InvokeCommand(Command command, TimeSpan invokeDelay)
        {
            return InvokeCommand(command, invokeDelay, false, false);
        }

        public DelayedInvokeResult InvokeCommand(Command command, TimeSpan delay, bool resetDeadline)
        {
            return InvokeCommand(command, delay, resetDeadline, false);
        }

        public DelayedInvokeResult InvokeCommand(Command command, bool force, TimeSpan delay)
        {
            return InvokeCommand(command, delay, false, force);
        }

        /// <summary>
        /// Sends a command after delay. A command with the same id still waiting is replaced
        /// (Changed); with resetDeadline the delay starts again, otherwise the first deadline is kept.
        /// </summary>
        public DelayedInvokeResult InvokeCommand(Command command, TimeSpan delay, bool resetDeadline, bool force)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (!force && !CanInvokeCommand(command))
            {
                CommandDiscarded?.Invoke(this, new CommandDiscardedEventArgs(command));
                return DelayedInvokeResult.NotInvoked;
            }

            Command replaced;
            lock (m_DelayedCommands)
            {
                if (m_DelayedCommands.TryGetValue(command.CommandId, out var pending))
                {
                    replaced = pending.Command;
                    pending.Command = command;
                    pending.Force = force;
                    if (resetDeadline)
                    {
                        pending.Timer.Change(delay, Timeout.InfiniteTimeSpan);
                    }
                }
                else
                {
                    var delayed = new DelayedCommand { Command = command, Force = force };
                    m_DelayedCommands.Add(command.CommandId, delayed);
                    delayed.Timer = new System.Threading.Timer(_ => SendDelayed(delayed), null, delay, Timeout.InfiniteTimeSpan);
                    return DelayedInvokeResult.Sent;
                }
            }

            // The replaced command is never sent: listeners waiting for it follow the new one.
            CommandDiscarded?.Invoke(this, new CommandDiscardedEventArgs(replaced, command));
            return DelayedInvokeResult.Changed;
        }

        private void SendDelayed(DelayedCommand delayed)
        {
            lock (m_DelayedCommands)
            {
                if (!m_DelayedCommands.TryGetValue(delayed.Command.CommandId, out var current) || !ReferenceEquals(current, delayed))
                {
                    return;
                }
                m_DelayedCommands.Remove(delayed.Command.CommandId);
                delayed.Timer.Dispose();
            }

            InvokeCommand(delayed.Command, delayed.Force);
        }

        private void CancelDelayedCommands()
        {
            lock (m_DelayedCommands)
            {
                foreach (var delayed in m_DelayedCommands.Values)
                {
                    delayed.Timer?.Dispose();
                }
                m_DelayedCommands.Clear();
            }
        }

        /// <summary>
        /// Sends a command and waits for the operation that answers it. Returns false (and a null
        /// operation) when the command could not be sent, failed, or got no answer within timeout
        /// milliseconds.
        /// </summary>
        public bool InvokeCommandSynchronous(Command command, out Operation operation, int timeout = 10000)
        {
            return InvokeCommandSynchronous(command, out operation, timeout, CancellationToken.None);
        }

        /// <summary>
        /// As above; a cancelled <paramref name="cancellationToken"/> stops the wait and gives false.
        /// </summary>
        public bool InvokeCommandSynchronous(Command command, out Operation operation, int timeout, CancellationToken cancellationToken)
        {
            var wait = new SynchronousInvoke(command);
            lock (m_SynchronousInvokes)
            {
                m_SynchronousInvokes.Add(wait);
            }

            try
            {
                bool answered;
                try
                {
                    answered = InvokeCommand(command, false) && wait.Done.Wait(timeout, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    answered = false;
                }

                if (!answered)
                {
                    operation = null;
                    return false;
                }

                operation = wait.Operation;
                return operation != null;
            }
            finally
            {
                lock (m_SynchronousInvokes)
                {
                    m_SynchronousInvokes.Remove(wait);
                }
            }
        }

        public IList<Command> GetWaitingResponseCommands(Func<Command, bool> isCommandValid)
        {
            lock (m_WaitingResponseCommands)
            {
                return m_WaitingResponseCommands.Where(c => isCommandValid == null || isCommandValid(c)).ToList();
            }
        }

        private void RemoveWaitingResponseCommand(Command command)
        {
            if (command == null)
            {
                return;
            }

            lock (m_WaitingResponseCommands)
            {
                m_WaitingResponseCommands.Remove(command);
            }
        }

        private void CompleteSynchronousInvokes(Command command, Operation operation)
        {
            if (command == null)
            {
                return;
            }

            lock (m_SynchronousInvokes)
            {
                foreach (var wait in m_SynchronousInvokes.Where(w => ReferenceEquals(w.Command, command)))
                {
                    wait.Operation = operation;
                    wait.Done.Set();
                }
            }
        }

        #endregion

        #region Operations (IOperationConsumer)

        /// <summary>
        /// Registers the handler for an operation type; false when the type already has one.
        /// </summary>
        public bool Register(Type operationType, OperationHandlerCallback callback)
        {
            if (operationType == null) throw new ArgumentNullException(nameof(operationType));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            if (!typeof(Operation).IsAssignableFrom(operationType))
                throw new ArgumentException("Specified type is not an operation", nameof(operationType));

            lock (m_OperationHandlers)
            {
                if (m_OperationHandlers.ContainsKey(operationType))
                {
                    return false;
                }
                m_OperationHandlers.Add(operationType, callback);
                return true;
            }
        }

        public bool Unregister(Type operationType)
        {
            lock (m_OperationHandlers)
            {
                return m_OperationHandlers.Remove(operationType);
            }
        }

        /// <summary>
        /// Applies an operation from the device: the handler registered for its type (or the nearest
        /// base type) runs; true means executed, false rejected (or ignored while not linked), null
        /// means no handler. An executed answer to the initialization or realign command completes
        /// it, a rejected one fails it, an unhandled one leaves it waiting.
        /// </summary>
        public bool? Execute(Operation operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            var command = operation.Command;
            RemoveWaitingResponseCommand(command);

            bool? result;
            if (!IsLinked)
            {
                OperationIgnored?.Invoke(this, new OperationIgnoredEventArgs(this, operation));
                result = false;
            }
            else if (!TryGetHandler(operation.GetType(), out var handler))
            {
                OperationUnhandled?.Invoke(this, new OperationUnhandledEventArgs(this, operation));
                result = null;
            }
            else
            {
                bool handled;
                try
                {
                    handled = handler(operation);
                }
                catch (Exception ex) when (IsExceptionIgnored(operation.GetType()))
                {
                    LogManager.WriteWarning($"Entity {this}: {operation.GetType().Name} not applied: {ex.Message}");
                    handled = false;
                }
                operation.Result.Handled = true;
                operation.Result.Result = handled;
                if (handled)
                    OperationExecuted?.Invoke(this, new OperationExecutedEventArgs(this, operation));
                else
                    OperationRejected?.Invoke(this, new OperationRejectedEventArgs(this, operation));
                result = handled;
            }

            CompleteSynchronousInvokes(command, operation);

            if (command != null && ReferenceEquals(command, m_InitializationCommand))
            {
                if (result == true && ValidateInitializeCommandResult(operation))
                    ReportInitializationEnded(operation);
                else if (result != null)
                    _CommandFailed(command);
            }
            else if (command != null && ReferenceEquals(command, m_RealignCommand))
            {
                if (result == true && ValidateRealignCommandResult(operation))
                    ReportRealignEnded(operation);
                else if (result != null)
                    _CommandFailed(command);
            }

            return result;
        }

        private bool TryGetHandler(Type operationType, out OperationHandlerCallback handler)
        {
            lock (m_OperationHandlers)
            {
                for (var type = operationType; type != null && type != typeof(object); type = type.BaseType)
                {
                    if (m_OperationHandlers.TryGetValue(type, out handler))
                    {
                        return true;
                    }
                }
            }

            handler = null;
            return false;
        }

        #endregion

        protected override IEnumerable<IComponent> GetComponents()
        {
            if (RemoteableName != null)
            {
                yield return RemoteableName;
            }
        }

        protected override void DisposeReferences()
        {
            CancelDelayedCommands();
            if (m_AlarmSentries != null)
            {
                foreach (var sentry in m_AlarmSentries)
                {
                    sentry.PropertyChanged -= OnAlarmSentryChanged;
                    sentry.Dispose();
                }
                m_AlarmSentries = null;
            }
            base.DisposeReferences();
        }

        private sealed class DelayedCommand
        {
            public Command Command;
            public bool Force;
            public System.Threading.Timer Timer;
        }

        private sealed class SynchronousInvoke
        {
            public SynchronousInvoke(Command command)
            {
                Command = command;
            }

            public Command Command { get; }

            public Operation Operation { get; set; }

            public ManualResetEventSlim Done { get; } = new ManualResetEventSlim(false);
        }
    }
}
