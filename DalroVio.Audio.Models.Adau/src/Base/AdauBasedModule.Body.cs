using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.Adau;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.Base;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Security;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// One Adau DSP module of an Adau entity: its input equalizers and output channels (as many as its
    /// architecture gives), the module-wide components, the stored preset image and the locking state.
    /// </summary>
    public partial class AdauBasedModule : IModule, ISupportChannelsLinking, ISupportCurrentPresetId, ISimpleLockableComponentContainer, IAccessManagedObject
    {
        #region Constants

        /// <summary>
        /// Where the preset image holds the preset name (the aux header's name field) and how long it is.
        /// </summary>
        private const int PRESET_NAME_OFFSET = (int)Addresses.PresetAuxHeaderNameOFFS;
        private const int PRESET_NAME_LENGTH = 30;

        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200.0);

        #endregion

        #region Fields

        private readonly SimpleObservableCollection<AdauBasedChannel> m_Channels = new SimpleObservableCollection<AdauBasedChannel>();
        private readonly SimpleObservableCollection<AdauBasedInputEqualizer> m_InputEqualizers = new SimpleObservableCollection<AdauBasedInputEqualizer>();
        private ModuleMemorySlot[] m_MemorySlots = new ModuleMemorySlot[0];
        private AdauBasedConfig m_Architecture;
        private LockingType m_Locking;
        private bool m_ModuleIsReconfiguring;
        private bool m_AreChannelsLinked;
        private bool m_AreChannelsLinkable;
        private FirmwareVersion m_FirmwareVersion = FirmwareVersion.Empty;
        private byte[] m_RawDefinitionTableData;
        private Dictionary<AdauBasedInputEqualizer, IGroup[]> m_LatestGroups = new Dictionary<AdauBasedInputEqualizer, IGroup[]>();

        #endregion

        #region Construction

        public AdauBasedModule(AdauBasedConfig architecture)
            : base(null, null, null)
        {
            m_Architecture = architecture;
        }

        /// <summary>
        /// Attaches the module to its device and builds its components, its input equalizers and its
        /// channels for the architecture it was created with.
        /// </summary>
        internal void _Initialize(AdauBased device, int index)
        {
            SetParent(device);
            Index = index;

            var model = (IComponentAwareEntityModel)device.Model;

            Mute = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<BooleanStateDetails>(MuteAllChannelsStateDescriptor.Instance),
                value => Device.InvokeCommand(new DalroVio.Audio.Common.Adau.Commands.SetMuteCommand((uint)Index, value), m_InvokeDelay), nameof(Mute));
            OnOff = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(OnOffHardwareStateDescriptor.Instance), nameof(OnOff));
            VExtState = new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(VExtState));
            Temperature = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ModuleTemperatureStateDescriptor.Instance), nameof(Temperature));
            TempValue = new RemoteComponent<TempValueEnum>(this, new StateDetails<TempValueEnum>(TempValueEnum.Normal), nameof(TempValue));
            TempProtection = new RemoteComponent<TempProtection>(this, new StateDetails<TempProtection>(DalroVio.Audio.Common.Adau.TempProtection.None), nameof(TempProtection));
            MonoMix = new RemoteableComponent.WithCommand<bool>(this, new StateDetails<bool>(false),
                value => InvokeUiDspSetCommands(new DalroVio.Audio.Common.Adau.Commands.UI.SetMonoMixUiParameters((uint)Index, value, UiParameters.GetUiAreaOffset(ProcessingBlocks.MonoMix, 0)),
                                                new DalroVio.Audio.Common.Adau.Commands.DSP.SetMonoMixDspParameters((uint)Index, value, DefinitionTableInfo)), nameof(MonoMix));
            InputRouting = new RemoteableComponent.WithCommand<ModuleInputSource>(this, model.GetStateDetails<DalroVio.Audio.Components.Details.EnumerableStateDetails<ModuleInputSource>>(InputRoutingStateDescriptor.Instance),
                value => InvokeUiDspSetCommands(new DalroVio.Audio.Common.Adau.Commands.UI.SetInputRoutingUiParameters((uint)Index, value, UiParameters.GetUiAreaOffset(ProcessingBlocks.InputRouting, 0)),
                                                new DalroVio.Audio.Common.Adau.Commands.DSP.SetInputSourceDspParameters((uint)Index, value, DefinitionTableInfo)), nameof(InputRouting));
            ActivePreset = new RemoteComponent<int>(this, new StateDetails<int>(0), nameof(ActivePreset));
            ActivePresetName = new RemoteComponent<string>(this, model.GetStateDetails<StateDetails<string>>(ActivePresetNameStateDescriptor.Instance), nameof(ActivePresetName));
            ActivePresetData = new RemoteableComponentByteArray(this, model.GetStateDetails<StateDetails<byte[]>>(ActivePresetDataStateDescriptor.Instance));
            UiParametersData = new RemoteComponentByteArray(this, new StateDetails<byte[]>(new byte[0]), nameof(UiParametersData));
            Locker = new LockerComponent<ushort>(this, model.GetStateDetails<StateDetails<ushort>>(GeneralLockCodeStateDescriptor.Instance));

            foreach (var component in new IComponent[] { Mute, OnOff, VExtState, Temperature, TempValue, TempProtection, MonoMix, InputRouting, ActivePreset, ActivePresetName, ActivePresetData, UiParametersData, Locker })
            {
                AddComponent(component);
            }

            UiParametersData.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IRemoteComponent.RemoteState) && UiParametersData.RemoteState is { Length: > 0 } data)
                {
                    UiParameters.CheckUiParametersSize();
                    if (UiParameters.Decode(data, 0, data.Length, out _))
                    {
                        UpdateUiParameters(UiParameters);
                    }
                }
            };

            m_MemorySlots = device.Model.DeviceFamily.MemorySlots.Select(slot => new ModuleMemorySlot(this, slot)).ToArray();

            BuildChannels(GetInputsOutputs(m_Architecture));
        }

        #endregion

        #region Properties

        public AdauBased Device => (AdauBased)GetParent();

        public int Index { get; private set; }

        public int IndexforUser => Index + 1;

        /// <summary>
        /// Whether the slot of the preset running on this module is locked.
        /// </summary>
        public bool CurrentSlotIsLocked => Device.PresetIsLocked(Index, DalroVio.Audio.Entities.Presets.Constants.CURRENT_PRESET);

        public uint MyId => (uint)Index;

        public AdauBasedConfig Architecture => m_Architecture;

        public SimpleObservableCollection<AdauBasedChannel> Channels => m_Channels;

        public SimpleObservableCollection<AdauBasedInputEqualizer> InputEqualizers => m_InputEqualizers;

        /// <summary>
        /// The OttoCanali amplifier routes its inputs and drives a mute LED and a GPIO controller per
        /// channel.
        /// </summary>
        public bool AutoKinelli => Device is OttoCanaliAmp;

        public IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> DefinitionTableInfo { get; private set; }

        public IDictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>> AvailabilityTableInfo { get; private set; }

        /// <summary>
        /// The settings image of this module (one record for each possible input and output, GPIO
        /// records on the OttoCanali amplifier).
        /// </summary>
        public UiParameters UiParameters { get; private set; }

        public RemoteableComponent.WithCommand<bool> Mute { get; private set; }
        public RemoteComponent<bool> OnOff { get; private set; }
        public RemoteComponent<bool> VExtState { get; private set; }
        public RemoteComponent<double> Temperature { get; private set; }
        /// <summary>
        /// The temperature level the status reports (normal, warning, limit, critical).
        /// </summary>
        public RemoteComponent<TempValueEnum> TempValue { get; private set; }
        public RemoteComponent<TempProtection> TempProtection { get; private set; }
        public RemoteableComponent.WithCommand<bool> MonoMix { get; private set; }
        public RemoteableComponent.WithCommand<ModuleInputSource> InputRouting { get; private set; }
        public RemoteComponent<int> ActivePreset { get; private set; }
        public RemoteComponent<string> ActivePresetName { get; private set; }
        public RemoteableComponentByteArray ActivePresetData { get; private set; }
        public RemoteComponentByteArray UiParametersData { get; private set; }
        public LockerComponent<ushort> Locker { get; private set; }

        public bool PresetDataAlreadyImportedAtDeviceLevel { get; set; }

        public LockingType Locking
        {
            get => m_Locking;
            set
            {
                if (m_Locking != value)
                {
                    m_Locking = value;
                    OnPropertyChanged(nameof(Locking));
                }
            }
        }

        /// <summary>
        /// True while the channel set is rebuilt for another architecture; the settings read back
        /// meanwhile are taken as editable values.
        /// </summary>
        public bool ModuleIsReconfiguring => m_ModuleIsReconfiguring;

        public FirmwareVersion FirmwareVersion => m_FirmwareVersion;

        public bool ImpedanceIsLearning => Channels.Any(channel => channel.ImpedanceIsLearning);

        public event ReconfiguredEventDelegate Reconfigured;

        #endregion

        #region Architecture

        private static Pair<int, int> GetInputsOutputs(AdauBasedConfig config)
        {
            var index = (int)config;
            // Configurations outside the table (amplifier, bridged, series...) keep every input and
            // output until the preset's definition table narrows them.
            return index >= 0 && index < AdauBasedArchitecture.InputsOutputs.Count
                       ? AdauBasedArchitecture.InputsOutputs[index]
                       : AdauBasedArchitecture.MaxInputsOutputs;
        }

        /// <summary>
        /// Sets the architecture. With <paramref name="rebuild"/> the inputs and outputs are rebuilt when
        /// their counts differ from the new architecture's, and Reconfigured is raised.
        /// </summary>
        private void SetConfig(AdauBasedConfig config, bool rebuild)
        {
            m_Architecture = config;
            OnPropertyChanged(nameof(Architecture));

            if (!rebuild)
            {
                return;
            }

            var inputsOutputs = GetInputsOutputs(config);
            if (inputsOutputs.First == InputEqualizers.Count && inputsOutputs.Second == Channels.Count)
            {
                return;
            }

            m_ModuleIsReconfiguring = true;
            try
            {
                BuildChannels(inputsOutputs);
            }
            finally
            {
                m_ModuleIsReconfiguring = false;
            }

            Reconfigured?.Invoke(this);
        }

        private void BuildChannels(Pair<int, int> inputsOutputs)
        {
            if (m_AreChannelsLinked)
            {
                SetChannelsLinkedState(false);
            }

            foreach (var channel in m_Channels.ToArray())
            {
                RemoveChild(channel);
                m_Channels.Remove(channel);
            }

            foreach (var equalizer in m_InputEqualizers.ToArray())
            {
                RemoveChild(equalizer);
                m_InputEqualizers.Remove(equalizer);
            }

            UiParameters = new UiParameters(AdauBasedArchitecture.MaxInputsOutputs.First, AdauBasedArchitecture.MaxInputsOutputs.Second,
                                            AutoKinelli ? inputsOutputs.Second : 0);

            for (var i = 0; i < inputsOutputs.First; i++)
            {
                var equalizer = new AdauBasedInputEqualizer(i);
                equalizer.Initialize(this);
                AddChild(equalizer);
                m_InputEqualizers.Add(equalizer);
            }

            for (var i = 0; i < inputsOutputs.Second; i++)
            {
                AdauBasedChannel channel = AutoKinelli ? new AdauBasedChannelMeter() : new AdauBasedChannel();
                m_Channels.Add(channel);
                channel._Initialize(this, i);
                AddChild(channel);
            }

            OnPropertyChanged(nameof(InputEqualizers));
            SignalEvaluateChannelsLinkableState();
        }

        #endregion

        #region Definition table

        private static bool IsBlockAvailable(DSPProcessingBlocks block, ChannelIdentifier channel,
                                             IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> definitionTable)
            => definitionTable.TryGetValue(block, out var channels) && channels.ContainsKey(channel);

        private static void SafeAdd(IDictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>> table,
                                    ProcessingBlocks block, ChannelIdentifier channel, AvailabilityTableParameter parameter)
        {
            if (!table.TryGetValue(block, out var channels))
            {
                table[block] = channels = new Dictionary<ChannelIdentifier, AvailabilityTableParameter>();
            }

            channels[channel] = parameter;
        }

        private IEnumerable<T> FindChildren<T>() where T : IComponentContainer => this.FindChildren<T>(null);

        /// <summary>
        /// Takes the definition table of the preset the device runs (read with the current preset) and
        /// sets the architecture, the filters and which blocks exist from it.
        /// </summary>
        public bool UpdateAvailabilityTable(byte[] rawDefinitionTableData)
        {
            m_RawDefinitionTableData = rawDefinitionTableData;
            return UpdateDT(rawDefinitionTableData, true, AdauBased.m_InputDelayTable, AdauBased.m_OutputDelayTable);
        }

        /// <summary>
        /// Applies the last definition table again (after a channel's status was set), keeping the
        /// filter counts.
        /// </summary>
        public void RefreshUIFromDefinitionTable()
        {
            if (m_RawDefinitionTableData == null)
            {
                return;
            }

            UpdateDT(m_RawDefinitionTableData, false, AdauBased.m_InputDelayTable, AdauBased.m_OutputDelayTable);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Sends an edit to the device: the DSP write and, when given, the settings-image write that keeps
        /// the edit across a power cycle. Edits arriving within the invoke delay replace each other.
        /// </summary>
        public void InvokeUiDspSetCommands(BaseSetUiParameters uiCommand, BaseSetDspParameters dspCommand, bool force = false)
        {
            var device = Device;
            if (device == null || m_ModuleIsReconfiguring)
            {
                return;
            }

            Command command = uiCommand == null ? dspCommand : new AggregatedCommand(dspCommand, uiCommand);
            device.InvokeCommand(command, m_InvokeDelay, true, force);
        }

        public bool IsNotInitializing()
        {
            return Device.IsNotInitializing();
        }

        internal IEnumerable<Command> _GetRealignSubCommands()
        {
            foreach (var command in GenerateDspParametrsList())
            {
                yield return command;
            }

            foreach (var channel in Channels)
            {
                foreach (var command in channel._GetRealignSubCommands())
                {
                    yield return command;
                }
            }
        }

        internal void _OnLinkDown()
        {
            foreach (var component in new IRemoteComponent[] { Mute, OnOff, VExtState, Temperature, TempValue, TempProtection, MonoMix, InputRouting, ActivePreset, ActivePresetName })
            {
                component.InvalidateRemoteState();
            }

            foreach (var channel in Channels)
            {
                channel._OnLinkDown();
            }
        }

        #endregion

        #region Operation handlers

        public void UpdateDeviceStatusOperationHandler(UpdateDeviceStatusOperation operation)
        {
            Mute.UpdateRemoteState(operation.IsMuteOn);

            var parameters = operation.OperativeParameters;
            if (parameters == null)
            {
                return;
            }

            Temperature.UpdateRemoteState(parameters.Temp);
            TempValue.UpdateRemoteState(parameters.Temp);
            VExtState.UpdateRemoteState(parameters.VExtState);
            ActivePreset.UpdateRemoteState(parameters.ActivePreset);

            // The status carries the readings of the first two output channels.
            var impedances = new[] { parameters.Imp1, parameters.Imp2 };
            var currents = new[] { parameters.Irms1, parameters.Irms2 };
            for (var i = 0; i < Math.Min(2, Channels.Count); i++)
            {
                Channels[i]._UpdateRmsImpStatus(currents[i], impedances[i]);
            }
        }

        public void UpdateUpdatePowerSupplyStatusOperationHandler(UpdatePowerSupplyStatusOperation operation)
        {
            OnOff.UpdateRemoteState(operation.IsPowerOn);
        }

        public void UpdateUpdateFirmwareInfoOperationHandler(UpdateFirmwareInfoOperation operation)
        {
            m_FirmwareVersion = ((AdauBasedModel)Device.Model).ParseFirmwareVersion(operation.FirmwareInfo.Trim('\0'));
            OnPropertyChanged(nameof(FirmwareVersion));
        }

        public void UpdateMuteSwOperationHandler(UpdateMuteSwOperation operation)
        {
            Mute.UpdateRemoteState(operation.IsMuteOn);
        }

        public void UpdateVUMeterOperationHandler(UpdateVUMeterOperation operation)
        {
            var meters = Channels.OfType<AdauBasedChannelMeter>().ToArray();
            if (meters.Length > 0)
            {
                meters[0]._UpdateVuMeterStatus(operation.VMeter1, operation.IMeter1);
            }

            if (meters.Length > 1)
            {
                meters[1]._UpdateVuMeterStatus(operation.VMeter2, operation.IMeter2);
            }
        }

        /// <summary>
        /// A rejected command of this module: the channels it concerned take back the device's values.
        /// </summary>
        internal bool _ReportRejectOperationHandler(ReportReject operation)
        {
            if (operation.Command is DalroVio.Audio.Common.Adau.Commands.BaseCommand command && command.ModuleId != Index)
            {
                return false;
            }

            var handled = false;
            foreach (var channel in Channels)
            {
                handled |= channel._ReportRejectOperationHandler(operation);
            }

            return handled;
        }

        #endregion

        #region Preset image

        /// <summary>
        /// Copies <paramref name="data"/> into the image at <paramref name="offset"/>; data reaching past
        /// the image's end is not written.
        /// </summary>
        private void WriteData(byte[] destination, int offset, byte[] data)
        {
            var count = Math.Min(data.Length, destination.Length - offset);
            if (count > 0)
            {
                Array.Copy(data, 0, destination, offset, count);
            }
        }

        /// <summary>
        /// Writes the preset name (ASCII, padded with spaces, cut at the field's length) into the image.
        /// </summary>
        public void UpdatePresetNameInBinary(byte[] binaryData, string name)
        {
            var field = Encoding.ASCII.GetBytes((name ?? string.Empty).PadRight(PRESET_NAME_LENGTH, ' '));
            WriteData(binaryData, PRESET_NAME_OFFSET, field.Take(PRESET_NAME_LENGTH).ToArray());
        }

        /// <summary>
        /// Reads the preset name from the image.
        /// </summary>
        public string GetActivePresetName(byte[] binaryData)
        {
            if (binaryData == null || binaryData.Length < PRESET_NAME_OFFSET + PRESET_NAME_LENGTH)
            {
                return string.Empty;
            }

            return Encoding.ASCII.GetString(binaryData, PRESET_NAME_OFFSET, PRESET_NAME_LENGTH).TrimEnd(' ', '\0');
        }

        /// <summary>
        /// Stores in the last two bytes, little-endian, the CRC-16 (seed 0) of every byte before them: the
        /// check PresetEntry.ValidatePresetData makes.
        /// </summary>
        public void UpdateCRCInBinary(byte[] binaryData)
        {
            if (binaryData.Length < 2)
            {
                return;
            }

            var crc = CRC16.Compute(0, binaryData.Take(binaryData.Length - 2).ToArray());
            binaryData[binaryData.Length - 2] = (byte)crc;
            binaryData[binaryData.Length - 1] = (byte)(crc >> 8);
        }

        /// <summary>
        /// Rebuilds the stored preset image from the module's current settings.
        /// </summary>
        public void UpdateBinaryData(StatusOperation operation, bool considerGroupParams)
        {
            ActivePresetData.EditableState = GetUpdatedBinaryData(operation, considerGroupParams);
        }

        /// <summary>
        /// The input delays of the high DSP's delay block: one for each input. <paramref name="delay"/>
        /// (when not negative) stands for the edited equalizer's delay; the others take their editable
        /// delay. A single input gives its delay to both.
        /// </summary>
        internal void GetHighDspDelayValues(int index, double delay, out double first, out double second)
        {
            double DelayOf(int i) => i == index && delay >= 0 ? delay : InputEqualizers[i].Delay.EditableState;

            first = InputEqualizers.Count > 0 ? DelayOf(0) : 0;
            second = InputEqualizers.Count > 1 ? DelayOf(1) : first;
        }

        #endregion

        #region Locking

        /// <summary>
        /// The lock state read with the preset: the channels' lock codes follow the module's locker.
        /// </summary>
        public void UpdateRemotelyLockedStatus()
        {
            foreach (var channel in Channels)
            {
                if (Locker.IsLocked && !channel.ChannelLockCode.IsLocked)
                {
                    channel.ChannelLockCode.Lock(Locker.GetCode());
                }
                else if (!Locker.IsLocked && channel.ChannelLockCode.IsLocked)
                {
                    channel.ChannelLockCode.Unlock(channel.ChannelLockCode.EditableState);
                }
            }
        }

        #endregion

        #region Groups

        public void SaveLatestGroupsInfo()
        {
            m_LatestGroups = InputEqualizers.ToDictionary(equalizer => equalizer, equalizer => equalizer.Groups.ToArray());
        }

        public void DisconnectGroupAssignments()
        {
            foreach (var equalizer in InputEqualizers)
            {
                equalizer.Groups.Clear();
            }
        }

        public void RestoreLatestGroupsInfo()
        {
            foreach (var pair in m_LatestGroups)
            {
                if (!InputEqualizers.Contains(pair.Key))
                {
                    continue;
                }

                foreach (var group in pair.Value.Where(group => !pair.Key.Groups.Contains(group)))
                {
                    pair.Key.Groups.Add(group);
                }
            }

            m_LatestGroups.Clear();
        }

        /// <summary>
        /// The groups of each input equalizer, by the equalizer's index.
        /// </summary>
        public BaseStatus GetGroupsStatus()
        {
            var status = new BaseStatus { Id = StatusHelper.GetContainerFullName(this) };
            foreach (var equalizer in InputEqualizers)
            {
                status.Registry[$"InputEqualizer_{equalizer.Index}"] = equalizer.Groups.Select(group => group.Id).ToArray();
            }

            return status;
        }

        /// <summary>
        /// Puts each input equalizer back into the groups the status names, among the groups its
        /// equalizers or the device's groupables already know.
        /// </summary>
        public void SetGroupsStatus(BaseStatus status)
        {
            var knownGroups = Device.Groupables.SelectMany(groupable => groupable.Groups).Distinct().ToArray();
            foreach (var equalizer in InputEqualizers)
            {
                if (!status.Registry.TryGetValue($"InputEqualizer_{equalizer.Index}", out var value) || value is not Guid[] ids)
                {
                    continue;
                }

                foreach (var group in knownGroups.Where(group => ids.Contains(group.Id) && !equalizer.Groups.Contains(group)))
                {
                    equalizer.Groups.Add(group);
                }
            }
        }

        #endregion

        #region Channels linking

        public bool AreChannelsLinked => m_AreChannelsLinked;

        /// <summary>
        /// The first two channels can be linked when both exist and their output equalizers hold as
        /// many filters.
        /// </summary>
        public bool AreChannelsLinkable => m_AreChannelsLinkable;

        public void SignalEvaluateChannelsLinkableState()
        {
            var linkable = Channels.Count >= 2
                           && Channels[0].OutputEqualizer != null && Channels[1].OutputEqualizer != null
                           && Channels[0].OutputEqualizer.Layer.Filters.Count == Channels[1].OutputEqualizer.Layer.Filters.Count;

            if (!linkable && m_AreChannelsLinked)
            {
                SetChannelsLinkedState(false);
            }

            if (m_AreChannelsLinkable != linkable)
            {
                m_AreChannelsLinkable = linkable;
                OnPropertyChanged(nameof(AreChannelsLinkable));
            }
        }

        public void SetChannelsLinkedState(bool link)
        {
            if (link == m_AreChannelsLinked || link && !m_AreChannelsLinkable)
            {
                return;
            }

            if (link)
            {
                Channels[0].LinksComponents(Channels[1], true);
            }
            else
            {
                Channels[0].UnlinksComponents();
                Channels[1].UnlinksComponents();
            }

            m_AreChannelsLinked = link;
            OnPropertyChanged(nameof(AreChannelsLinked));
        }

        public void ResetLinkState()
        {
            SetChannelsLinkedState(false);
        }

        #endregion

        #region Impedance

        public void ImpedanceStartLearning()
        {
            foreach (var channel in Channels)
            {
                channel.ImpedanceIsLearning = true;
            }

            OnPropertyChanged(nameof(ImpedanceIsLearning));
        }

        #endregion

        #region IAccessManagedObject

        public string AclObjectId => "MODULE" + Index;

        public string ObjectDescription => "Module " + IndexforUser;

        public IAccessManagedObject AclParent => Device as IAccessManagedObject;

        #endregion

        #region ComponentContainer

        protected override string GetContainerName() => "Module " + IndexforUser;

        protected override string GetContainerDescription() => "The adau-based DSP module";

        #endregion
    }
}
