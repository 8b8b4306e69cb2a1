/*
 * Mirrors a remote device (container name "vrs") as a tree of components, updating their remote
 * state from incoming operations and sending edits back as path/value commands. RegisterOperations
 * binds each operation type to a handler. The fast meter, slow meter, value and network handlers
 * write alarms, GPIO flags, temperature, CPU load and network state into the components. Outgoing
 * traffic comes from initialization, realignment, name edits and the power-redundancy enable. A
 * change in the Eth0 components' remote state rebuilds AvailablePortProtocols, and link up and
 * link down open and close a "/meters/ws" websocket. A PhysicalEntityId chosen at construction
 * travels through status save, send and transport and identifies the entity in install-system and
 * redundancy-priority records.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Common.Verso.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Helpers;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Models.Localization;
using DalroVio.Audio.Models.PhysicalControls.Blocks;
using DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.Events.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using static DalroVio.Entities.AlarmSentry;
using IComponent = DalroVio.Entities.Components.IComponent;
using GetValuesCommand = DalroVio.Audio.Common.Verso.Commands.GetValuesCommand;

namespace DalroVio.Audio.Models.PhysicalControls;

public class VersoEntity : BaseInstSysSyncEntity.ServerPortProvider,
                           IVersoEntity,
                           IInstSysStatusAware<VersoStatus>,
                           IProvideTemperature,
                           IProvideTemperatureThresholds,
                           IProvideNetworkConfig,
                           IProvideNetworkApplying
{
    #region Private fields

    /// <summary>
    /// Starts as an empty dictionary rather than null, so readers get no protocols until
    /// UpdateAvailablePortProtocols assigns the Eth0 table.
    /// </summary>
    private         IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> m_availablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();

    /// <summary>
    /// Holds a link only while OnLinkUp has opened the meters websocket on it; every failed branch
    /// there resets it to null, so OnLinkDown closes nothing after a failed open.
    /// </summary>
    private HttpLink  m_httpLink;
    private IPAddress m_hypotheticalIP;
    private bool      m_isApplyingNetwork;
    private bool      m_isRacked;
    private IRack     m_linkedRack;
    private int       m_rackPosition;

    #endregion Private fields

    #region Public properties

    public IEditableComponent<bool> Excluded { get; }

    public IEditableComponent<bool> Preferred { get; }

    #endregion Public properties

    #region IProvideNetworkApplying

    public bool IsApplyingNetwork
    {
        get { return m_isApplyingNetwork; }
        set
        {
            // Returning on an equal value keeps PropertyChanged from firing when nothing changed;
            // the other notifying setters in this class use the same guard.
            if(m_isApplyingNetwork == value)
                return;

            m_isApplyingNetwork = value;
            OnPropertyChanged(nameof(IsApplyingNetwork));
        }
    }

    #endregion IProvideNetworkApplying

    #region IProvideNetworkConfig

    public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
    {
        get { return m_availablePortProtocols; }
        private set
        {
            // Dictionary does not override Equals, so this is a reference check: each rebuild in
            // UpdateAvailablePortProtocols assigns a fresh instance and therefore always notifies,
            // even when its contents match.
            if(Equals(m_availablePortProtocols, value))
                return;

            m_availablePortProtocols = value;
            OnPropertyChanged(nameof(AvailablePortProtocols));
        }
    }

    public IPAddress HypotheticalIP
    {
        get { return m_hypotheticalIP; }
        set
        {
            // IPAddress compares by address value, so assigning a new instance of the same address
            // raises no notification.
            if(Equals(m_hypotheticalIP, value))
                return;

            m_hypotheticalIP = value;
            OnPropertyChanged(nameof(HypotheticalIP));
        }
    }

    /// <summary>
    /// False because the settings are offered per PortProtocol key (only Eth0 here), not per port.
    /// </summary>
    public bool UsesPortsInsteadOfProtocols => false;

    #endregion IProvideNetworkConfig

    #region IProvidePhysicalEntityId

    /// <summary>
    /// Set once in the constructor, then replaced by InnerSetStatus when a sent or transported
    /// status carries an id.
    /// </summary>
    public uint PhysicalEntityId { get; private set; }

    #endregion IProvidePhysicalEntityId

    #region IProvideTemperature

    public RemoteComponent<double> Temperature { get; }

    public RemoteComponent<int> TemperaturePercentage { get; }

    #endregion IProvideTemperature

    #region IProvideTemperatureThresholds

    /// <summary>
    /// Property for external consumption for TempProtection.
    /// </summary>
    public bool TempProtection
    {
        get
        {
            // Strictly above the 80 degree threshold: a reading of exactly 80 still returns false.
            return Temperature.RemoteState > TemperatureAlarmThreshold;
        }
    }

    /// <summary>
    /// Property for external consumption for TempState.
    /// </summary>
    public TemperatureState TempState
    {
        get
        {
            // Bands: below 65 is Cool, 65 up to but not including 77 (alarm threshold minus 3) is
            // Warning, 77 and above is Hot. For example 70 gives Warning and 78 gives Hot, even
            // though TempProtection stays false until the reading passes 80.
            if(Temperature.RemoteState < TemperatureWarningThreshold)
                return TemperatureState.Cool;

            if((Temperature.RemoteState >= TemperatureWarningThreshold) &&
               (Temperature.RemoteState < TemperatureAlarmThreshold - 3.0))
                return TemperatureState.Warning;

            return TemperatureState.Hot;
        }
    }

    /// <summary>
    /// Property for external consumption for TemperatureAlarmThreshold.
    /// </summary>
    public double TemperatureAlarmThreshold { get => 80; }

    /// <summary>
    /// Property for external consumption for TemperatureLowThreshold.
    /// </summary>
    public double TemperatureLowThreshold { get => 40; }

    /// <summary>
    /// Property for external consumption for TemperatureWarningThreshold.
    /// </summary>
    public double TemperatureWarningThreshold { get => 65; }

    #endregion IProvideTemperatureThresholds

    #region IRackableEntity

    public bool IsRacked
    {
        get { return m_isRacked; }
        set
        {
            if(m_isRacked == value) return;
            m_isRacked = value;
            OnPropertyChanged(nameof(IsRacked));
        }
    }

    public IRack LinkedRack
    {
        get { return m_linkedRack; }
        set
        {
            if(m_linkedRack == value)
                return;

            m_linkedRack = value;
            OnPropertyChanged(nameof(LinkedRack));
        }
    }

    public int RackPosition
    {
        get { return m_rackPosition; }
        set
        {
            if(m_rackPosition == value) return;
            m_rackPosition = value;
            OnPropertyChanged(nameof(RackPosition));
        }
    }

    #endregion IRackableEntity

    #region InnerExtender

    public override bool AlwaysProbe => true;

    #endregion InnerExtender

    #region Public Components

    /// <summary> Identifies a component that provides the value of BackupFault alarm. </summary>
    public RemoteComponent<bool> BackupFault { get; }

    /// <summary> Identifies a component that provides the CpuLoadAvg level. </summary>
    public RemoteComponent<double> CpuLoadAvg { get; }

    /// <summary> Identifies a component that enable the unbind of a redundant action. </summary>
    public Common.Components.Enable EnablePowerRedundancyWarning { get; }

    /// <summary> Identifies a component that provides the value of HardwareFault alarm. </summary>
    public RemoteComponent<bool> HardwareFault { get; }

    /// <summary> Identifies a component that provides the value of HighTemperature alarm. </summary>
    public RemoteComponent<bool> HighTemperature { get; }

    /// <summary> Identifies a component that provide network info. </summary>
    public VersoNetworkConfig Network { get; }

    /// <summary>
    /// Fed from the GPIO block of each fast meter operation, as is UsbCStatus below.
    /// </summary>
    public RemoteComponent<bool> PoEStatus { get; }

    /// <summary> Identifies a component that provides the value of PowerRedundancyWarning alarm. </summary>
    public RemoteComponent<bool> PowerRedundancyWarning { get; }

    public RemoteComponent<bool> UsbCStatus { get; }

    #endregion Public Components

    #region Constructor

    public VersoEntity(IComponentAwareEntityModel model, Guid? guid = null, IEntityModel ownerModel = null)
        : base(model, guid, ownerModel)
    {
        // Collects the physical id of every entity in the audio system that exposes one and
        // proposes one above the largest. For example ids 3, 7 and 5 give 8, and no such entities
        // give 1. The candidate is then passed to InstSysUniqueIdHelper, whose result is stored.
        List<uint> currentIds = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities
                                                    .OfType<IProvidePhysicalEntityId>()
                                                    .Select(x => x.PhysicalEntityId).ToList();
        uint nextConjugator = currentIds.Count > 0 ? currentIds.Max() + 1 : 1;
        PhysicalEntityId = InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(nextConjugator);

        // Preferred and Excluded are local editable flags with no command callback, so editing
        // them sends nothing to the device; GetComponents lists them explicitly.
        Preferred = new EditableComponent<bool>(this, new StateDetails<bool>())
        {
            Name = nameof(Preferred),
        };
        Excluded = new EditableComponent<bool>(this, new StateDetails<bool>())
        {
            Name = nameof(Excluded),
        };

        // These flags carry no command and only change when the meter handlers call
        // UpdateRemoteState.
        HardwareFault          = new RemoteComponent<bool>(this, new StateDetails<bool>()){ Name = nameof(HardwareFault) };
        HighTemperature        = new RemoteComponent<bool>(this, new StateDetails<bool>()){ Name = nameof(HighTemperature) };
        PowerRedundancyWarning = new RemoteComponent<bool>(this, new StateDetails<bool>()){ Name = nameof(PowerRedundancyWarning) };
        BackupFault            = new RemoteComponent<bool>(this, new StateDetails<bool>()){ Name = nameof(BackupFault) };
        PoEStatus              = new RemoteComponent<bool>(this, new StateDetails<bool>()){ Name = nameof(PoEStatus) };
        UsbCStatus             = new RemoteComponent<bool>(this, new StateDetails<bool>()){ Name = nameof(UsbCStatus) };

        CpuLoadAvg = new RemoteComponent<double>(this, new NumericalChangeableStateDetails(0.0, 0.0, 400.0, 0.01, 1.0, UnitMeasure.Percentage), nameof(CpuLoadAvg));

        Temperature = new RemoteComponent<double>(this, new NumericalChangeableStateDetails(0.0, 0.0, 200.0, 1.0, 5.0, UnitMeasure.Celsius), nameof(Temperature));
        TemperaturePercentage = new RemoteComponent<int>(this, new RangedStateDetails<int>(-1, -1, 1000), nameof(TemperaturePercentage));

        // A changed value goes to OnInvokeEnablePowerRedundancyWarning. The !IsInitializing lambda
        // is the same gate the name component uses.
        EnablePowerRedundancyWarning = new Common.Components.Enable(
            this,
            new StateDetails<bool>(),
            OnInvokeEnablePowerRedundancyWarning,
            () => !IsInitializing,
            "enablePowerRedundancyWarning"
        );

        // Called once every component declared above exists, and before Network is created.
        InitializeComponents();

        Network = new VersoNetworkConfig(this);

        // All four Eth0 components are subscribed, and the handler filters by property name only,
        // so a remote-state change on any of them rebuilds the protocol table.
        Network.Eth0.CurrentMode.PropertyChanged    += networkComponent_PropertyChanged;
        Network.Eth0.CurrentIp.PropertyChanged      += networkComponent_PropertyChanged;
        Network.Eth0.CurrentSubnet.PropertyChanged  += networkComponent_PropertyChanged;
        Network.Eth0.CurrentGateway.PropertyChanged += networkComponent_PropertyChanged;

        // Builds the first table from whatever remote state the Eth0 components hold at
        // construction; later changes go through networkComponent_PropertyChanged.
        UpdateAvailablePortProtocols();

        // Runs last because several registered handlers dereference Network, which only exists
        // from the line above.
        RegisterOperations();
    }

    #endregion Constructor

    #region Methods

    #region IProvideNetworkConfig

    private void networkComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // nameof yields just "RemoteState", so this passes for a RemoteState change on any of the
        // four subscribed components, not only CurrentMode; all other property changes are
        // ignored.
        if(e.PropertyName != nameof(Network.Eth0.CurrentMode.RemoteState))
            return;
        UpdateAvailablePortProtocols();
    }

    #endregion IProvideNetworkConfig

    #region InnerExtender

    /// <summary>
    /// Supplied to EntityNetworkHelper.ApplyNetwork as the command factory. Eth0 maps to a
    /// SetNetworkInfo with the addressing mode, IP, subnet, gateway and interface name "eth0", and
    /// any other protocol yields null.
    /// </summary>
    private static Command createNetworkApplyCommand(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
    {
        switch(protocol)
        {
            case PortProtocol.Eth0:
                IPAddress ip       = netInterfaceSettings.Ip;
                IPAddress subnet   = netInterfaceSettings.SubnetMask;
                IPAddress gateway  = netInterfaceSettings.Gateway;
                return new SetNetworkInfo(netInterfaceSettings.AddressingConfiguration, ip, subnet, gateway, "eth0");

            default:
                return null;
        }
    }

    private bool handleFastMeterOperation(Operation operation)
    {
        // The cast is unchecked; it relies on RegisterOperations binding this handler to
        // FastMeterOperation only. The same holds for the other handlers below.
        FastMeterOperation fastMeterOperation = (FastMeterOperation)operation;
        PoEStatus.UpdateRemoteState(fastMeterOperation.HwGpio.PoEStatus);
        UsbCStatus.UpdateRemoteState(fastMeterOperation.HwGpio.UsbCStatus);
        return true;
    }

    private bool handleGetNetworkingConfigurationOperation(Operation operation)
    {
        GetNetworkingConfigurationOperation networkingConfigurationOperation = (GetNetworkingConfigurationOperation)operation;
        return Network.HandleGetNetworkingConfigurationOperation(networkingConfigurationOperation);
    }

    /// <summary>
    /// Resolves each path to a component and skips, without logging, any path that is not an
    /// IRemoteComponent. It converts the value to the runtime type of the current RemoteState, and
    /// a failed conversion is logged and skipped. The method reports the operation handled even
    /// when every entry was skipped.
    /// </summary>
    private bool handleGetValuesOperation(Operation operation)
    {
        GetValuesOperation                operationRequest = (GetValuesOperation)operation;
        List<IRemoteableComponent>        changedValues    = new List<IRemoteableComponent>();
        foreach((string? path, var value) in operationRequest.Values)
            if(GetComponentFromPath(path) is IRemoteComponent component)
                if(!value.TryConvertTo(component.RemoteState.GetType(), out var inValue))
                    LogManager.WriteWarning($"Can't convert value {value} for component {path}");
                else
                {
                    // Outside initialization, remoteable components updated here are collected so
                    // their editable side can be synchronized in one batch afterwards.
                    component.UpdateRemoteState(inValue);
                    if(component is IRemoteableComponent remoteableComponent && !IsInitializing)
                        changedValues.Add(remoteableComponent);
                }
        // Skipped when the batch is empty, which is always the case during initialization because
        // nothing is collected then.
        if(changedValues.Count != 0)
            ForceSynchronizeEditableFromRemote(changedValues, true, true);
        return true;
    }

    /// <summary>
    /// Copies four alarm flags, the temperature, the temperature percentage and the CPU load before
    /// touching the network part.
    /// </summary>
    private bool handleSlowMeterOperation(Operation operation)
    {
        SlowMeterOperation extender = (SlowMeterOperation)operation;

        HardwareFault.UpdateRemoteState(extender.Alarms.HardwareFault);
        HighTemperature.UpdateRemoteState(extender.Alarms.HighTemperature);
        PowerRedundancyWarning.UpdateRemoteState(extender.Alarms.PowerRedundancyWarning);
        BackupFault.UpdateRemoteState(extender.Alarms.BackupFault);

        Temperature.UpdateRemoteState(extender.System.Temp0);
        // The explicit int cast converts Temp0Percentage for the int-typed TemperaturePercentage
        // component.
        TemperaturePercentage.UpdateRemoteState((int)extender.System.Temp0Percentage);

        CpuLoadAvg.UpdateRemoteState(extender.System.CpuLoadAvg);

        // The result comes only from the network handler, so a false here reports the whole
        // operation unhandled although the alarm, temperature and CPU components have already been
        // updated.
        return Network.HandleNetworkSlowMeter(extender.Network);
    }

    private bool handleUpdateNetworkInfo(Operation operation)
    {
        UpdateNetworkInfo operationRequest = (UpdateNetworkInfo)operation;
        return Network.HandleUpdateNetworkInfo(operationRequest);
    }

    /// <summary>
    /// Sends the new flag as one path/value pair keyed by this component's own path.
    /// </summary>
    private void OnInvokeEnablePowerRedundancyWarning(bool value)
    {
        KeyValuePair<string, object> keyValuePair = new KeyValuePair<string, object>(EnablePowerRedundancyWarning.GetComponentPath(), value);
        InvokeCommand(new SetValuesCommand(keyValuePair));
    }

    #endregion InnerExtender

    #region AbstractEntity overriders

    protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
    {
        // Name edits are written under the container path with ".name" appended, instead of the
        // component's own path, and share the !IsInitializing gate with
        // EnablePowerRedundancyWarning.
        return new NameComponent(this, Model.GetStateDetails<string>(StateDetailsEnum.NAME), value =>
        {
            KeyValuePair<string, object> keyValuePair = new KeyValuePair<string, object>(GetContainerPath() + ".name", value);
            InvokeCommand(new SetValuesCommand(keyValuePair));
        }, () => !IsInitializing, "Name", true);
    }

    protected override void DisposeComponents()
    {
        // Detaches the same four handlers attached in the constructor, so the network components
        // no longer hold a delegate to this entity, then lets the base dispose the rest.
        Network.Eth0.CurrentMode.PropertyChanged    -= networkComponent_PropertyChanged;
        Network.Eth0.CurrentIp.PropertyChanged      -= networkComponent_PropertyChanged;
        Network.Eth0.CurrentSubnet.PropertyChanged  -= networkComponent_PropertyChanged;
        Network.Eth0.CurrentGateway.PropertyChanged -= networkComponent_PropertyChanged;
        base.DisposeComponents();
    }

    protected override IEnumerable<IComponentContainer> GetChildren()
    {
        // Network is yielded ahead of the base children.
        yield return Network;
        foreach(IComponentContainer child in base.GetChildren())
            yield return child;
    }

    protected override IEnumerable<IComponent> GetComponents()
    {
        // Adds the three locally created components ahead of the base list; this override does not
        // yield the remote components itself.
        yield return Preferred;
        yield return Excluded;
        yield return EnablePowerRedundancyWarning;

        foreach(IComponent component in base.GetComponents())
            yield return component;
    }

    protected override string GetContainerName()
    {
        return "vrs";
    }

    protected override IEnumerable<Command> GetInitializationSubCommands()
    {
        // Asks for every remoteable component in one GetValuesCommand, built from the paths found
        // at the time of the call, then requests the networking configuration as a second command.
        string[] componentsPath = FindComponents<IRemoteableComponent>().Select(x => x.GetComponentPath()).ToArray();
        yield return new GetValuesCommand(componentsPath);

        yield return new GetNetworkingConfigurationCommand();
    }

    protected override IEnumerable<Command> GetRealignSubCommands()
    {
        // Pushes the editable state of every remoteable component in a single SetValuesCommand.
        // When none are found, nothing is yielded, so no empty command is sent.
        KeyValuePair<string, object>[] componentsPath = FindComponents<IRemoteableComponent>()
                                                .Select(x => new KeyValuePair<string, object>(x.GetComponentPath(), x.EditableState)).ToArray();
        if(componentsPath.Length == 0)
            yield break;

        yield return new SetValuesCommand(componentsPath);
    }

    protected override void OnLinkDown()
    {
        // The null-conditional skips closing when OnLinkUp never stored a link.
        m_httpLink?.CloseWebSocket("/meters/ws");
        base.OnLinkDown();
    }

    protected override void OnLinkUp()
    {
        // Goes from remote entity to entity link to HttpLink. Each step that fails logs an error
        // and clears m_httpLink, so a link from an earlier connection is never kept. The same
        // message is logged whether the entity link is missing or is not an HttpLink.
        ICommunicationManager communicationManager = PIoC.Get<ICommunicationManager>();
        if(communicationManager.GetRemoteEntity(LinkId, out RemoteEntity remoteEntity))
        {
            if(communicationManager.TryGetEntityLink(remoteEntity, out Link link))
                if(link is HttpLink httpLink)
                    if(httpLink.OpenWebSocket("/meters/ws"))
                    {
                        LogManager.WriteTrace($"Websocket opened for entity {this}");
                        m_httpLink = httpLink;
                    }
                    else
                    {
                        LogManager.WriteError($"Can't open websocket for entity {this}");
                        m_httpLink = null;
                    }
                else
                {
                    LogManager.WriteError($"Can't find http link to open websocket for entity {this}");
                    m_httpLink = null;
                }
            else
            {
                LogManager.WriteError($"Can't find http link to open websocket for entity {this}");
                m_httpLink = null;
            }
        }
        else
        {
            LogManager.WriteError($"Can't find remote entity to open websocket for entity {this}");
            m_httpLink = null;
        }

        // The base handler runs after the websocket attempt whatever its outcome.
        base.OnLinkUp();
    }

    /// <summary> Registers all operations local and subComponents. </summary>
    protected override void RegisterOperations()
    {
        // Each handler casts the operation without checking its type, so each must stay paired
        // with the operation type it expects.
        Register(typeof(FastMeterOperation),                                 handleFastMeterOperation);
        Register(typeof(SlowMeterOperation),                                 handleSlowMeterOperation);
        Register(typeof(GetValuesOperation),                                 handleGetValuesOperation);
        Register(typeof(UpdateNetworkInfo),                                  handleUpdateNetworkInfo);
        Register(typeof(GetNetworkingConfigurationOperation), handleGetNetworkingConfigurationOperation);
        base.RegisterOperations();
    }

    public override IEnumerable<AlarmSentry> GetAlarmsSentries()
    {
        // The hardware-fault and high-temperature flags use BoolEvaluator, while the
        // power-redundancy and backup-fault flags use BoolEvaluatorWarning. The last sentry
        // watches LinkState, mapping Down to Alarm and every other state to Ok. Labels are
        // resolved through GetString each time the sentries are enumerated.
        yield return new AlarmSentry(HardwareFault, BoolEvaluator, TextKeysAudioModels.HwFaultAlarm.GetString());
        yield return new AlarmSentry(HighTemperature, BoolEvaluator, TextKeysAudioModels.OverTemperatureAlarm.GetString());
        yield return new AlarmSentry(PowerRedundancyWarning, BoolEvaluatorWarning, Common.Localization.AudioCommonTextKeys.PowerRedundancyWarning.GetString());
        yield return new AlarmSentry(BackupFault, BoolEvaluatorWarning, Common.Localization.AudioCommonTextKeys.EasySwapBackupFailed.GetString());
        yield return new AlarmSentry(this, nameof(LinkState), x => (LinkState)x == LinkState.Down ? AlarmSeverity.Alarm : AlarmSeverity.Ok, Common.Localization.AudioCommonTextKeys.Offline.GetString());
    }

    #endregion AbstractEntity overriders

    #region IProvideNetworkConfig

    public void UpdateAvailablePortProtocols()
    {
        Task.Factory.StartNewRecursive(() =>
        {
            // Replaces the whole table with a single Eth0 entry made from the current remote mode,
            // IP, subnet and gateway, with null as the fifth setting. Because a new dictionary is
            // assigned, the AvailablePortProtocols setter notifies every time.
            AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>
            {
                {
                    PortProtocol.Eth0, new PortProtocolFeatures(
                    new NetInterfaceSettings(
                        Network.Eth0.CurrentMode.RemoteState,
                        Network.Eth0.CurrentIp.RemoteState,
                        Network.Eth0.CurrentSubnet.RemoteState,
                        Network.Eth0.CurrentGateway.RemoteState,
                        null), false, true)
                }
            };
        }, RecursiveInvokeContextKey);
    }

    public void RefreshNetworkingInfos()
    {
        // Sends GetNetworkInfo synchronously and discards the command's output value.
        InvokeCommandSynchronous(new GetNetworkInfo(), out _);
    }

    public bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
    {
        // The helper receives createNetworkApplyCommand as its command factory, so protocols other
        // than Eth0 get a null command.
        return EntityNetworkHelper.ApplyNetwork(this, protocol, netInterfaceSettings, createNetworkApplyCommand);
    }

    #endregion IProvideNetworkConfig

    #region IInstSysStatusAware

    public VersoStatus GetInstallSysStatus()
    {
        // Only a linked entity is looked up among the remote entity wrappers, matched by LinkId;
        // an unlinked one has no wrapper.
        RemoteEntityWrapper wrapper = IsLinked
                                          ? PIoC.Get<IAudioPluginHost>().AudioSystem.RemoteEntities.FirstOrDefault(x => x.LinkId == LinkId)
                                          : null;
        // The serial is the wrapper's EasySwapId when that is non-empty and otherwise Serial.
        // MinFirmwareVersion is null when the model does not provide firmware references.
        VersoStatus versoStatus = new VersoStatus
        {
            Id             = PhysicalEntityId,
            Model          = Model.UniqueId,
            Name           = Name,
            SerialNumber   = string.IsNullOrEmpty(wrapper?.EasySwapId) ? Serial : wrapper.EasySwapId,
            MinFirmwareVersion = (Model as IProvideFirmwareReferences)
                ?.ReferenceFwVersion.ReferenceFirmwareVersion.ToString(),
        };

        return versoStatus;
    }

    /// <summary>
    /// The Verso only sends its record to the server; a status read back is never applied.
    /// </summary>
    public bool SetInstallSysStatus(VersoStatus status) => false;

    #endregion IInstSysStatusAware

    #region IProvideFirmwareVersions

    /// <inheritdoc />
    public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Partial)
    {
        BaseStatus status = base.GetStatus(operation);

        // The id is written only for Send, Save and ForTransport; Partial and any other operation
        // leave it out.
        if(operation is StatusOperation.Send or StatusOperation.Save or StatusOperation.ForTransport)
            status.Registry[nameof(PhysicalEntityId)] = PhysicalEntityId;

        return status;
    }

    protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Partial)
    {
        // The id is read back only for Send and ForTransport, not for Save. Parsing goes through
        // ToString, so a stored 12 or "12" both work, while "-1", null or a missing key leave the
        // current id unchanged. On ForTransport the parsed value goes through the same uniqueness
        // helper as in the constructor, while Send keeps it as parsed.
        if(operation is StatusOperation.Send or StatusOperation.ForTransport)
            if(status.Registry.TryGetValue(nameof(PhysicalEntityId), out object val) && val != null && uint.TryParse(val.ToString(), out uint tmp))
                PhysicalEntityId = operation == StatusOperation.ForTransport ? InstSysUniqueIdHelper.EnsureUniquePhysicalControlId(tmp) : tmp;

        base.InnerSetStatus(status, operation);
    }

    #endregion IProvideFirmwareVersions

    #region IRedundancyPriorityStatusAware
    /// <inheritdoc />
    public RedundancyPriorityStatus GetRedundancyPriorityStatus()
    {
        // Pairs the physical id with the fixed VersoComputer server type.
        var redundancyPriorityStatus = new RedundancyPriorityStatus()
        {
            Id = PhysicalEntityId,
            Type = RedundancyServerType.VersoComputer
        };
        return redundancyPriorityStatus;
    }
    #endregion

    #endregion Methods
}
