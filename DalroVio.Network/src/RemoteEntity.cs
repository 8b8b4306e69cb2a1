using System.Net;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Network
{
    /// <summary>
    /// A device as the communication manager knows it: who it is (unique id, model, serial,
    /// firmware...), where it is (link, protocol id, address) and whether it answers. Execute turns
    /// a command into the protocol's messages and sends them; the operations its answers mean are
    /// raised by OperationInvoked with Command set to the command they answer.
    /// </summary>
    public class RemoteEntity : PropertyChangedBase
    {
        private readonly CommunicationManager m_manager;
        private readonly object m_syncRoot = new object();
        private readonly Dictionary<OutgoingMessage, Command> m_pendingCommands = new Dictionary<OutgoingMessage, Command>();
        private readonly List<OperationWaiter> m_waiters = new List<OperationWaiter>();
        private readonly HashSet<Command> m_innerCommands = new HashSet<Command>(System.Collections.Generic.ReferenceEqualityComparer.Instance);

        private ConversionContext m_conversionContext;
        private int m_consecutiveFailures;
        private bool m_isConnected;
        private string m_firmwareVersionString;
        private string m_discoveryString;
        private string m_macAddress;
        private bool m_isFirmwareSupported = true;

        internal RemoteEntity(CommunicationManager manager, string uniqueId, string modelId, string serialNumber)
        {
            m_manager = manager ?? throw new ArgumentNullException(nameof(manager));
            UniqueId = uniqueId ?? throw new ArgumentNullException(nameof(uniqueId));
            ModelId = modelId;
            SerialNumber = serialNumber;
            CommunicationAddress = CommunicationAddress.Empty;
            LastDisconnected = DateTime.MinValue;
            ProbeTimerEnabled = true;
        }

        #region Events

        public event EventHandler<RemoteEntityConnectedEventArgs> Connected;

        public event EventHandler<RemoteEntityDisconnectedEventArgs> Disconnected;

        public event EventHandler<RemoteEntityCommunicationChangedEventArgs> CommunicationChanged;

        public event EventHandler<RemoteEntityLinkBusyStatusChangedEventArgs> LinkBusyStatusChanged;

        /// <summary>
        /// An operation from the device: the answer to a command (Command set) or news of its own.
        /// </summary>
        public event EventHandler<OperationInvokedEventArgs> OperationInvoked;

        /// <summary>
        /// An operation from the device that arrived while nothing could take it (the entity is
        /// disconnected).
        /// </summary>
        public event EventHandler<OperationInvokedEventArgs> OperationIgnored;

        public event EventHandler<CommandFailedEventArgs> CommandFailed;

        #endregion

        #region Identity

        public string UniqueId { get; }

        /// <summary>
        /// The device's id as a hub names it: its unique id.
        /// </summary>
        public string DeviceId => UniqueId;

        public string ModelId { get; internal set; }

        public string SerialNumber { get; internal set; }

        public string ManufacturerId { get; internal set; }

        public string GarsalinSerial { get; internal set; }

        public string RoleInfo { get; internal set; }

        public string EasySwapId { get; internal set; }

        public Guid UniversoProjectId { get; internal set; }

        public uint InstSysServerPort { get; set; }

        public string MacAddress
        {
            get => m_macAddress;
            set => SetPropertyValueWithPropertyEvents(value, ref m_macAddress);
        }

        public string FirmwareVersionString
        {
            get => m_firmwareVersionString;
            internal set => SetPropertyValueWithPropertyEvents(value, ref m_firmwareVersionString);
        }

        public string DiscoveryString
        {
            get => m_discoveryString;
            internal set => SetPropertyValueWithPropertyEvents(value, ref m_discoveryString);
        }

        /// <summary>
        /// Whether the host supports the firmware the device runs; the host decides.
        /// </summary>
        public bool IsFirmwareSupported
        {
            get => m_isFirmwareSupported;
            set => SetPropertyValueWithPropertyEvents(value, ref m_isFirmwareSupported);
        }

        public bool ProbeTimerEnabled { get; set; }

        /// <summary>
        /// Milliseconds between probes of this device, as its model asks.
        /// </summary>
        public int CommunicationProbeIntervall { get; set; }

        #endregion

        #region Communication

        /// <summary>
        /// The id of the link the device is reached through.
        /// </summary>
        public string CommunicationId { get; private set; }

        /// <summary>
        /// The address of the device inside its protocol (the sender id its messages carry).
        /// </summary>
        public string ProtocolId { get; private set; }

        public CommunicationAddress CommunicationAddress { get; private set; }

        public bool IsConnected => m_isConnected;

        public DateTime LastConnected { get; private set; }

        public DateTime LastDisconnected { get; private set; }

        internal Link _Link { get; private set; }

        internal IProtocolHandler _Handler { get; private set; }

        public ConversionContext GetConversionContext()
        {
            lock (m_syncRoot)
            {
                if (m_conversionContext == null && _Handler != null)
                {
                    m_conversionContext = _Handler.CreateConversionContext(this);
                }

                return m_conversionContext;
            }
        }

        /// <summary>
        /// The local address this computer reaches the device from (null when the link is not an
        /// IP one).
        /// </summary>
        public IPAddress GetLocalCommunicationAddress()
        {
            return (_Link?.Manager as IEthernetLinkManager)?.LocalEndPoint.Address;
        }

        /// <summary>
        /// True when the device address lies in the subnet of the interface it was found on (a
        /// serial device is always reachable).
        /// </summary>
        public bool IsNetworkAddressReachable()
        {
            if (CommunicationAddress?.Address is IPAddress address)
            {
                return _Link?.Manager is IEthernetLinkManager ethernet ? ethernet.IsIPReachable(address) : address.CheckSubnet();
            }

            return CommunicationAddress?.AddressType == CommunicationAddressType.SerialPort;
        }

        public string GetLogDetails()
        {
            return $"{UniqueId} ({ModelId}) at {CommunicationAddress} [{CommunicationId}|{ProtocolId}] {(IsConnected ? "connected" : "disconnected")}";
        }

        #endregion

        #region Commands

        /// <summary>
        /// Sends the command to the device; false when the device is not connected, the protocol
        /// cannot carry the command or nothing could be sent (CommandFailed is raised then).
        /// </summary>
        public bool Execute(Command command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            IProtocolHandler handler = _Handler;
            ConversionContext context = GetConversionContext();
            if (!IsConnected || handler == null || context == null)
            {
                OnCommandFailed(command, $"Command '{command.CommandId}' not sent: {UniqueId} is not connected");
                return false;
            }

            if (command is AggregatedCommand aggregated)
            {
                Task.Run(() => ExecuteAggregated(aggregated));
                return true;
            }

            List<OutgoingMessage> messages;
            try
            {
                messages = handler.Convert(context, command)?.Where(m => m != null).ToList() ?? new List<OutgoingMessage>();
            }
            catch (Exception ex)
            {
                ex.LogAsWarning($"Protocol {ProtocolManager.GetKey(handler)} failed to convert command '{command.CommandId}' for {UniqueId}");
                messages = new List<OutgoingMessage>();
            }

            if (messages.Count == 0)
            {
                OnCommandFailed(command, $"Command '{command.CommandId}' is not supported by protocol {ProtocolManager.GetKey(handler)}");
                return false;
            }

            lock (m_syncRoot)
            {
                foreach (OutgoingMessage message in messages)
                {
                    m_pendingCommands[message] = command;
                }
            }

            bool sent = true;
            foreach (OutgoingMessage message in messages)
            {
                if (m_manager._Send(this, message, false) == false)
                {
                    lock (m_syncRoot)
                    {
                        m_pendingCommands.Remove(message);
                    }

                    sent = false;
                }
            }

            if (!sent)
            {
                OnCommandFailed(command, $"Command '{command.CommandId}' could not be sent to {UniqueId}");
            }

            return sent;
        }

        /// <summary>
        /// Sends the parts one after the other, the ones the aggregate adds while it runs included,
        /// and tells the aggregate each outcome: an answer that is no reject succeeds, a reject or
        /// no answer fails and ends the run. The parts' answers come back together as one
        /// AggregatedOperation (a reject included); a part with no answer fails the aggregate.
        /// </summary>
        private void ExecuteAggregated(AggregatedCommand aggregated)
        {
            var result = new AggregatedOperation { Command = aggregated };
            for (int i = 0; i < aggregated.Commands.Count; i++)
            {
                Command part = aggregated.Commands[i];
                lock (m_innerCommands)
                {
                    m_innerCommands.Add(part);
                }

                ExecuteSync(part, part is AggregatedCommand ? Timeout.Infinite : 10000, out Operation operation);
                lock (m_innerCommands)
                {
                    m_innerCommands.Remove(part);
                }

                if (!operation.HasReportRejectOrNull(out _))
                {
                    result._Add(operation);
                    aggregated._SignalInnerCommandSucceeded(part, operation);
                    continue;
                }

                aggregated._SignalInnerCommandFailed(part);
                if (operation == null)
                {
                    OnCommandFailed(aggregated, $"Command '{aggregated.CommandId}' failed: its part '{part.CommandId}' got no answer from {UniqueId}");
                    return;
                }

                result._Add(operation);
                break;
            }

            _OnOperation(result);
        }

        /// <summary>
        /// Sends the command and completes with the first operation that answers it (null when the
        /// command failed).
        /// </summary>
        public Task<Operation> ExecuteAsync(Command command)
        {
            return ExecuteAsync(command, Timeout.Infinite, CancellationToken.None);
        }

        public Task<Operation> ExecuteAsync(Command command, int timeout, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                ExecuteSync(command, timeout, out Operation operation, cancellationToken);
                return operation;
            });
        }

        public bool ExecuteSync(Command command, out Operation operation)
        {
            return ExecuteSync(command, 10000, out operation, CancellationToken.None);
        }

        /// <summary>
        /// Sends the command and waits up to timeout milliseconds (-1 for ever) for the first
        /// operation that answers it; false when the command failed or got no answer in time. A
        /// refusal is an answer too: operation holds it.
        /// </summary>
        public bool ExecuteSync(Command command, int timeout, out Operation operation, CancellationToken cancellationToken = default)
        {
            var waiter = new OperationWaiter(op => op.Command == command, command);
            lock (m_waiters)
            {
                m_waiters.Add(waiter);
            }

            try
            {
                if (!Execute(command))
                {
                    operation = null;
                    return false;
                }

                bool signalled = waiter.Wait(timeout, cancellationToken);
                operation = waiter.Operation;
                return signalled && operation != null;
            }
            finally
            {
                lock (m_waiters)
                {
                    m_waiters.Remove(waiter);
                }
            }
        }

        /// <summary>
        /// Waits up to timeout milliseconds for the next operation of type T that answers no
        /// command (null when none came).
        /// </summary>
        public T WaitSpontaneousOperation<T>(int timeout = 10000) where T : Operation
        {
            var waiter = new OperationWaiter(op => op is T && op.Command == null, null);
            lock (m_waiters)
            {
                m_waiters.Add(waiter);
            }

            try
            {
                return waiter.Wait(timeout, CancellationToken.None) ? waiter.Operation as T : null;
            }
            finally
            {
                lock (m_waiters)
                {
                    m_waiters.Remove(waiter);
                }
            }
        }

        #endregion

        #region Signals from the communication manager

        internal void _SetIdentity(IncomingMessage message)
        {
            if (message is IFirmwareAwareMessage firmware && firmware.FirmwareVersionString != null)
            {
                FirmwareVersionString = firmware.FirmwareVersionString;
            }

            if (message is IDiscoveryStringAwareMessage discovery && discovery.DiscoveryString != null)
            {
                DiscoveryString = discovery.DiscoveryString;
            }

            if (message is IManufacturerAwareMessage manufacturer)
            {
                ManufacturerId = manufacturer.ManufacturerId;
            }

            if (message is IGarsalinSerialAwareMessage serial)
            {
                GarsalinSerial = serial.GarsalinSerial;
            }

            if (message is IEasySwapAwareMessage easySwap)
            {
                EasySwapId = easySwap.EasySwapId;
            }

            if (message is IUniversoProjectAwareMessage project)
            {
                UniversoProjectId = project.UniversoProjectId;
            }

            if (message is IRoleAwareMessage role)
            {
                RoleInfo = role.RoleInfo;
            }
        }

        /// <summary>
        /// Records where the device answers from; true when the link, protocol id or address
        /// changed.
        /// </summary>
        internal bool _SetCommunication(Link link, IProtocolHandler handler, string protocolId, CommunicationAddress address)
        {
            bool changed;
            lock (m_syncRoot)
            {
                changed = _Link != link || _Handler != handler || ProtocolId != protocolId || CommunicationAddress != address;
                if (_Handler != handler)
                {
                    m_conversionContext = null;
                }

                _Link = link;
                _Handler = handler;
                CommunicationId = link?.UniqueId ?? CommunicationId;
                ProtocolId = protocolId;
                CommunicationAddress = address ?? CommunicationAddress.Empty;
            }

            if (changed)
            {
                OnPropertyChanged(nameof(CommunicationId));
                OnPropertyChanged(nameof(CommunicationAddress));
                CommunicationChanged?.Invoke(this, new RemoteEntityCommunicationChangedEventArgs(this));
            }

            return changed;
        }

        /// <summary>
        /// Restores the ids a saved system knew the device by, before it is found again.
        /// </summary>
        internal void _SetKnownCommunication(string communicationId, string protocolId, CommunicationAddress address)
        {
            CommunicationId = communicationId;
            ProtocolId = protocolId;
            CommunicationAddress = address ?? CommunicationAddress.Empty;
        }

        internal void _ForgetLink()
        {
            lock (m_syncRoot)
            {
                _Link = null;
            }
        }

        internal void _SetConnected(bool connected)
        {
            lock (m_syncRoot)
            {
                m_consecutiveFailures = 0;
                if (m_isConnected == connected)
                {
                    return;
                }

                m_isConnected = connected;
                if (connected)
                {
                    LastConnected = DateTime.Now;
                }
                else
                {
                    LastDisconnected = DateTime.Now;
                }
            }

            OnPropertyChanged(nameof(IsConnected));
            if (connected)
            {
                Connected?.Invoke(this, new RemoteEntityConnectedEventArgs(this));
            }
            else
            {
                FailPendingCommands("the device is disconnected");
                Disconnected?.Invoke(this, new RemoteEntityDisconnectedEventArgs(this));
            }
        }

        /// <summary>
        /// A message came from the device: it answers, so its failure count starts again.
        /// </summary>
        internal void _OnMessageReceived()
        {
            lock (m_syncRoot)
            {
                m_consecutiveFailures = 0;
            }
        }

        /// <summary>
        /// The command the request was sent for; the request is forgotten when remove is set.
        /// </summary>
        internal Command _GetCommand(OutgoingMessage request, bool remove)
        {
            if (request == null)
            {
                return null;
            }

            lock (m_syncRoot)
            {
                if (!m_pendingCommands.TryGetValue(request, out Command command))
                {
                    return null;
                }

                if (remove)
                {
                    m_pendingCommands.Remove(request);
                }

                return command;
            }
        }

        internal void _OnOperation(Operation operation)
        {
            if (!IsConnected)
            {
                OperationIgnored?.Invoke(this, new OperationInvokedEventArgs(operation));
                return;
            }

            if (!IsInnerCommand(operation.Command))
            {
                OperationInvoked?.Invoke(this, new OperationInvokedEventArgs(operation));
            }

            CompleteWaiters(operation);
        }

        /// <summary>
        /// A request got no answer: its command failed. True when the device has now failed as
        /// many requests in a row as its link tolerates.
        /// </summary>
        internal bool _OnRequestFailed(OutgoingMessage request)
        {
            Command command = _GetCommand(request, true);
            bool lost;
            lock (m_syncRoot)
            {
                m_consecutiveFailures++;
                lost = m_isConnected && m_consecutiveFailures >= Math.Max(1, _Link?.SoftDisconnectionThreshold ?? 1);
            }

            if (command != null)
            {
                OnCommandFailed(command, $"Request '{request.MessageId}' for command '{command.CommandId}' got no answer from {UniqueId}");
            }

            return lost;
        }

        internal void _OnMessageSendFailed(OutgoingMessage message)
        {
            Command command = _GetCommand(message, true);
            if (command != null)
            {
                OnCommandFailed(command, $"Message '{message.MessageId}' for command '{command.CommandId}' could not be sent to {UniqueId}");
            }
        }

        internal void _OnLinkBusyStatusChanged(bool isBusy)
        {
            LinkBusyStatusChanged?.Invoke(this, new RemoteEntityLinkBusyStatusChangedEventArgs(this, isBusy));
        }

        #endregion

        private void FailPendingCommands(string reason)
        {
            KeyValuePair<OutgoingMessage, Command>[] pending;
            lock (m_syncRoot)
            {
                pending = m_pendingCommands.ToArray();
                m_pendingCommands.Clear();
            }

            foreach (Command command in pending.Select(p => p.Value).Distinct())
            {
                OnCommandFailed(command, $"Command '{command.CommandId}' failed: {reason}");
            }
        }

        private void OnCommandFailed(Command command, string reason)
        {
            LogManager.WriteNetworkTrace(reason);
            if (!IsInnerCommand(command))
            {
                CommandFailed?.Invoke(this, new CommandFailedEventArgs(command, reason));
            }

            OperationWaiter[] waiters;
            lock (m_waiters)
            {
                waiters = m_waiters.Where(w => w.Command == command).ToArray();
            }

            foreach (OperationWaiter waiter in waiters)
            {
                waiter.Complete(null);
            }
        }

        /// <summary>
        /// A part of an aggregate being run: its outcome goes to the aggregate, not to the listeners.
        /// </summary>
        private bool IsInnerCommand(Command command)
        {
            lock (m_innerCommands)
            {
                return command != null && m_innerCommands.Contains(command);
            }
        }

        private void CompleteWaiters(Operation operation)
        {
            OperationWaiter[] waiters;
            lock (m_waiters)
            {
                waiters = m_waiters.Where(w => w.Matches(operation)).ToArray();
            }

            foreach (OperationWaiter waiter in waiters)
            {
                waiter.Complete(operation);
            }
        }

        public override string ToString()
        {
            return $"{ModelId}|{UniqueId}@{CommunicationAddress}";
        }

        /// <summary>
        /// One caller waiting for an operation (or for its command to fail).
        /// </summary>
        private sealed class OperationWaiter
        {
            private readonly Func<Operation, bool> m_predicate;
            private readonly ManualResetEventSlim m_done = new ManualResetEventSlim(false);
            private int m_completed;

            public OperationWaiter(Func<Operation, bool> predicate, Command command)
            {
                m_predicate = predicate;
                Command = command;
            }

            public Command Command { get; }

            public Operation Operation { get; private set; }

            public bool Matches(Operation operation) => m_predicate(operation);

            public void Complete(Operation operation)
            {
                if (Interlocked.Exchange(ref m_completed, 1) == 0)
                {
                    Operation = operation;
                    m_done.Set();
                }
            }

            public bool Wait(int timeout, CancellationToken cancellationToken)
            {
                try
                {
                    return m_done.Wait(timeout, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
            }
        }
    }
}
