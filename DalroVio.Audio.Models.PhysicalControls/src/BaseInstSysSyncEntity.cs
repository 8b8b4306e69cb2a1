namespace DalroVio.Audio.Models.PhysicalControls
{
    using Components.Descriptors;
    using System.Net.NetworkInformation;
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Common.Commands;
    using Network;
    using DalroVio.Entities.Components.Generic;
    using Audio.Components.Details;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Audio.Common.InstallSys;
    using DalroVio.Audio.Common.InstallSys.Discovery;
    using DalroVio.Audio.Common.Operations;
    using DalroVio.Diagnostics.Logging;

    /// <summary>
    /// The base class that must be used to implement an Install.sys sync entity (server)
    /// </summary>
    public abstract class BaseInstSysSyncEntity : SynchronizableEntity, IProvideMacAddress
    {
        /// <summary>
        /// Nested class providing the implementation of the interface IProvideInstSysServerPort
        /// </summary>
        public abstract class ServerPortProvider : BaseInstSysSyncEntity, IProvideInstSysServerPort, IRequireInstSysRemoteMatching
        {
            /// <summary>
            /// The Install.sys server port
            /// </summary>
            /// <returns>the Install.sys server port</returns>
            public uint InstSysServerPort => m_instSysRemoteDevice?.InstSysServerPort ?? 0;

            /// <summary>
            /// The Install.sys web socket server port
            /// </summary>
            /// <returns>the Install.sys web socket server port</returns>
            public uint InstSysWebSocketServerPort => m_instSysRemoteDevice?.InstSysWebSocketServerPort ?? 0;

            #region Constructors

            /// <summary>
            /// Initialize a new instance of <see cref="ServerPortProvider"/>
            /// </summary>
            /// <param name="model">The entity model managed by this instance</param>
            /// <param name="guid">The unique identifier of this instance</param>
            /// <param name="ownerModel">The entity model that owns the entity of this instance</param>
            protected ServerPortProvider(IComponentAwareEntityModel model, Guid? guid = null, IEntityModel ownerModel = null)
                : base(model, guid, ownerModel)
            {
            }

            #endregion Constructors

            /// <summary>
            /// Dispose references used by the entity
            /// </summary>
            protected override void DisposeReferences()
            {
                // The remote device reference is dropped before the base disposal runs.
                UnassignInstSysRemoteEntity();

                base.DisposeReferences();
            }

            /// <summary>
            /// Callled when by the framework when a link between this entity and its communication entity have been done
            /// </summary>
            /// <param name="entityId">The entity id of the remote entity</param>
            /// <param name="communicationId">The communication id of the remote entity</param>
            /// <param name="protocolId">The protocol id used for the communication between this entity and its communication entity</param>
            /// <param name="linkActive">Value indicating if the communication link is active</param>
            protected override void OnLinked(string entityId, string communicationId, string protocolId, bool linkActive)
            {
                base.OnLinked(entityId, communicationId, protocolId, linkActive);

                // Discovered devices key their UniqueId with '_' where the link id uses '|', so
                // the id is rewritten before matching. For example "A|123" is looked up as
                // "A_123". If no device matches, null is assigned and both port properties report
                // 0.
                String remoteUnique = entityId.Replace('|', '_');

                AssignInstSysRemoteEntity(InstSysDiscoveryManager.Instance.GetAllDevices().FirstOrDefault(x => x.UniqueId == remoteUnique));
            }

            /// <summary>
            /// Callled when by the framework when a link between this entity and its communication entity have been lost
            /// </summary>
            protected override void OnUnlinked()
            {
                base.OnUnlinked();

                // Without a link the port values fall back to 0.
                UnassignInstSysRemoteEntity();
            }

            /// <summary>
            /// Assign a remote Install.sys client
            /// </summary>
            /// <param name="remoteDevice">Remote entity</param>
            public void AssignInstSysRemoteEntity(InstSysRemoteDevice remoteDevice)
            {
                // Assigning the same device again does nothing; a different device first detaches
                // the current one.
                if (m_instSysRemoteDevice == remoteDevice)
                {
                    return;
                }

                if (m_instSysRemoteDevice is not null)
                {
                    UnassignInstSysRemoteEntity();
                }

                m_instSysRemoteDevice = remoteDevice;
            }

            /// <summary>
            /// Unassign the remote Install.sys client
            /// </summary>
            public void UnassignInstSysRemoteEntity()
            {
                m_instSysRemoteDevice = null;
            }

            private InstSysRemoteDevice m_instSysRemoteDevice;
        }

        /// <summary>
        /// Gets the mac address of the ethernet.
        /// </summary>
        /// <value>
        /// The mac address of the ethernet.
        /// </value>
        public RemoteComponent<PhysicalAddress> MacAddress { get; }

        /// <summary>
        /// Maximal fail count
        /// </summary>
        private const int MAX_INITIALIZATION_FAIL = 5;

        private int m_failedInitializationCount;

        private bool m_isInError;
        private DateTime m_lastIdentifyMySelfCall;

        /// <summary>
        /// Gets the value that indicates if this instance is in error.
        /// </summary>
        /// <value>The value that indicates if this instance is in error.</value>
        public bool IsInError
        {
            get { return m_isInError; }
            private set
            {
                if (m_isInError != value)
                {
                    m_isInError = value;
                    OnPropertyChanged();
                    if (m_isInError)
                    {
                        // Entering the error state schedules a new initialization after 2000, so a
                        // faulty device keeps being retried instead of staying flagged. Only the
                        // false-to-true transition triggers this, because the setter returns early
                        // when the value is unchanged.
                        ForceInitialization(2000);
                    }
                }
            }
        }

        #region Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="BaseInstSysSyncEntity" /> class.
        /// </summary>
        /// <param name="model">The entity model managed by this instance.</param>
        /// <param name="guid">The unique identifier of this instance</param>
        /// <param name="ownerModel">The entity model that owns the entity of this instance.</param>
        protected BaseInstSysSyncEntity(IComponentAwareEntityModel model, Guid? guid = default(Guid?), IEntityModel ownerModel = default(IEntityModel))
            : base(model, guid, ownerModel)
        {
            // The address starts as PhysicalAddress.None until the device reports one through a
            // MacAddressOperation.
            MacAddress = new RemoteComponent<PhysicalAddress>(this, new MACAddressStateDetails(CurrentMACAddressStateDescriptor.Instance, PhysicalAddress.None), nameof(MacAddress));
        }

        #endregion Constructors

        #region Messages / Commands / Operations

        private bool OnUpdateMacAddressOperation(Operation operation)
        {
            // Registration maps MacAddressOperation to this handler, so the cast holds for
            // operations routed through it.
            var opr = (MacAddressOperation)operation;
            MacAddress.UpdateRemoteState(opr.PhysicalAddress);
            return true;
        }

        /// <summary>
        /// Check if the initialization for this instance must be aborted.
        /// </summary>
        /// <returns>true is the initialization must be aborted; false otherwise</returns>
        protected override bool CheckInitializationAbortion()
        {
            // Every abortion check counts as one failure. With MAX_INITIALIZATION_FAIL at 5, the
            // fifth call returns true and aborts initialization.
            m_failedInitializationCount++;

            return m_failedInitializationCount >= MAX_INITIALIZATION_FAIL;
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        /// <summary>
        /// Creates the instance of the <see cref="RemoteableComponent{TComponent}.WithCommand{TState}"/> to manages the entity name.
        /// You can override this method to extend the management of the entity name.
        /// </summary>
        /// <returns>An instance of the <see cref="RemoteableComponent{TComponent}.WithCommand{TState}"/> that manages the entity name.</returns>
        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            // Name edits are sent to the device as SetName commands; the predicate blocks edits
            // while the entity is initializing.
            return new NameComponent(this, Model.GetStateDetails<string>(StateDetailsEnum.StringName), value => { InvokeCommand(new SetName(value)); }, () => !IsInitializing, "Name", true);
        }

        /// <summary>
        /// Gets the initialization command.
        /// </summary>
        /// <returns>the command to execute for initialization.</returns>
        protected sealed override Command GetInitializationCommand()
        {
            var sub = GetInitializationSubCommands().ToArray();
            // With no sub-commands, GetName is still sent so an initialization always issues a
            // command; a single sub-command is sent on its own rather than wrapped in an
            // aggregate.
            return sub.Length switch
            {
                0 => new GetName(),
                1 => sub[0],
                _ => new AggregatedCommand(sub)
            };
        }

        /// <summary>
        /// Gets sub-commands of the initialization command.
        /// </summary>
        /// <returns>The sub-commands.</returns>
        protected virtual IEnumerable<Command> GetInitializationSubCommands()
        {
            yield return new GetName();
        }

        /// <summary>
        /// Gets the realign command.
        /// </summary>
        /// <returns>The command that realign this instance.</returns>
        protected override Command GetRealignCommand()
        {
            var sub = GetRealignSubCommands().ToArray();
            // With no sub-commands, the base realign command is used; a single sub-command is sent
            // as is rather than wrapped in an aggregate.
            return sub.Length switch
            {
                0 => base.GetRealignCommand(),
                1 => sub[0],
                _ => new AggregatedCommand(sub)
            };
        }

        /// <summary>
        /// Gets sub-commands of the realign command.
        /// </summary>
        /// <returns>The sub-commands.</returns>
        protected virtual IEnumerable<Command> GetRealignSubCommands()
        {
            // Realignment pushes the locally edited name back to the device, and is skipped when
            // no name component exists.
            if (RemoteableName != null)
            {
                yield return new SetName(RemoteableName.EditableState);
            }
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        /// <summary>
        /// Called when a <see cref="CallOperation"/> is handled.
        /// </summary>
        /// <param name="operation">The call operation.</param>
        /// <returns>true if the operation is handled; false otherwise.</returns>
        protected virtual bool OnCallOperation(Operation operation)
        {
            operation.Result.Handled = true;
            operation.Result.Result = true;

            // Identify requests closer together than 250 ms are acknowledged but not acted on, so
            // a burst of calls triggers IdentifyMySelf only once. The operation is always reported
            // handled with a true result, even when throttled.
            if (DateTime.Now.Subtract(m_lastIdentifyMySelfCall) > TimeSpan.FromMilliseconds(250))
            {
                m_lastIdentifyMySelfCall = DateTime.Now;
                IdentifyMySelf(false);
            }

            return true;
        }

        /// <summary>
        /// Called when an Initialization is aborted.
        /// </summary>
        /// <param name="args">The <see cref="InitializationAbortedEventArgs"/> instance containing the event data.</param>
        protected override void OnInitializationAborted(InitializationAbortedEventArgs args)
        {
            // The count is still at or above the limit here only when the abortion came from the
            // failure threshold, so only that case flags the entity as faulty.
            if (m_failedInitializationCount >= MAX_INITIALIZATION_FAIL)
            {
                // Raise As Flag
                LogManager.WriteError($"Entity {this}: Too many initialization failed {m_failedInitializationCount} setting IsInError to true");
                IsInError = true;
            }

            base.OnInitializationAborted(args);

            // Reset after the base handler runs so the next round of attempts starts again from
            // zero; the base handler therefore still sees the old count.
            m_failedInitializationCount = 0;
        }

        /// <summary>
        /// Called when an Initialization is started.
        /// </summary>
        /// <param name="args">The <see cref="InitializationStartedEventArgs"/> instance containing the event data.</param>
        protected override void OnInitializationStarted(InitializationStartedEventArgs args)
        {
            // Each new attempt clears the error flag first; since the setter only acts on a
            // change, a later failure can set it again and schedule another retry.
            IsInError = false;
            base.OnInitializationStarted(args);
        }

        /// <summary>
        /// Called when an Initialization is succeeded.
        /// </summary>
        /// <param name="args">The <see cref="T:DalroVio.Entities.InitializationSucceededEventArgs" /> instance containing the event data.</param>
        /// <param name="wasDesynchronized">Value indicating if this entity was desynchronized before the initialization.</param>
        protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
        {
            base.OnInitializationSucceeded(args, wasDesynchronized);

            // A successful resync of a previously desynchronized entity keeps the failure count;
            // only a normal initialization success clears it.
            if (wasDesynchronized == false)
            {
                m_failedInitializationCount = 0;
            }
        }

        /// <summary>
        /// Callled when by the framework when a link between this entity and its communication entity have been done
        /// </summary>
        /// <param name="entityId">The entity id of the remote entity</param>
        /// <param name="communicationId">The communication id of the remote entity</param>
        /// <param name="protocolId">The protocol id used for the communication between this entity and its communication entity</param>
        /// <param name="linkActive">Value indicating if the communication link is active</param>
        protected override void OnLinked(string entityId, string communicationId, string protocolId, bool linkActive)
        {
            base.OnLinked(entityId, communicationId, protocolId, linkActive);

            var parts = entityId.Split('|');
            // The entity id is expected to hold at least two '|'-separated fields; the second
            // becomes the serial. An id without '|' makes parts[1] throw IndexOutOfRangeException.
            SetSerial(parts[1]);
        }

        /// <summary>
        /// Called when a command operation is accepted
        /// </summary>
        /// <param name="operation">The accepted ReportAccept command operation</param>
        /// <returns>True if the operation is handled; False otherwise</returns>
        protected virtual bool OnReportAccept(Operation operation)
        {
            return true;
        }

        /// <summary>
        /// Called when a command operation is rejected
        /// </summary>
        /// <param name="operation">The rejected ReportReject command operation</param>
        /// <returns>True if the operation is handled; False otherwise</returns>
        protected virtual bool OnReportReject(Operation operation)
        {
            LogManager.WriteError($"Entity {this}: Command '{operation?.Command?.CommandId}' failed, Received ReportReject '{((ReportReject)operation)?.Reason}'");
            // Any rejected command flags the entity as faulty, which through the IsInError setter
            // schedules a new initialization.
            IsInError = true;
            return true;
        }

        /// <summary>
        /// Called when the name report is received.
        /// </summary>
        /// <param name="operation">The actual UpdateName operation.</param>
        /// <returns>true if this operation is handled; false otherwise.</returns>
        protected virtual bool OnUpdateName(Operation operation)
        {
            RemoteableName.UpdateRemoteState(((UpdateName)operation).Name);
            return true;
        }

        /// <summary>
        /// Registers the operations.
        /// </summary>
        protected virtual void RegisterOperations()
        {
            // Each operation type is routed to its handler; overriders extending this list should
            // call the base so these handlers stay registered.
            Register(typeof(ReportReject), OnReportReject);
            Register(typeof(ReportAccept), OnReportAccept);
            Register(typeof(UpdateName), OnUpdateName);
            Register(typeof(AggregatedOperation), OnAggregatedOperation);

            Register(typeof(CallOperation), OnCallOperation);
            Register(typeof(MacAddressOperation), OnUpdateMacAddressOperation);
        }

        #endregion Messages / Commands / Operations
    }
}
