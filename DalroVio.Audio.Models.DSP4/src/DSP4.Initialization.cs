/*
 * Builds the child entities of a DSP4 device, hooks their property-change events so that derived
 * overall properties and wrappers are refreshed, and defines the device's initialization exchange.
 * GetInitializationCommand builds one aggregated request that reads device, input, output-channel
 * and group data. ValidateInitializeCommandResult rejects the reply if it contains a ReportReject.
 * OnInitializationStarted resets the error flag and the group and filter operation lists.
 * OnInitializationSucceeded walks GroupsOperations, then sends group data for every associated
 * slot and erases the unused slots in one aggregated command.
 */
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Common.DSP4.Commands.Input;
using DalroVio.Audio.Common.DSP4.Commands.Output;
using DalroVio.Audio.Common.DSP4.Commands.PreOutput;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Models.DSP4.InputEqualizer;
using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Network;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalroVio.Audio.Models.DSP4
{
    public partial class DSP4
    {
        #region Entities Creation Code

        /// <summary>
        /// OutputVoltageLevel, GlobalHeadroom and GainReduction are built from
        /// Modules[0].Channels[0], so Modules must exist before them. These three are created only
        /// while null, so a repeated call keeps the existing instances.
        /// </summary>
        private void InitializeChildren()
        {
            //DO NOT CHANGE ORDER (GPS must be before MAIN)
            GPS = new GPS(this);
            Accelerometer = new Accelerometer(this);
            // Two modules, with indexes 0 and 1.
            Modules = new DSP4Module[] { new DSP4Module(this, 0), new DSP4Module(this, 1) };
            Network = new NetworkBoard(this);
            // Three analog and three digital inputs, each indexed 0 to 2.
            AnalogInputs = new AnalogInput[] { new AnalogInput(this, 0), new AnalogInput(this, 1), new AnalogInput(this, 2) };
            DigitalInputs = new DigitalInput[] { new DigitalInput(this, 0), new DigitalInput(this, 1), new DigitalInput(this, 2) };
            PreOutputEqualizer = new DSP4PreOutputEqualizer() { GlobalIndex = 0 };
            PreOutputEqualizer.Initialize(this);
            // Each handler below filters on the property name, so only specific changes raise the
            // dependent overall properties.
            PreOutputEqualizer.PhaseReverse.PropertyChanged += PhaseReverse_PropertyChanged;
            PreOutputEqualizer.Mute.PropertyChanged += OnMutePropertyChanged;
            PreOutputEqualizer.Gain.PropertyChanged += PreOutputEqualizerGain_PropertyChanged;
            PreOutputEqualizer.PropertyChanged += PreOutputEqualizer_PropertyChanged;
            PreOutputEqualizer.GroupMute.PropertyChanged += OnGroupMutePropertyChanged;
            PreOutputEqualizer.Mute.PropertyChanged += OnMutePropertyChanged;
            InputEqualizer = new DSP4InputEqualizer() { GlobalIndex = 0 };
            InputEqualizer.Initialize(this);
            InputEqualizer.Delay.PropertyChanged += OnDelayePropertyChanged;
            InputEqualizer.Gain.PropertyChanged += OnInputGainPropertyChanged;
            if(OutputVoltageLevel == null)
            {
                OutputVoltageLevel = new RemoteComponent<double>(this, Modules[0].Channels[0].VOut.StateDetails, null);
            }
            if (GlobalHeadroom == null)
            {
                GlobalHeadroom = new RemoteComponent<double>(this, Modules[0].Channels[0].TotalHeadroom.StateDetails, null);
            }
            if (GainReduction == null)
            {
                GainReduction = new RemoteComponent<double>(this, Modules[0].Channels[0].TotalLimiterGainReduction.StateDetails, null);
            }
            // A visibility change on any channel of either module rebuilds the mute wrappers.
            foreach (DSP4Module module in Modules)
            {
                foreach (DSP4Channel ch in module.Channels)
                {
                    ch.ChannelVisibility.PropertyChanged += ChannelVisibility_PropertyChanged;
                }
            }

            // All four network settings share one handler. UpdateAvailablePortProtocols then runs
            // once so the protocol list is set before any change arrives.
            Network.AddressingMode.PropertyChanged += networkComponent_PropertyChanged;
            Network.StaticIPAddress.PropertyChanged += networkComponent_PropertyChanged;
            Network.StaticGateway.PropertyChanged += networkComponent_PropertyChanged;
            Network.StaticSubnetMask.PropertyChanged += networkComponent_PropertyChanged;
            UpdateAvailablePortProtocols();
        }

        /// <summary>
        /// Recomputes protocols only when a component's RemoteState changes; other property
        /// changes, such as edits to the editable value, are ignored.
        /// </summary>
        private void networkComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RemoteState")
            {
                UpdateAvailablePortProtocols();
            }
        }

        /// <summary>
        /// Rebuilds the tune/system-test mute wrappers first and then the main mute wrappers.
        /// </summary>
        private void ChannelVisibility_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                initializeTuneSystemTestMutesWrappers();
                initializeMainMutesWrappers();
            }
        }

        private void PhaseReverse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                OnPropertyChanged(nameof(OverallGroupPolarity));
            }
        }

        private void PreOutputEqualizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Uses Contains rather than equality, so any property name that includes
            // GroupsOutputAttenuation raises both OverallGroupGain and OverallGain.
            if (e.PropertyName.Contains("GroupsOutputAttenuation"))
            {
                OnPropertyChanged(nameof(OverallGroupGain));
                OnPropertyChanged(nameof(OverallGain));
            }
        }

        private void PreOutputEqualizerGain_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditableState")
            {
                OnPropertyChanged(nameof(OverallGain));
            }
        }

        protected override bool ValidateInitializeCommandResult(Operation operation)
        {
            // Casts to AggregatedOperation to match the AggregatedCommand built in
            // GetInitializationCommand. Initialization counts as valid only when no ReportReject
            // is found.
            return !((AggregatedOperation)operation).Contains<ReportReject>(null);
        }
        #endregion
        #region Initialization Code

        protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
        {
            // The base handler runs before the group data below is built and sent.
            base.OnInitializationSucceeded(args, wasDesynchronized);

            foreach (var curCmd in GroupsOperations)
            {
                // Only enabled, non-null operations are handled, and only while not realigning.
                // The retrieved entity is discarded, so only the call's side effects matter.
                if (curCmd != null && !this.IsRealigning && curCmd.Enable)
                {
                    TryRetrieveEntity(curCmd, out var ent);
                }
            }

            List<Command> commands = new List<Command>();
            // One flag for each of the eight device group slots; a true flag marks a slot that an
            // associated group uses.
            var groupFlags = new bool[8];
            for (int i = 0; i < 8; i++)
            {
                groupFlags[i] = false;
            }
            foreach (var kvp in m_GroupsAssociationTable)
            {
                if (kvp.Key is IBasicGroup basicGroup)
                {
                    ushort id = kvp.Value;
                    // The association value indexes groupFlags directly, so it must lie in 0 to 7.
                    groupFlags[id] = true;
                    IAdvancedGroup advancedGroup = (kvp.Key as IAdvancedGroup);
                    bool isAdvanced = advancedGroup != null;
                    // A basic group sends its ProvideGain as gain1 and 0 as gain2. An advanced
                    // group sends 0 as gain1 and its equalizer gain as gain2, plus its equalizer
                    // delay. For example, an advanced group with equalizer gain -3 yields
                    // SetGain1Group(0) and SetGain2Group(-3).
                    double gain1 = (isAdvanced) ? 0 : basicGroup.ProvideGain.EditableState;
                    double gain2 = (isAdvanced) ? advancedGroup.Equalizer.Gain.EditableState : 0;
                    commands.Add(new SetGroupData(id, basicGroup.Id, true, isAdvanced, basicGroup.Name));
                    commands.Add(new SetGain1Group(gain1, id));
                    commands.Add(new SetGroupMute(basicGroup.Mute.EditableState, id));
                    commands.Add(new SetGain2Group(gain2, id));
                    if (isAdvanced)
                    {
                        commands.Add(new SetDelayGroup(advancedGroup.Equalizer.Delay.EditableState, id));

                    }
                }
            }
            // Slots no group claimed are erased. If only ids 0 and 2 are associated, slots 1 and 3
            // to 7 get six EraseGroupStruct commands.
            for (uint i = 0; i < 8; i++)
            {
                if (!groupFlags[i])
                {
                    commands.Add(new EraseGroupStruct(i));
                }
            }
            // All group commands are sent together. The import flag is then cleared and a Modules
            // change is raised.
            InvokeCommand(new AggregatedCommand(commands.ToArray()));
            m_isImportingPaw = false;
            OnPropertyChanged(nameof(Modules));
        }

        public bool IsNotInitializing()
        {
            return !this.IsInitializing;
        }
        protected override void OnInitializationStarted(InitializationStartedEventArgs args)
        {
            // IsInError is cleared before the base handler runs. The two lists are then replaced,
            // so operations gathered in an earlier initialization do not carry over.
            IsInError = false;
            base.OnInitializationStarted(args);

            FiltersOperations = new List<UpdateGetDSP4GroupFilter>();
            GroupsOperations = new List<UpdateGetGroupStruct>();
        }

        protected override Command GetInitializationCommand()
        {
            // The request holds 14 fixed reads, 7 commands for each of the 4 output channels, 10
            // group filter reads and 8 group struct reads, 60 commands in all.
            List<Command> commands = new List<Command>()
            {
                new GetUserAreaPresetHeader(),
                new GetPresetData(),
                new GetAccelerometerData(),
                new GetSerial(),
                new GetMacAddress(),
                new GetNetworkParametersData(),
                new GetStatusAndLocking(),
                new GetSystemParametersData(),
                new GetInputChannel(),
                new GetPreOutEq(PresetNumberEnum.Current),
                new GetFirmwareInfo(),
                new GetSettings(),
                new GetPreOutputParametricFilters(PresetNumberEnum.Current),
                new GetName()
            };

            //Output Channels
            for (int i = 0; i < 4; i++)
            {
                // The loop index is cast through byte to a DSPChannelIdentifier, giving channels 0
                // to 3.
                DSPChannelIdentifier chId = (DSPChannelIdentifier)((byte)i);
                commands.Add(new GetOutputChannel(PresetNumberEnum.Current, chId));
                commands.Add(new DalroVio.Audio.Common.DSP4.Commands.Output.Channel.GetCustomFilters(PresetNumberEnum.Current, chId));
                commands.Add(new DalroVio.Audio.Common.DSP4.Commands.Output.Channel.GetChannelDelay(PresetNumberEnum.Current, chId));
                // Unlike the reads around it, this command sets the channel's gain2 to 1 for the
                // current preset during initialization.
                commands.Add(new DalroVio.Audio.Common.DSP4.Commands.Output.Channel.SetChannelGain2(PresetNumberEnum.Current, chId, 1));
                commands.Add(new DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PowerLimiter.GetPowerLimiter(PresetNumberEnum.Current, chId));
                commands.Add(new DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PeakLimiter.GetPeakLimiter(PresetNumberEnum.Current, chId));
                commands.Add(new DalroVio.Audio.Common.DSP4.Commands.Output.Channel.GetOutputDampingValues(PresetNumberEnum.Current, chId));
            }

            //Group Filters
            for (uint i = 0; i < 10; i++)
            {
                // Ten group filter slots are read, while the group struct loop below covers eight
                // slots, matching the eight groupFlags entries.
                commands.Add(new GetGroupFilters(i));
            }
            for (uint i = 0; i < 8; i++)
            {
                commands.Add(new GetGroupStruct(i));
            }
            return new AggregatedCommand(commands.ToArray());
        }

        #endregion
    }
}
