/*
 * Handles three areas of the Flexa device entity: clearing zone-driven source patching, tracking
 * and applying network port and protocol settings, and exposing preset status from the amplifier
 * block. On the network side, attachNetworkingEvents subscribes to the remote components of the
 * Dante port configuration and the Dante0, Dante1 and Eth0 interfaces. Any RemoteState change on
 * them calls UpdateAvailablePortProtocols, which rebuilds the protocol-to-features map inside a
 * StartNewRecursive task. SetIPConfiguration and SetPortConfiguration send changes through
 * NetworkApplyHelper and pass a callback that clears IsApplyingNetwork. detachNetworkingEvents
 * removes the same handlers by reading the same properties again, so those objects should be
 * unchanged between attach and detach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.Network;

namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa : SynchronizableEntity,
        DalroVio.Entities.IAuthenticatedDevice,
        DalroVio.Entities.IIsInErrorDevice,
        DalroVio.Audio.Common.Interfaces.IProvideCommandRetries,
        DalroVio.Audio.Common.IFirmwareVersionsAwareComponentContainer,
        DalroVio.Entities.IComponentContainer,
        DalroVio.Entities.IStatusAware,
        DalroVio.Entities.IViewModelable,
        DalroVio.Entities.IProvideViewModelGroupId,
        DalroVio.Audio.Common.IProvideFirmwareVersions,
        DalroVio.Audio.Entities.Features.IFeatureable,
        DalroVio.Entities.IReconfigurableEntity,
        DalroVio.Audio.Common.Interfaces.IProvideInputSourceGroups,
        DalroVio.Entities.ISupportStandby,
        System.ComponentModel.INotifyPropertyChanged,
        DalroVio.Entities.Interfaces.IResetAware,
        DalroVio.Audio.Common.Interfaces.ISupportLazyPiratePattern,
        DalroVio.Audio.Entities.Interfaces.INeedDetachTask,
        DalroVio.Audio.Entities.GPI.IProvideGPI,
        DalroVio.Entities.IEntityGeneratorQuerierHost,
        DalroVio.Audio.Common.Interfaces.ICheckCanPaste,
        DalroVio.Entities.Grouping.IGroupableEntity,
        DalroVio.Entities.IEntity,
        DalroVio.Entities.IProvideUniqueId,
        DalroVio.Entities.ISupportReset,
        DalroVio.Interfaces.IProvideName,
        DalroVio.Events.Interfaces.ISupportEventDrivenCondition,
        DalroVio.Events.Interfaces.IProvideEventSourceType,
        DalroVio.Audio.Entities.Interfaces.IProvideDeviceFamilyID,
        DalroVio.Audio.Common.Interfaces.IProvideMainsLimit,
        DalroVio.Entities.IProvideUpdatingState,
        DalroVio.Audio.Entities.Interfaces.INeedCurrentSettingStatusModelId,
        DalroVio.Audio.Entities.AutoTests.IMainAutoTesets,
        DalroVio.Audio.Entities.AutoTests.ICanDoAutoTests,
        DalroVio.Entities.Grouping.INeedRelinkGroup,
        DalroVio.Audio.Common.Interfaces.IProvideVExtPresence,
        DalroVio.Audio.Common.Interfaces.IProvideTemperature,
        DalroVio.Audio.Common.Interfaces.IProvideTemperatureThresholds,
        DalroVio.Audio.Common.Interfaces.IProvideMainsPresence,
        DalroVio.Audio.Common.Interfaces.IProvideMacAddress,
        DalroVio.Audio.Common.Interfaces.IProvideDspEnable,
        DalroVio.Entities.Interfaces.IHaveAudioProcessing,
        DalroVio.Audio.Common.Interfaces.IProvideSystemListChannels,
        DalroVio.Entities.ISupportArmoniaRemoteAPI,
        DalroVio.Entities.IHaveSpeaker,
        DalroVio.DataMining.Interfaces.IProvideTrackedData,
        DalroVio.Entities.IProvideDanteInfo,
        DalroVio.Entities.IRemoteableEntity,
        DalroVio.Entities.ICommandProducer,
        DalroVio.Entities.IProvideCommunicationAddress,
        DalroVio.Audio.Common._Amplifier.Interfaces.IProvideDanteOuts,
        DalroVio.Audio.Models.Flexa.Interfaces.IHaveDynamicWifiSupport,
        DalroVio.Audio.Common.Interfaces.ISupportUnitReplacement,
        DalroVio.Audio.Common.Interfaces.IProvideSilentModeEnable,
        DalroVio.Audio.Common.Interfaces.IProvideEcoMode,
        DalroVio.Entities.Interfaces.IProvidePtpDomain,
        DalroVio.Audio.Common.Interfaces.IProvideDisplayModeEnable,
        DalroVio.Audio.Common.Interfaces.IProvideActiveSourcesStatus,
        DalroVio.Audio.Common.InstallSys.IInstSysDevice,
        DalroVio.Audio.Common.InstallSys.IInstSysStatusAware<DalroVio.Audio.Common.InstallSys.Statuses.DeviceStatus>,
        DalroVio.Audio.Common.Windows.Zones.IZoneableEntity,
        DalroVio.Audio.Entities.InstallSys.IRequireInternalZoneSceneUpdate,
        DalroVio.Audio.Entities.InstallSys.IRequireInternalSpeakerSceneUpdate,
        DalroVio.Entities.Interfaces.ICheckSupportForSources,
        DalroVio.Audio.Common.Interfaces.IProvideNetworkConfig,
        DalroVio.Audio.Common.Interfaces.IProvideNetworkApplying,
        DalroVio.Audio.Entities.Interfaces.IProvidePortConfig,
        DalroVio.Audio.Entities.Presets.IPresetManageableEx,
        DalroVio.Audio.Entities.Presets.IPresetManageable,
        DalroVio.Audio.Entities.Presets.ISupportPresetLoad,
        DalroVio.Audio.Entities.Presets.ISupportPresetSave,
        DalroVio.Audio.Entities.Presets.ISupportPresetLock,
        DalroVio.Audio.Entities.Presets.ISupportPresetImport,
        DalroVio.Audio.Entities.Presets.ISupportPresetManagement,
        DalroVio.Audio.Common.Interfaces.IProvideCurrentPresetInfo,
        DalroVio.Audio.Common.Interfaces.ISupportPresetModified,
        DalroVio.Audio.Common.Interfaces.IMyPresetsAreSnapshots,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainOutputMeters,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideWaysCount,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainMute,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainInputMeters,
        DalroVio.Audio.Common.Interfaces.ISupportSpeakerMatrix,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainPolarity,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainInputEqualizers,
        DalroVio.Audio.Entities.Wrappers.Interfaces.ISupportTuneSystemTest,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainImpedance,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainDampingControls,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainShadings,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainGains,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideMainDelays,
        DalroVio.Audio.Common.Interfaces.ISupportWsMatch,
        DalroVio.Audio.Entities.Wrappers.Interfaces.IProvideGpiWrappers,
        DalroVio.Audio.Common.Interfaces.ISupportConfigInput,
        DalroVio.Audio.Common.Interfaces.IProvideWsMutes,
        DalroVio.Audio.Common.Interfaces.ISupportWorkspaceMainsControl,
        DalroVio.Audio.Common.Interfaces.IProvideMainsPhases,
        DalroVio.Audio.Common._Amplifier.Interfaces.IProvideInputInfo,
        DalroVio.Audio.Common.Interfaces.IProvideInputSourceLines,
        DalroVio.Audio.Windows.Speakers.IBridgeableContainer
    {
        // Resets every zone-related routing: active sources on the input processing lines, manual
        // sources on reserved source-selector lines, and the links and inputs of the input matrix
        // tied to zones. Changes go to editable states only.
        public void ClearActiveSourcesPatching()
        {
            // With no processing lines the method returns at once, so source lines and the matrix
            // are left alone too; the matrix loop below indexes these lines by output ID and could
            // not run without them.
            var inputProcLines = InputProcessing?.ProcessingLines;
            if (inputProcLines == null)
                return ;

            // Passing null to ActivateSource clears the active source of each line's zone details;
            // lines of other types are skipped by OfType.
            foreach (var line in inputProcLines.OfType<InputProcessingLine>())
                line.ZoneDetails.ActivateSource(null);

            var sourceLines = InputSourceLines;
            if (sourceLines != null)
            {
                // Only source-selector lines reserved for a zone are touched; their manual source
                // editable state is set to -1.
                foreach (var sourceLine in sourceLines.OfType<SourceSelectorSignalProcessingLine>().Where(x => x.IsReservedForZone))
                    sourceLine.SourceSelector.ManualSource.EditableState = -1;
            }

            var inputMatrix = InputMatrix;
            if (inputMatrix != null)
            {
                foreach (var sigLink in inputMatrix.Blocks.OfType<SignalLink>())
                {
                    // Assumes each link's input is a MatrixSignalInput and the processing line at
                    // the link's output ID is an InputProcessingLine. A link qualifies if its
                    // input is reserved for a zone or its output line has one or more zones. For
                    // example, an unreserved input feeding a line with 2 zones still qualifies.
                    if (((MatrixSignalInput) sigLink.Input).IsReservedForZone || ((InputProcessingLine) inputProcLines[sigLink.Output.ID]).Zones.Count > 0)
                    {
                        // The link weight is set to negative infinity, and its mute goes back
                        // through ResetEditableState rather than to a fixed value.
                        sigLink.Weight.EditableState = double.NegativeInfinity;
                        sigLink.MuteState.ResetEditableState();
                    }
                }

                // Zone-reserved matrix inputs have both mute and gain editable states reset,
                // whether or not any link used them above.
                foreach (var Input in inputMatrix.Inputs.OfType<MatrixSignalInput>().Where(x => x.IsReservedForZone))
                {
                    Input.Mute.ResetEditableState();
                    Input.Gain.ResetEditableState();
                }
            }
        }

        #region Network Connection

        // Raises PropertyChanged only when the value actually changes. The apply calls below pass
        // a callback that sets it back to false.
        public bool IsApplyingNetwork
        {
            get { return m_isApplyingNetwork; }
            set
            {
                if (m_isApplyingNetwork == value)
                    return;

                m_isApplyingNetwork = value;
                OnPropertyChanged("IsApplyingNetwork");
            }
        }

        // Dictionary does not override Equals, so the comparison is by reference. Each rebuild
        // from getUpdatedPortProtocols is a new instance and therefore always raises
        // PropertyChanged.
        public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
        {
            get { return m_availablePortProtocols; }
            private set
            {
                if (Equals(m_availablePortProtocols, value))
                    return;

                m_availablePortProtocols = value;
                OnPropertyChanged("AvailablePortProtocols");
            }
        }

        // IPAddress overrides Equals, so assigning an address equal to the current one raises no
        // notification; null to null is also treated as equal.
        public IPAddress HypotheticalIP
        {
            get { return m_hypotheticalIP; }
            set { if (object.Equals(m_hypotheticalIP, value)) return; m_hypotheticalIP = value; OnPropertyChanged("HypotheticalIP"); }
        }

        // Same model type test as UseSplitRedundant: true when the model uses the split/redundant
        // port mode.
        public bool UsesPortsInsteadOfProtocols
        {
            get { return Model is Interfaces.Network.IUseSplitRedundantPortMode; }
        }

        // Null when there is no Dante block or no network configuration on it; callers such as
        // getUpdatedPortProtocols handle null through null-conditional access.
        public RemoteComponent<Dictionary<int, string>> AvailablePortConfigurations {
            get {
                return Dante?.NetworkConfiguration?.AvailabePortConfigurations;
            }
        }
        // Holds the key of the active port mode into AvailablePortConfigurations; null under the
        // same conditions as that property.
        public RemoteComponent<int> CurrentPortConfiguration {
            get {
                return Dante?.NetworkConfiguration?.CurrentPortConfiguration;
            }
        }
        public bool UseSplitRedundant
        {
            get
            {
                return Model is Interfaces.Network.IUseSplitRedundantPortMode;
            }
        }

        // Only RemoteState notifications trigger a rebuild; other property changes on the
        // component are ignored.
        private void availablePortConfigurations_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
                UpdateAvailablePortProtocols();
        }

        private void currentPortConfiguration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
                UpdateAvailablePortProtocols();
        }

        // Shared by every per-interface component (mode, IP, mask, gateway, DNS) subscribed in
        // attachInterfaceEvents.
        private void netInterfaceComponent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
                UpdateAvailablePortProtocols();
        }

        // A null interface is ignored. Gateway and DNS are subscribed only when the interface
        // implements the matching optional interface, and detachInterfaceEvents uses the same
        // checks.
        private void attachInterfaceEvents(Interfaces.Network.INetworkInterface netInterface)
        {
            if (netInterface == null)
                return;

            netInterface.AddressingMode.PropertyChanged += netInterfaceComponent_PropertyChanged;
            netInterface.CurrentIp.PropertyChanged += netInterfaceComponent_PropertyChanged;
            netInterface.CurrentNetMask.PropertyChanged += netInterfaceComponent_PropertyChanged;
            if (netInterface is Interfaces.Network.INetworkInterfaceWithGateway)
                ((Interfaces.Network.INetworkInterfaceWithGateway)netInterface).CurrentGateway.PropertyChanged += netInterfaceComponent_PropertyChanged;
            if (netInterface is Interfaces.Network.INetworkInterfaceWithDNS)
                ((Interfaces.Network.INetworkInterfaceWithDNS)netInterface).CurrentDNS.PropertyChanged += netInterfaceComponent_PropertyChanged;
        }

        // Dante0 and Dante1 are hooked only when the Dante network configuration exists, while
        // Eth0 is hooked independently of it.
        private void attachNetworkingEvents()
        {
            var portConfig = Dante?.NetworkConfiguration;
            if (portConfig != null)
            {
                portConfig.AvailabePortConfigurations.PropertyChanged += availablePortConfigurations_PropertyChanged;
                portConfig.CurrentPortConfiguration.PropertyChanged += currentPortConfiguration_PropertyChanged;
                attachInterfaceEvents(portConfig.Dante0);
                attachInterfaceEvents(portConfig.Dante1);
            }
            attachInterfaceEvents(Networking?.Eth0);
        }

        // Mirror of attachInterfaceEvents. Removing a handler that was never added has no effect,
        // so calling this on a fresh interface is harmless.
        private void detachInterfaceEvents(Interfaces.Network.INetworkInterface netInterface)
        {
            if (netInterface == null)
                return;

            netInterface.AddressingMode.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            netInterface.CurrentIp.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            netInterface.CurrentNetMask.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            if (netInterface is Interfaces.Network.INetworkInterfaceWithGateway)
                ((Interfaces.Network.INetworkInterfaceWithGateway)netInterface).CurrentGateway.PropertyChanged -= netInterfaceComponent_PropertyChanged;
            if (netInterface is Interfaces.Network.INetworkInterfaceWithDNS)
                ((Interfaces.Network.INetworkInterfaceWithDNS)netInterface).CurrentDNS.PropertyChanged -= netInterfaceComponent_PropertyChanged;
        }

        // Mirror of attachNetworkingEvents, reading Dante and Networking at the time of the call.
        private void detachNetworkingEvents()
        {
            var portConfig = Dante?.NetworkConfiguration;
            if (portConfig != null)
            {
                portConfig.AvailabePortConfigurations.PropertyChanged -= availablePortConfigurations_PropertyChanged;
                portConfig.CurrentPortConfiguration.PropertyChanged -= currentPortConfiguration_PropertyChanged;
                detachInterfaceEvents(portConfig.Dante0);
                detachInterfaceEvents(portConfig.Dante1);
            }
            detachInterfaceEvents(Networking?.Eth0);
        }

        // Snapshots the interface's current remote states. Gateway and DNS are null when the
        // interface lacks them. DNS is editable only if the interface has DNS and the model
        // supports DNS change; the gateway flag depends only on the interface. The caller must
        // pass a non-null interface.
        private PortProtocolFeatures getPortProtocolFeatures(Interfaces.Network.INetworkInterface netInterface)
        {
            return new PortProtocolFeatures(
                new NetInterfaceSettings(
                    netInterface.AddressingMode.RemoteState,
                    netInterface.CurrentIp.RemoteState,
                    netInterface.CurrentNetMask.RemoteState,
                    netInterface is Interfaces.Network.INetworkInterfaceWithGateway ? ((Interfaces.Network.INetworkInterfaceWithGateway)netInterface).CurrentGateway.RemoteState : null,
                    netInterface is Interfaces.Network.INetworkInterfaceWithDNS ? ((Interfaces.Network.INetworkInterfaceWithDNS)netInterface).CurrentDNS.RemoteState : null
                )
                , netInterface is Interfaces.Network.INetworkInterfaceWithDNS && Model is Interfaces.Network.ISupportDNSChange,
                netInterface is Interfaces.Network.INetworkInterfaceWithGateway
            );
        }

        // Resolves the current port mode name from the current key and the available
        // configurations, then maps it to the protocol entries that mode exposes.
        private Dictionary<PortProtocol, PortProtocolFeatures> getUpdatedPortProtocols()
        {
            string currentMode = null;
            var usingPorts = Model is Interfaces.Network.IUseSplitRedundantPortMode;
            var usingDante = Model is Interfaces.ISupportDanteSettings;
            var usingAes67 = Model is Interfaces.ISupportAES67Settings;
            var decodingRedundant = usingPorts;
            // With no known current configuration the key is -1, which normally misses the lookup
            // below.
            var currentModeKey = CurrentPortConfiguration?.RemoteState ?? -1;
            // The lookup fails when the available map is null or lacks the key. Only an empty,
            // non-null map on a Dante or AES67 model falls back to the model default or
            // "Switched". Every other failure yields "UNKOWN", which matches no case, so only
            // RoutingDante is returned.
            if (AvailablePortConfigurations?.RemoteState?.TryGetValue(currentModeKey, out currentMode) != true)
            {
                if (AvailablePortConfigurations?.RemoteState?.Count == 0 && (usingDante || usingAes67))
                    currentMode = Model?.GetDefaultPortMode() ?? "Switched";
                else
                    currentMode = "UNKOWN";
            }
            else if (usingPorts && currentMode == "Redundant")
                currentMode = "Split";
            var res = new Dictionary<PortProtocol, PortProtocolFeatures>();
            // Without Eth0 the result is empty even if Dante interfaces exist.
            var eth = Networking?.Eth0;
            if (eth == null)
                return res;

            // Port count defaults to 1 when there is no model.
            var portNumber = Model?.NumberOfNetworkPorts ?? 1;
            // RoutingDante always comes from Eth0 and is present whenever anything is returned.
            res.Add(PortProtocol.RoutingDante, getPortProtocolFeatures(eth));
            switch (currentMode)
            {
                case "Switched":
                case "SwitchedS":
                case "SwitchedSQ":
                    var dan0 = Dante?.NetworkConfiguration?.Dante0;
                    // decodingRedundant equals usingPorts, so split/redundant models get no Dante
                    // entry in any switched mode.
                    if (decodingRedundant || dan0 == null)
                        break;
                    // The primary Dante interface is keyed as AES67 instead of Dante when the
                    // model supports AES67 settings.
                    res.Add(usingAes67 ? PortProtocol.AES67 : PortProtocol.Dante, getPortProtocolFeatures(dan0));
                    break;
                // Reached only on models without the split/redundant port mode, because of the
                // rename above. For example, with 2 ports both Dante0 and Dante1 are listed, and
                // with 1 port only Dante0.
                case "Redundant":
                    var dan0Redundant = Dante?.NetworkConfiguration?.Dante0;
                    if (dan0Redundant != null)
                        res.Add(usingAes67 ? PortProtocol.AES67 : PortProtocol.Dante, getPortProtocolFeatures(dan0Redundant));
                    var dan1Redundant = Dante?.NetworkConfiguration?.Dante1;
                    if (portNumber <= 1 || dan1Redundant == null)
                        break;
                    res.Add(PortProtocol.DanteSecondary, getPortProtocolFeatures(dan1Redundant));
                    break;
                // Split needs at least 2 ports for the primary entry and at least 3 for the
                // secondary. For example, 2 ports give RoutingDante plus Dante, and 3 ports also
                // add DanteSecondary.
                case "Split":
                    if (portNumber <= 1)
                        break;
                    var dan0Split = Dante?.NetworkConfiguration?.Dante0;
                    if (dan0Split != null)
                        res.Add(usingAes67 ? PortProtocol.AES67 : PortProtocol.Dante, getPortProtocolFeatures(dan0Split));
                    var dan1Split = Dante?.NetworkConfiguration?.Dante1;
                    if (portNumber <= 2 || dan1Split == null)
                        break;
                    res.Add(PortProtocol.DanteSecondary, getPortProtocolFeatures(dan1Split));
                    break;
            }
            return res;
        }

        // The rebuild and the resulting property assignment run inside the task given to
        // StartNewRecursive, keyed by RecursiveInvokeContextKey.
        public void UpdateAvailablePortProtocols()
        {
            Task.Factory.StartNewRecursive(() =>
            {
                AvailablePortProtocols = getUpdatedPortProtocols();
            }, RecursiveInvokeContextKey);
        }

        // Queries the networking block (if it has a path), Dante info for models with a Dante or
        // AES67 source, and always the network status. There is therefore at least one command,
        // and a lone command is sent without aggregation. The call is synchronous and the
        // operation result is discarded.
        public void RefreshNetworkingInfos()
        {
            var commands = new List<Command>();
            var netBlockPath = Networking?.GetBlockPath();
            if (netBlockPath != null)
                commands.Add(new GetValuesCommand(netBlockPath));

            if (Model is ISupportDanteSource || Model is DalroVio.Entities.Interfaces.ISupportAes67Source)
                commands.Add(new GetDanteInfoCommand(DanteParams.All));

            commands.Add(new Common.Flexa.Commands.GetNetworkStatusCommand());
            Operation operation;
            InvokeCommandSynchronous(commands.Count == 1 ? commands[0] : new AggregatedCommand(commands.ToArray()), out operation);
        }

        // Fills only the settings slot for the given protocol: Eth for RoutingDante, Dante0 for
        // both Dante and AES67, and Dante1 for DanteSecondary. Any other value throws before
        // anything is applied. The result is whatever NetworkApplyHelper returns.
        public bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
        {
            NetworkApplyHelper.NetworkSettings settings;
            switch (protocol)
            {
                case PortProtocol.RoutingDante:
                    settings = new NetworkApplyHelper.NetworkSettings { Eth = netInterfaceSettings };
                    break;
                case PortProtocol.AES67:
                case PortProtocol.Dante:
                    settings = new NetworkApplyHelper.NetworkSettings { Dante0 = netInterfaceSettings };
                    break;
                case PortProtocol.DanteSecondary:
                    settings = new NetworkApplyHelper.NetworkSettings { Dante1 = netInterfaceSettings };
                    break;
                default:
                    throw new ArgumentOutOfRangeException("protocol", protocol, null);
            }
            // The callback clears IsApplyingNetwork when NetworkApplyHelper invokes it.
            return NetworkApplyHelper.ApplyNetworkSettings(this, settings, null, () => IsApplyingNetwork = false);
        }

        // Sends the new port mode together with a placeholder for each existing interface: routing
        // Undefined with all addresses null. Networking is accessed without a null check here, so
        // it must be set before this is called.
        public bool SetPortConfiguration(int portMode)
        {
            var ns = new NetworkApplyHelper.NetworkSettings
            {
                PortMode = portMode,
                Dante0 = Dante?.NetworkConfiguration?.Dante0 == null ? null : new NetInterfaceSettings(DalroVio.Network.Abstraction.NetworkRouting.Undefined, null, null, null, null),
                Dante1 = Dante?.NetworkConfiguration?.Dante1 == null ? null : new NetInterfaceSettings(DalroVio.Network.Abstraction.NetworkRouting.Undefined, null, null, null, null),
                Eth = Networking.Eth0 == null ? null : new NetInterfaceSettings(DalroVio.Network.Abstraction.NetworkRouting.Undefined, null, null, null, null),
            };
            return NetworkApplyHelper.ApplyNetworkSettings(this, ns, null, () => IsApplyingNetwork = false);
        }

        #endregion

        #region Presets Management
        public event ActivePresetChanged OnActivePresetChanged;

        public event PresetsListUpdateEvent OnPresetListUpdated;


        // Always true, independent of link state or amplifier block.
        public bool CanPlayPresetManager { get { return true; } }
        // Null when the amplifier block is absent; the same holds for CurrentPresetNumber and
        // PresetModified.
        public RemoteComponent<string> CurrentPresetName { get { return m_amplifierBlock?.CurrentPresetName; } }
        public RemoteComponent<int> CurrentPresetNumber { get { return m_amplifierBlock?.CurrentPresetNumber; } }
        // Unlike its neighbours this reads m_amplifierBlock directly, so the block must exist
        // before the property is read.
        public bool IsPresetLoading { get { return m_amplifierBlock.IsPresetLoading; } }
        // Mirrors the link state, which is why OnLinkStateChanged raises a change notification for
        // it.
        public bool IsPresetManagementAvailable { get { return IsLinkActive; } }
        // Notifies listeners of IsPresetManagementAvailable before running the base link-state
        // handling.
        protected override void OnLinkStateChanged()
        {
            OnPropertyChanged("IsPresetManagementAvailable");
            base.OnLinkStateChanged();
        }
        public RemoteComponent<bool> PresetModified
        {
            get
            {
                return m_amplifierBlock?.PresetModified;
            }
        }

        #endregion Presets Management
    }
}
