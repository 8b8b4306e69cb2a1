using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Output;
using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Blocks;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Localization;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using static DalroVio.Entities.Components.Base.RemoteableComponent;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using IComponent = DalroVio.Entities.Components.IComponent;
using DeviceNameStateDescriptor = DalroVio.Audio.Models.Components.Descriptors.DeviceNameStateDescriptor;
using TextKeysQuattroNdsp = DalroVio.Audio.Models.QuattroCanaliNonDSP.Localization.TextKeys;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP
{
    /// <summary>
    /// Entity representing a 4-channel amplifier with no DSP capabilities.
    /// </summary>
    public class QuattroCanaliNonDSP : SynchronizableEntity, IProvideTemperature, IProvideTemperatureThresholds,
        IFirmwareVersionsAwareComponentContainer, IProvideMacAddress, IRackableModule, IRackableEntity, IProvideReady, ISupportStandby,
        IProvideWsMutes, IProvideNetworkConfig, IProvideNetworkApplying, IProvideMainMute, IProvideWaysCount, ISupportTuneSystemTest,
        ISupportWorkspaceMainsControl, IProvideMainsLimit, IProvideMainsPhases, IHaveAudioProcessing
    {
        /// <summary>
        /// Default delay used when an invocation of a command needs to be delayed.
        /// </summary>
        private static readonly TimeSpan m_invokeDelay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Percentage of fan speed when protection is HIGH
        /// </summary>
        public const double FAN_PROTECTION_HIGH_PERCENT = 85;

        /// <summary>
        /// Percentage of fan speed when protection is LOW
        /// </summary>
        public const double FAN_PROTECTION_LOW_PERCENT = 0;

        /// <summary>
        /// Percentage of fan speed when protection is MEDIUM
        /// </summary>
        public const double FAN_PROTECTION_MED_PERCENT = 70;

        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// Temperature [C] of High protection
        /// </summary>
        public const double TEMP_PROTECTION_HIGH_CELSIUS = 85;

        /// <summary>
        /// Temperature [C] of Low protection
        /// </summary>
        public const double TEMP_PROTECTION_LOW_CELSIUS = 0;

        /// <summary>
        /// Temperature [C] of Medium protection
        /// </summary>
        public const double TEMP_PROTECTION_MED_CELSIUS = 75;

        #region Fields

        private readonly List<IComponentContainer> m_children;
        private readonly List<IComponent> m_components;
        private readonly List<LineMutesComponentsWrapper> m_mainMutes;
        private readonly List<MeterComponentWrapper> m_mainOutputMeters;
        private readonly Timer m_storeNetworkTimer;
        private readonly Timer m_storeTimer;
        private readonly List<MuteComponentWrapper> m_tuneSystemTestMutes;
        private IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> m_availablePortProtocols;
        private IPAddress m_hypotheticalIP;
        private bool m_isApplyingNetwork;
        private bool m_isRacked;

        #endregion Fields

        #region Properties

        /// <summary>
        /// MAC Address of the device
        /// </summary>
        /// <value>
        /// The remote MAC Address.
        /// </value>
        public RemoteComponent<PhysicalAddress> MacAddress { get; private set; }

        /// <summary>
        /// The device's firmware version string, parsed by the model.
        /// </summary>
        FirmwareVersion IFirmwareVersionsAwareComponentContainer.FirmwareVersion =>
            ((BaseNcanaliNoDspModel)Model).ParseFirmwareVersion(FirmwareVersion);

        /// <summary>
        /// Main mutes
        /// </summary>
        public IReadOnlyList<LineMutesComponentsWrapper> MainMutes => m_mainMutes.AsReadOnly();

        /// <summary>
        /// Total of main mutes
        /// </summary>
        public int MainMutesCount => m_mainMutes.Count;

        /// <summary>
        /// Supported mains current limit range
        /// </summary>
        public IRemoteableComponent<double> MainsCurrentLimit { get; private set; }

        /// <summary>
        /// Number of mains supported by the module.
        /// </summary>
        public IRemoteComponent<int> MainsPhases { get; private set; }

        /// <summary>
        /// True if the Entity is Applying Network Changes
        /// </summary>
        public bool IsApplyingNetwork
        {
            get => m_isApplyingNetwork;
            set
            {
                if (m_isApplyingNetwork == value)
                {
                    return;
                }

                m_isApplyingNetwork = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Collection of available port protocols and their relative available features (protocol + address: IpAddress:port).
        /// </summary>
        public IReadOnlyDictionary<PortProtocol, PortProtocolFeatures> AvailablePortProtocols
        {
            get => m_availablePortProtocols;
            private set
            {
                if (Equals(m_availablePortProtocols, value))
                {
                    return;
                }

                m_availablePortProtocols = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// If not null, the local Network interface is attempting a change to this IP
        /// </summary>
        public IPAddress HypotheticalIP
        {
            get => m_hypotheticalIP;
            set
            {
                if (Equals(m_hypotheticalIP, value))
                {
                    return;
                }

                m_hypotheticalIP = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses ports instead of protocols.
        /// </summary>
        public bool UsesPortsInsteadOfProtocols => false;

        #endregion Properties

        /// <summary>
        /// True when the unit is ready to play signal, false otherwise
        /// </summary>
        /// <value>
        /// The Ready state.
        /// </value>
        public RemoteComponent<bool> Ready { get; private set; }

        /// <summary>
        /// Get the temperature of the entity
        /// </summary>
        /// <value>
        /// The Temperature of the device.
        /// </value>
        public RemoteComponent<double> Temperature { get; private set; }

        /// <summary>
        /// Temperature expressed in Percentage
        /// </summary>
        public RemoteComponent<int> TemperaturePercentage { get; private set; }

        /// <summary>
        /// True If temperature protections are running. False otherwise
        /// </summary>
        /// <value>
        /// The Temperature Protections state.
        /// </value>
        public bool TempProtection => TempState == TemperatureState.Medium
                                      || TempState == TemperatureState.Alarm
                                      || TempState == TemperatureState.Medium;

        /// <summary>
        /// State of the Temperature protections
        /// </summary>
        /// <value>
        /// The Temperature Protections state.
        /// </value>
        public TemperatureState TempState
        {
            get
            {
                // Normal only for readings above 0 and up to 75 °C inclusive. A reading of 0 or
                // below falls through to Alarm, as does anything at 85 °C or more; 80 °C gives
                // Medium.
                if (Temperature.RemoteState > 0 && Temperature.RemoteState <= TEMP_PROTECTION_MED_CELSIUS)
                {
                    return TemperatureState.Normal;
                }

                if (Temperature.RemoteState > TEMP_PROTECTION_MED_CELSIUS
                    && Temperature.RemoteState < TEMP_PROTECTION_HIGH_CELSIUS)
                {
                    return TemperatureState.Medium;
                }

                return TemperatureState.Alarm;
            }
        }

        /// <summary>
        /// Temperature level considered as an ALARM
        /// </summary>
        public double TemperatureAlarmThreshold => TEMP_PROTECTION_HIGH_CELSIUS;

        /// <summary>
        /// Temperature level considered to be LOW
        /// </summary>
        public double TemperatureLowThreshold => 65;

        /// <summary>
        /// Temperature level considered as a WARNING
        /// </summary>
        public double TemperatureWarningThreshold => TEMP_PROTECTION_MED_CELSIUS;

        /// <summary>
        /// Number of ways available
        /// </summary>
        public int WayCount => Channels.Length;

        IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes => Channels;

        /// <summary>
        /// True if the Module has been racked, false otherwise
        /// </summary>
        public bool IsRacked
        {
            get => m_isRacked;
            set
            {
                if (m_isRacked == value)
                {
                    return;
                }

                m_isRacked = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The rack to which this module is linked to.
        /// </summary>
        public IRack LinkedRack { get; set; }

        /// <summary>
        /// Rack position of this module.
        /// </summary>
        public int RackPosition { get; set; }

        /// <summary>
        /// True if put to standby is allowed at the moment; false, otherwise
        /// </summary>
        public bool CanStandby => IsLinked && IsLinkActive;

        /// <summary>
        /// The operational standby status the module is going to assume.
        /// </summary>
        public IRemoteableComponent<bool> DesiredStandby { get; private set; }

        /// <summary>
        /// The operational standby status
        /// </summary>
        public IRemoteComponent<bool> StandbyStatus => DesiredStandby;

        /// <summary>
        /// Gets a value indicating whether this instance supports signal generator.
        /// </summary>
        public bool SupportSignalGenerator => false;

        /// <summary>
        /// Tune System mutes
        /// </summary>
        public IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes => m_tuneSystemTestMutes.AsReadOnly();

        /// <summary>
        /// Total of Tune System mutes
        /// </summary>
        public int TuneSystemTestMutesCount => MainMutesCount;

        /// <summary>
        /// Mains Current
        /// </summary>
        public IRemoteComponent<double> MainsCurrent { get; private set; }

        /// <summary>
        /// Mains Current Gain Reduction
        /// </summary>
        public IRemoteComponent<double> MainsCurrentGainReduction { get; private set; }

        /// <summary>
        /// Mains Voltage
        /// </summary>
        public IRemoteComponent<double> MainsVoltage => MainsV;

        /// <summary>
        /// Power
        /// </summary>
        public IRemoteComponent<double> Power { get; private set; }

        /// <summary>
        /// Get temperature for channels 1 & 2
        /// </summary>
        /// <value>
        ///Temperature for channels 1 & 2.
        /// </value>
        public RemoteComponent<double> Ch12Temperature { get; private set; }

        /// <summary>
        /// Get temperature for channels 3 & 4
        /// </summary>
        /// <value>
        /// Temperature for channels 3 & 4.
        /// </value>
        public RemoteComponent<double> Ch34Temperature { get; private set; }

        /// <summary>
        /// Array of channels
        /// </summary>
        /// <value>
        /// The Channels.
        /// </value>
        public QuattroCanaliNonDSPChannel[] Channels { get; }

        /// <summary>
        /// The fan speed
        /// </summary>
        public RemoteComponent<double> FanSpeed { get; private set; }

        /// <summary>
        /// Get the temperature of the heat sink
        /// </summary>
        /// <value>
        /// The Heat Sink Temperature.
        /// </value>
        public RemoteComponent<double> HeatSinkTemperature { get; private set; }

        /// <summary>
        /// Indicates if a fan fault is ongoing
        /// </summary>
        public RemoteComponent<bool> IsGlobalFanFault { get; private set; }

        /// <summary>
        /// Indicates if the global over temperature fault is ongoing
        /// </summary>
        public RemoteComponent<bool> IsGlobalOverTempFault { get; private set; }

        /// <summary>
        /// Indicates if the global transformer power supply fault is ongoing
        /// </summary>
        public RemoteComponent<bool> IsGlobalTempPSFault { get; private set; }

        /// <summary>
        /// Indicates if the global Vaux(internal power supply) fault is ongoing
        /// </summary>
        public RemoteComponent<bool> IsGlobalVAuxFault { get; private set; }

        /// <summary>
        /// Mains status. Do not modify this property unless you need to modify the custom mains status.
        /// </summary>
        public RemoteComponent<MainsStatus> MainsStatus { get; private set; }

        /// <summary>
        /// Value representing the value of mains Status. Useful for direct feedbacks.
        /// </summary>
        public double MainsStatusValue => (int)MainsStatus.RemoteState;

        /// <summary>
        /// MainsV
        /// </summary>
        public RemoteComponent<double> MainsV { get; private set; }

        /// <summary>
        /// Gets the voltage of the Aux power supply
        /// </summary>
        /// <value>
        /// Returns the VMainsAux variable.
        /// </value>
        public RemoteComponent<double> MainsV_Aux { get; private set; }

        /// <summary>
        /// Get the MCU Temperature.
        /// </summary>
        /// <value>
        /// The MCU Temperature.
        /// </value>
        public RemoteComponent<double> MCUTemperature { get; private set; }

        /// <summary>
        /// Gets the mode2 ohm Enable Status.
        /// </summary>
        /// <value>
        /// The mode2Ohm Enable Status.
        /// </value>
        public RemoteComponent<bool> Mode2OhmEnableStatus { get; private set; }

        /// <summary>
        /// Network Container
        /// </summary>
        public NetworkContainer Network { get; }

        /// <summary>
        /// Rails array
        /// </summary>
        /// <value>
        /// The Rails.
        /// </value>
        public RailsContainer[] Rails { get; }

        /// <summary>
        /// Get the temperature of the first transformer.
        /// </summary>
        /// <value>
        /// Temperature of the first transformer.
        /// </value>
        public RemoteComponent<double> Trasf1Temperature { get; private set; }

        /// <summary>
        /// Get the temperature of the second transformer.
        /// </summary>
        /// <value>
        /// Temperature of the second transformer.
        /// </value>
        public RemoteComponent<double> Trasf2Temperature { get; private set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuattroCanaliNonDSP"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="id">The identifier.</param>
        public QuattroCanaliNonDSP(BaseNcanaliNoDspModel model, Guid? id)
            : base(model, id)
        {
            m_children = new List<IComponentContainer>();
            m_components = new List<IComponent>();

            m_availablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>();

            // Handlers are registered before components exist. They read component properties, so
            // operations should only arrive after InitializeComponents.
            RegisterOperations();

            m_storeTimer = new Timer(OnStoreTimerEllapsed);
            m_storeNetworkTimer = new Timer(OnStoreNetworkTimerEllapsed);

            InitializeComponents();

            //Subscribe to some interesting events...
            CommandInvoked += QuattroCanaliNonDSP_CommandInvoked;
            PropertyChanged += QuattroCanaliNonDSP_PropertyChanged;

            Network = new NetworkContainer(this);

            //---Channels

            Channels = new QuattroCanaliNonDSPChannel[model.HowManyChannels];
            // Each rail serves a pair of channels, so an odd channel count leaves the last channel
            // without a rail. It would also make the rail index for i+1 run past the channel
            // array.
            Rails = new RailsContainer[model.HowManyChannels / 2];

            for (var i = 0; i < model.HowManyChannels; i++)
            {
                var channel = new QuattroCanaliNonDSPChannel(this, i);
                Channels[i] = channel;
                channel.IsFault.PropertyChanged += ChannelFault_PropertyChanged;

                AddChild(channel);

                // A rail is created on even indices only. It covers i and i+1 and is stored at
                // slot i/2.
                if (i % 2 == 0)
                {
                    var rail = new RailsContainer(this, new[] { i, i + 1 });
                    Rails[i / 2] = rail;
                    AddChild(rail);
                }
            }

            // A change to any network setting recomputes the advertised port protocols.
            Network.AddressingMode.PropertyChanged += networkComponent_PropertyChanged;
            Network.IPAddress.PropertyChanged += networkComponent_PropertyChanged;
            Network.NetworkGateway.PropertyChanged += networkComponent_PropertyChanged;
            Network.SubnetMask.PropertyChanged += networkComponent_PropertyChanged;

            UpdateAvailablePortProtocols();

            m_mainMutes = new List<LineMutesComponentsWrapper>();
            m_mainOutputMeters = new List<MeterComponentWrapper>();
            m_tuneSystemTestMutes = new List<MuteComponentWrapper>();

            initializeComponentsWrappers();
        }

        #endregion Constructors

        #region IProvideReady Implementation

        /// <summary>
        /// Handle PropertyChange of child component ChannelFault_PropertyChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChannelFault_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IRemoteComponent<bool>.RemoteState)))
            {
                Ready.UpdateRemoteState(getReadyStatus());
            }
        }

        /// <summary>
        /// Handle PropertyChange of child component DesiredStandby
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesiredStandby_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IRemoteComponent<bool>.RemoteState)))
            {
                Ready.UpdateRemoteState(getReadyStatus());
            }
        }

        #endregion IProvideReady Implementation

        #region Initialization

        private void networkComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IRemoteComponent<bool>.RemoteState))
            {
                UpdateAvailablePortProtocols();
            }
        }

        /// <summary>
        /// React to some commands...
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DalroVio.Entities.CommandInvokedEventArgs"/> instance containing the event data.</param>
        private void QuattroCanaliNonDSP_CommandInvoked(object sender, CommandInvokedEventArgs e)
        {
            // Every volatile set re-arms the same one-shot timer. A burst of edits therefore
            // produces a single store, sent 2 s after the last edit.
            if (e.Command is BaseVolatileSetCommand)
            {
                //We need to send a store command
                armTimer(m_storeTimer, 2000);
            }
            else if (e.Command is SetNetworkSettingsCommand)
            {
                //We need to send a store command
                armTimer(m_storeNetworkTimer, 2000);
            }
        }

        private void QuattroCanaliNonDSP_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //We are waiting for a way to determine if we have got all we need to draw the device.
            if (e.PropertyName.Equals(nameof(IsLinkActive)) || e.PropertyName.Equals(nameof(IsLinked)))
            {
                OnPropertyChanged(nameof(CanStandby));
                Ready.UpdateRemoteState(getReadyStatus());
            }
            else if(e.PropertyName == nameof(CommunicationAddress))
            {
                UpdateAvailablePortProtocols();
            }
        }

        private void Temperature_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IRemoteComponent<double>.RemoteState)))
            {
                OnPropertyChanged(nameof(TempProtection));
                OnPropertyChanged(nameof(TempState));
            }
        }

        /// <summary>
        /// The period is Infinite, so the timer fires once per arming. Change on a timer that has
        /// already been disposed throws ObjectDisposedException. That exception is swallowed, so a
        /// command arriving after DisposeComponents does not crash.
        /// </summary>
        private static void armTimer(Timer timer, int dueTimeMilliseconds)
        {
            try
            {
                timer.Change(dueTimeMilliseconds, Timeout.Infinite);
            }
            catch (ObjectDisposedException)
            {
                //Ignoring
            }
        }

        private void disposeComponentsWrappers()
        {
            m_mainMutes.DisposeAllThenClear();
            m_tuneSystemTestMutes.DisposeAllThenClear();
            m_mainOutputMeters.DisposeAllThenClear();
        }

        /// <summary>
        /// Ready needs an active link, no standby, and no channel reporting a fault. A single
        /// faulted channel clears Ready.
        /// </summary>
        private bool getReadyStatus()
        {
            return IsLinked
                   && IsLinkActive
                   && DesiredStandby.RemoteState == false
                   && Channels.Any(x => x.IsFault.RemoteState) == false;
        }

        private bool HandleReportAcceptedOperationHandler(Operation operation)
        {
            //if we sent an onOff, the update status does not return the onoff back. so we have to update our state manually....
            if (operation.Command is SetOnOffCommand)
            {
                DesiredStandby.UpdateRemoteState(DesiredStandby.EditableState);
            }
            else if (operation.Command is Audio.Common.QuattroCanaliNonDSP.Commands.SetNameCommand)
            {
                InvokeCommand(new StoreRCParametersCommand());
            }

            return true;
        }

        /// <summary>
        /// Existing wrappers are disposed before they are rebuilt, so calling this again does not
        /// duplicate entries.
        /// </summary>
        private void initializeComponentsWrappers()
        {
            disposeComponentsWrappers();

            foreach (QuattroCanaliNonDSPChannel channel in Channels)
            {
                m_mainOutputMeters.Add(new MeterComponentWrapper(channel.VoltageMeter, channel.GlobalIndex));
            }

            OnPropertyChanged("MainOutputMeters");

            foreach (QuattroCanaliNonDSPChannel channel in Channels)
            {
                m_mainMutes.Add(new LineMutesComponentsWrapper(channel.Mute, channel, new[]
                {
                    new LineMutesComponentsWrapper.LineMuteWrapper(channel.Mute, channel.GlobalIndex)
                }, channel.GlobalIndex)
                {
                    ItemToSelect = channel
                });
            }

            OnPropertyChanged(nameof(MainMutes));

            foreach (QuattroCanaliNonDSPChannel channel in Channels)
            {
                m_tuneSystemTestMutes.Add(new MuteComponentWrapper(channel.Mute, channel, channel.GlobalIndex)
                {
                    ItemToSelect = channel
                });
            }

            OnPropertyChanged(nameof(TuneSystemTestMutes));
        }

        //ReSharper disable once UnusedParameter.Local
        private void OnStoreNetworkTimerEllapsed(object state)
        {
            InvokeCommand(new StoreNetworkSettingsCommand());
        }

        //ReSharper disable once UnusedParameter.Local
        private void OnStoreTimerEllapsed(object state)
        {
            InvokeCommand(new StoreOperatingParametersCommand());
        }

        private bool UpdateAttenuationOperationHandler(Operation operation)
        {
            GetAttenuationOperation op = (GetAttenuationOperation)operation;
            foreach (QuattroCanaliNonDSPChannel ch in Channels)
            {
                ch.UpdateAttenuationOperationHandler(op);
            }

            return true;
        }

        private bool UpdateFirmwareInfoOperationHandler(Operation operation)
        {
            if (!(operation is GetFirmwareInfoOperation))
            {
                return true;
            }

            UpdateFirmwareVersion(((GetFirmwareInfoOperation)operation).FirmwareInfo);

            return true;
        }

        private bool UpdateGenericStatusOperationHandler(Operation operation)
        {
            if (operation is UpdateGenericStatusOperation == false)
            {
                return false;
            }

            UpdateGenericStatusOperation op = (UpdateGenericStatusOperation)operation;

            //temperatures
            HeatSinkTemperature.UpdateRemoteState(op.TempHs);
            Trasf1Temperature.UpdateRemoteState(op.TempTrasf1);
            Trasf2Temperature.UpdateRemoteState(op.TempTrasf2);
            Ch12Temperature.UpdateRemoteState(op.TempCh12);
            Ch34Temperature.UpdateRemoteState(op.TempCh34);
            MCUTemperature.UpdateRemoteState(op.TempMCU);

            //Fan
            FanSpeed.UpdateRemoteState(op.FanPwmDuty);

            //Mains
            MainsV_Aux.UpdateRemoteState(op.VMainsAux_pk / Math.Sqrt(2));
            MainsV.UpdateRemoteState(op.VMains_pk / Math.Sqrt(2));

            //other status
            Mode2OhmEnableStatus.UpdateRemoteState(op.ModeTwoOhmSettingStatus);
            IsGlobalVAuxFault.UpdateRemoteState(op.IsGlobalVAuxFault);
            IsGlobalTempPSFault.UpdateRemoteState(op.IsGlobalTempPSFault);
            IsGlobalFanFault.UpdateRemoteState(op.IsGlobalFanFault);
            IsGlobalOverTempFault.UpdateRemoteState(op.IsGlobalOverTempFault);

            MainsStatus.UpdateRemoteState(op.MainsSettingStatus);

            // Only the hottest channel pair is taken, not an average. For example, Ch12 at 60 and
            // Ch34 at 68 give 68.
            double waverageTemp = Math.Max(Ch12Temperature.RemoteState, Ch34Temperature.RemoteState);
            // The entity Temperature is the maximum of heat sink, both transformers and the hotter
            // channel pair. The MCU temperature is left out of it. For example, heat sink 55,
            // transformers 62 and 70, and channels 68 give 70.
            double maxTemp = Math.Max(
                Math.Max(HeatSinkTemperature.RemoteState,
                    Math.Max(Trasf1Temperature.RemoteState,
                        Trasf2Temperature.RemoteState)), waverageTemp);

            Temperature.UpdateRemoteState(maxTemp);

            return true;
        }

        private bool UpdateGetCallStatusOperationHandler(Operation operation)
        {
            GetCallStatusOperation op = (GetCallStatusOperation)operation;
            // An identify request from the device starts identification only if it is not already
            // running.
            if (!IdentificationRunning && op.Status)
            {
                IdentifyMySelf(true);
            }

            return true;
        }

        private bool UpdateGetNetworkSettingsOperationHandler(Operation operation)
        {
            GetNetworkSettingsOperation op = (GetNetworkSettingsOperation)operation;


            return Network.UpdateNetworkSettings(op);
        }

        private bool UpdateMacAddressOperationHandler(Operation operation)
        {
            if (!(operation is UpdateMacAddressOperation))
            {
                return true;
            }

            // PhysicalAddress.Parse is given an upper-cased string. Input it cannot parse throws
            // out of this handler.
            MacAddress.UpdateRemoteState(PhysicalAddress.Parse(((UpdateMacAddressOperation)operation).MacAddress.ToUpper()));
            OnPropertyChanged(nameof(MacAddress));

            return true;
        }

        private bool UpdateMaxOutputVoltageOperationHandler(Operation operation)
        {
            GetMaxOutputVoltageOperation op = (GetMaxOutputVoltageOperation)operation;
            foreach (QuattroCanaliNonDSPChannel ch in Channels)
            {
                ch.UpdateMaxOutputVoltageOperationHandler(op);
            }

            return true;
        }

        private bool UpdateMetersOperationHandler(Operation operation)
        {
            UpdateMetersOperation op = (UpdateMetersOperation)operation;
            foreach (QuattroCanaliNonDSPChannel ch in Channels)
            {
                ch.UpdateMeterOperationHandler(op);
            }

            return true;
        }

        private bool UpdateMuteOperationHandler(Operation operation)
        {
            UpdateMuteOperation op = (UpdateMuteOperation)operation;
            foreach (QuattroCanaliNonDSPChannel ch in Channels)
            {
                ch.UpdateMuteOperationHandler(op);
            }

            return true;
        }

        private bool UpdateNameOperationHandler(Operation operation)
        {
            GetNameOperation op = (GetNameOperation)operation;
            return OnUpdateNameOperation(op);
        }

        private bool UpdateOnOffOperationHandler(Operation operation)
        {
            GetOnOffOperation op = (GetOnOffOperation)operation;
            // Both the editable and the remote state are written. This stops a device-reported
            // on/off from being seen as a pending local edit.
            DesiredStandby.EditableState = !op.OnOff;
            DesiredStandby.UpdateRemoteState(!op.OnOff);
            return true;
        }

        private bool UpdateRailsOperationHandler(Operation operation)
        {
            UpdateRailsOperation op = (UpdateRailsOperation)operation;

            int targetIndex;
            // Each rails command covers one channel pair. Index 0 selects the rail for channels 1
            // and 2, and index 2 the rail for 3 and 4. Any other command, or a missing rail,
            // returns false.
            if (op.Command is Get12ChRailsValuesCommand)
            {
                targetIndex = 0;
            }
            else if (op.Command is Get34ChRailsValuesCommand)
            {
                targetIndex = 2;
            }
            else
            {
                return false;
            }

            RailsContainer rail = Rails.FirstOrDefault(x => x.RailsChannelsIndex.Contains(targetIndex));
            if (rail == null)
            {
                return false;
            }

            rail.UpdateRailsState(op);
            return true;
        }

        private bool UpdateStatusOperationHandler(Operation operation)
        {
            UpdateChannelStatusOperation op = (UpdateChannelStatusOperation)operation;
            foreach (QuattroCanaliNonDSPChannel ch in Channels)
            {
                ch.UpdateStatusOperationHandler(op);
            }

            return true;
        }

        #endregion Initialization

        #region Internal Methods

        /// <summary>
        /// Adds a new child to this Entity.
        /// </summary>
        /// <param name="child">the child.</param>
        protected void AddChild(IComponentContainer child)
        {
            m_children.Add(child);
        }

        /// <summary>
        /// Registers a new model to this Entity.
        /// </summary>
        /// <param name="component">the child.</param>
        protected void AddComponent(IComponent component)
        {
            m_components.Add(component);
        }

        /// <summary>
        /// Creates the name component.
        /// </summary>
        protected override RemoteableComponent.WithCommand<string> CreateNameComponent()
        {
            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Model;
            return new RemoteableComponent.WithCommand<string>(
                this,
                model.GetStateDetails<StateDetails<string>>(DeviceNameStateDescriptor.Instance),
                value =>
                {
                    InvokeCommand(new Common.QuattroCanaliNonDSP.Commands.SetNameCommand(value), m_invokeDelay);
                },
                IsNotInitializing,
                "name");
        }

        /// <summary>
        /// Dispose all components of the entity.
        /// </summary>
        protected override void DisposeComponents()
        {
            //Network
            Network.AddressingMode.PropertyChanged -= networkComponent_PropertyChanged;
            Network.IPAddress.PropertyChanged -= networkComponent_PropertyChanged;
            Network.NetworkGateway.PropertyChanged -= networkComponent_PropertyChanged;
            Network.SubnetMask.PropertyChanged -= networkComponent_PropertyChanged;

            //Timers
            m_storeTimer.Dispose();
            m_storeNetworkTimer.Dispose();

            // The wrappers are disposed after the base components, and the timers before both. A
            // timer firing late is then ignored by armTimer, or hits no store.
            base.DisposeComponents();

            disposeComponentsWrappers();
        }

        /// <summary>
        /// Gets the Operation Children of this device
        /// </summary>
        /// <returns>Children .</returns>
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            return m_children;
        }

        /// <summary>
        /// Gets the Components of this device
        /// </summary>
        /// <returns>Components .</returns>
        protected override IEnumerable<IComponent> GetComponents()
        {
            return m_components;
        }

        /// <summary>
        /// Gets the module description.
        /// </summary>
        protected override string GetContainerDescription()
        {
            return "Quattrocanali series";
        }

        /// <summary>
        /// Gets the module name.
        /// </summary>
        protected override string GetContainerName()
        {
            return "Quattrocanali";
        }

        /// <summary>
        /// Returns the device initialization command
        /// </summary>
        protected override Command GetInitializationCommand()
        {
            // The first state read after linking covers name, on/off, channel status, attenuation,
            // mutes, firmware, MAC, generic status, max output voltage and network. The
            // per-channel reads are sized by the model's channel count.
            return new AggregatedCommand(
                new GetNameCommand(),
                new GetOnOffCommand(),
                new GetChannelStatusCommand(((BaseNcanaliNoDspModel)Model).HowManyChannels),
                new GetAttenuationCommand(((BaseNcanaliNoDspModel)Model).HowManyChannels),
                new GetMuteCommand(((BaseNcanaliNoDspModel)Model).HowManyChannels),
                new GetFirmwareInfoCommand(),
                new GetMacAddressCommand(),
                new GetGenericStatusCommand(),
                new GetMaxOutputVoltageCommand(((BaseNcanaliNoDspModel)Model).HowManyChannels),
                new GetNetworkSettingsCommand());
        }

        /// <summary>
        /// Finds the components which need the module to be updated and collects them into a Command.
        /// </summary>
        protected override Command GetRealignCommand()
        {
            // Nothing is batched here. Each remoteable component is asked to resynchronize itself,
            // and null is returned as the realign command.
            foreach (IRemoteableComponent component in FindComponents<IRemoteableComponent>())
            {
                component.RequestSynchronize();
            }

            return null;
        }

        /// <summary>
        /// Instantiates the Components of this device
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            AddComponent(RemoteableName);

            MacAddress = new RemoteComponent<PhysicalAddress>(
                this,
                new StateDetails<PhysicalAddress>(PhysicalAddress.None));
            AddComponent(MacAddress);

            Temperature = new RemoteComponent<double>(this,
                new NumericalStateDetails(
                    minimum: 10,
                    minimumWarning: 10,
                    maximumWarning: 100,
                    decimalDigits: 0,
                    unitMeasure: UnitMeasure.Celsius),
                nameof(Temperature));
            Temperature.PropertyChanged += Temperature_PropertyChanged;

            // Starts at -1 within a range of -1 to 1000.
            TemperaturePercentage = new RemoteComponent<int>(this, new RangedStateDetails<int>(-1, -1, 1000),
                nameof(TemperaturePercentage));

            HeatSinkTemperature = new RemoteComponent<double>(this,
                new NumericalStateDetails(
                    minimum: 10,
                    minimumWarning: 10,
                    maximumWarning: 100,
                    decimalDigits: 0,
                    unitMeasure: UnitMeasure.Celsius));
            Trasf1Temperature = new RemoteComponent<double>(this,
                new NumericalStateDetails(
                    minimum: 10,
                    minimumWarning: 10,
                    maximumWarning: 100,
                    decimalDigits: 0,
                    unitMeasure: UnitMeasure.Celsius));
            Trasf2Temperature = new RemoteComponent<double>(this,
                new NumericalStateDetails(
                    minimum: 10,
                    minimumWarning: 10,
                    maximumWarning: 100,
                    decimalDigits: 0,
                    unitMeasure: UnitMeasure.Celsius));
            Ch12Temperature = new RemoteComponent<double>(this,
                new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 10, 10, 100, 0,
                    UnitMeasure.Celsius));
            Ch34Temperature = new RemoteComponent<double>(this,
                new NumericalStateDetails(ModuleTemperatureStateDescriptor.Instance, 10, 10, 100, 0,
                    UnitMeasure.Celsius));
            MCUTemperature = new RemoteComponent<double>(this,
                new NumericalStateDetails(
                    minimum: 10,
                    minimumWarning: 10,
                    maximumWarning: 100,
                    decimalDigits: 0,
                    unitMeasure: UnitMeasure.Celsius));
            AddComponent(Temperature);
            AddComponent(HeatSinkTemperature);
            AddComponent(Trasf1Temperature);
            AddComponent(Trasf2Temperature);
            AddComponent(Ch12Temperature);
            AddComponent(Ch34Temperature);
            AddComponent(MCUTemperature);

            FanSpeed = new RemoteComponent<double>(this, new StateDetails<double>(0));
            AddComponent(FanSpeed);

            MainsV_Aux = new RemoteComponent<double>(this, new StateDetails<double>(0));
            // Reported under the name "MainsVoltage", which the MainsVoltage property exposes.
            MainsV = new RemoteComponent<double>(this,
                new NumericalStateDetails(
                    maximum: 400,
                    minimum: 0,
                    maximumWarning: 1500,
                    unitMeasure: UnitMeasure.Volt),
                    "MainsVoltage");
            AddComponent(MainsV_Aux);
            AddComponent(MainsV);

            Mode2OhmEnableStatus = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
            AddComponent(Mode2OhmEnableStatus);

            IsGlobalVAuxFault = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
            IsGlobalTempPSFault = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
            IsGlobalFanFault = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
            IsGlobalOverTempFault = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
            AddComponent(IsGlobalVAuxFault);
            AddComponent(IsGlobalTempPSFault);
            AddComponent(IsGlobalFanFault);
            AddComponent(IsGlobalOverTempFault);

            MainsStatus = new RemoteComponent<MainsStatus>(this, new StateDetails<MainsStatus>(Audio.Common.QuattroCanaliNonDSP.MainsStatus.Mains120V));
            AddComponent(MainsStatus);

            Ready = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
            AddComponent(Ready);

            // Standby is the inverse of on/off. Setting standby true sends SetOnOff(false) after a
            // 1 s delay. The command is gated by IsNotInitializing.
            DesiredStandby = new RemoteableComponent.WithCommand<bool>(this, new BooleanStateDetails(false), value => InvokeCommand(new SetOnOffCommand(!value), TimeSpan.FromMilliseconds(1000)), IsNotInitializing, "Standby");
            DesiredStandby.PropertyChanged += DesiredStandby_PropertyChanged;
            AddComponent(DesiredStandby);
        }

        protected override void OnLinked(string entityId, string communicationId, string protocolId, bool linkActive)
        {
            base.OnLinked(entityId, communicationId, protocolId, linkActive);

            // The entity id is expected as two parts separated by '|', with the serial second. Any
            // other form leaves the serial unchanged.
            var ids = entityId.Split('|');
            if (ids.Length == 2)
            {
                SetSerial(ids[1]);
            }
        }

        /// <summary>
        /// Is called after the Name has been got from the DSP.
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        protected virtual bool OnUpdateNameOperation(GetNameOperation operation)
        {
            // If the device has no stored name, the local name is put into the editable state. A
            // later synchronize can then push it to the device.
            if (string.IsNullOrEmpty(operation.Name))
            {
                RemoteableName.EditableState = Name;
            }
            else
            {
                RemoteableName.UpdateRemoteState(operation.Name);
            }

            return true;
        }

        /// <summary>
        /// Registers the operations handled by this module.
        /// </summary>
        protected void RegisterOperations()
        {
            //Below a list of the operations supported. To be extended for your needs

            Register(typeof(UpdateMetersOperation), UpdateMetersOperationHandler);
            Register(typeof(UpdateChannelStatusOperation), UpdateStatusOperationHandler);
            Register(typeof(GetNameOperation), UpdateNameOperationHandler);
            Register(typeof(GetAttenuationOperation), UpdateAttenuationOperationHandler);
            Register(typeof(GetMaxOutputVoltageOperation), UpdateMaxOutputVoltageOperationHandler);
            Register(typeof(ReportAccept), HandleReportAcceptedOperationHandler);
            Register(typeof(AggregatedOperation), OnAggregatedOperation);
            Register(typeof(GetFirmwareInfoOperation), UpdateFirmwareInfoOperationHandler);
            Register(typeof(UpdateMacAddressOperation), UpdateMacAddressOperationHandler);
            Register(typeof(UpdateMuteOperation), UpdateMuteOperationHandler);
            Register(typeof(UpdateGenericStatusOperation), UpdateGenericStatusOperationHandler);
            Register(typeof(UpdateRailsOperation), UpdateRailsOperationHandler);
            Register(typeof(GetOnOffOperation), UpdateOnOffOperationHandler); // Same as Standby, Different class in firmware
            Register(typeof(GetCallStatusOperation), UpdateGetCallStatusOperationHandler);
            Register(typeof(GetNetworkSettingsOperation), UpdateGetNetworkSettingsOperationHandler);
        }

        #endregion Internal Methods

        #region Alarms

        /// <summary>
        /// Collection of available alarms on this Entity.
        /// </summary>
        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            // An over-temperature fault is raised at warning severity, while the other global
            // faults use the default bool evaluator.
            yield return new AlarmSentry(IsGlobalOverTempFault, AlarmSentry.BoolEvaluatorWarning,
                LocalizationManager.GetResource(TextKeysQuattroNdsp.TempAmpAlarm));

            yield return new AlarmSentry(IsGlobalTempPSFault, AlarmSentry.BoolEvaluator,
                LocalizationManager.GetResource(TextKeysQuattroNdsp.TempPsFault));

            yield return new AlarmSentry(IsGlobalFanFault, AlarmSentry.BoolEvaluator,
                LocalizationManager.GetResource(TextKeysQuattroNdsp.FanFault));

            yield return new AlarmSentry(IsGlobalVAuxFault, AlarmSentry.BoolEvaluator,
                LocalizationManager.GetResource(TextKeysQuattroNdsp.VauxFault));

            // The thresholds here are inclusive at 75 °C, unlike TempState, so 75.0 raises a
            // Warning while TempState still reports Normal. At 85 °C and above the severity is
            // Alarm.
            yield return new AlarmSentry(Temperature, (obj) =>
                {
                    double value = (double)obj;
                    if (value >= TEMP_PROTECTION_MED_CELSIUS && value < TEMP_PROTECTION_HIGH_CELSIUS)
                    {
                        return AlarmSeverity.Warning;
                    }

                    if (value >= TEMP_PROTECTION_HIGH_CELSIUS)
                    {
                        return AlarmSeverity.Alarm;
                    }

                    return AlarmSeverity.NoAlarm;
                },
                LocalizationManager.GetResource(TextKeysQuattroNdsp.TempAmpAlarm));

            foreach (QuattroCanaliNonDSPChannel channel in Channels)
            {
                // A protection fault and a rail voltage fault on the same channel share one alarm
                // entry.
                yield return new AlarmSentry(new[] { channel.IsFault, channel.IsVRailFault },
                    AlarmSentry.ArrayBoolEvaluator,
                    string.Format(LocalizationManager.GetResource(TextKeysQuattroNdsp.ChannelProtectionAlarm),
                        channel.GlobalIndexForUser));

                yield return new AlarmSentry(channel.ClippingStatus, AlarmSentry.BoolEvaluator,
                    string.Format(LocalizationManager.GetResource(TextKeysQuattroNdsp.ChannelClipping),
                        channel.GlobalIndexForUser));
            }
        }

        #endregion Alarms

        #region Helpers

        /// <summary>
        /// Returns true if the current module is not initializing. We use this function in the remoteable components so we avoid to send
        /// an item command to the device before we have correctly gone through the initialization phase.
        /// </summary>
        public virtual bool IsNotInitializing()
        {
            return !IsInitializing;
        }

        /// <summary>
        /// Updates the available port protocols.
        /// </summary>
        public void UpdateAvailablePortProtocols()
        {
            // Runs on a task instead of in the event handler. It uses RecursiveInvokeContextKey,
            // the key StartNewRecursive takes, so the work runs in that context.
            Task.Factory.StartNewRecursive(() =>
            {
                NetworkRouting netMode = Network.AddressingMode.RemoteState.ToNetworkRouting();
                IPAddress ip, mask, gateway;
                switch (netMode)
                {
                    // With DHCP the device's own IP settings do not apply. The address it is being
                    // reached at is used instead, falling back to Any, and the mask and gateway
                    // are left as Any.
                    case NetworkRouting.DynamicIp:
                    {
                        ip = CommunicationAddress?.Address as IPAddress ?? IPAddress.Any;
                        gateway = IPAddress.Any;
                        mask = IPAddress.Any;

                        break;
                    }

                    default:
                        ip = Network.IPAddress.RemoteState;
                        mask = Network.SubnetMask.RemoteState;
                        gateway = Network.NetworkGateway.RemoteState;
                        break;
                }

                // A new dictionary is assigned every time. The property setter compares
                // references, so PropertyChanged fires on every update.
                AvailablePortProtocols = new Dictionary<PortProtocol, PortProtocolFeatures>
                {
                    {
                        PortProtocol.Tcp, new PortProtocolFeatures(
                            new NetInterfaceSettings(netMode, ip, mask, gateway, dns: null),
                            false, true)
                    }
                };
            }, RecursiveInvokeContextKey);
        }

        /// <summary>
        /// Force a Networking setting refresh
        /// </summary>
        public void RefreshNetworkingInfos()
        {
            Operation o;
            InvokeCommandSynchronous(new GetNetworkSettingsCommand(), out o);
        }

        /// <summary>
        /// Sets the network IP configuration.
        /// </summary>
        /// <param name="protocol">The protocol port / interface.</param>
        /// <param name="netInterfaceSettings">The network interface settings to be applied.</param>
        /// <returns>true if configuration was queued successfully; false otherwise.</returns>
        public bool SetIPConfiguration(PortProtocol protocol, NetInterfaceSettings netInterfaceSettings)
        {
            // Only TCP is configurable on this device; any other protocol is refused with false.
            if (protocol != PortProtocol.Tcp)
            {
                return false;
            }

            return Network.SetIPConfiguration(netInterfaceSettings);
        }

        /// <summary>
        /// Disables the signal generator.
        /// </summary>
        public void DisableSignalGenerator()
        {
            //no implementation for this product family
        }

        /// <summary>
        /// Enables the signal generator.
        /// </summary>
        public void EnableSignalGenerator()
        {
            //no implementation for this product family
        }

        /// <summary>
        /// Sets a new Signal gain.
        /// </summary>
        /// <param name="value"></param>
        public void SetSignalGain(double value)
        {
            //no implementation for this product family
        }

        #endregion Helpers
    }
}
