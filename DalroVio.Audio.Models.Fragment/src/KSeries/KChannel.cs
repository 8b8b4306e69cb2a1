/*
 * Models one amplifier channel inside a K-series module: it exposes the channel's remote readings
 * and its editable settings as components, and sends setting changes to the parent amplifier. Data
 * comes in three ways: meter, status and voltage operations update the remote states, and
 * OnLinkDown invalidates them. Each setting command sends one SetKParameters command with the
 * settings of both channels of the module, so a change on one channel resends its sibling's
 * current values. Groups get the lowest free slot in m_GroupsAssociationTable, and any change to a
 * group's name, gain or mute rewrites that group's record through the amplifier. GetStatus and
 * SetStatus round-trip the settings and the reference impedance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Audio.Methods;
using DalroVio.Audio.Models.Base;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Converters;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.FastSerialization;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Audio.Models.Components.Converters;
using IRackableChannel = DalroVio.Entities.IRackableChannel;
using IRackableModule = DalroVio.Entities.IRackableModule;
using IComponent = DalroVio.Entities.Components.IComponent;
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.KSeries
{
    public class KChannel : AttenuableChannel, IRackableChannel, IProvideMeters, IProvideSignalPresence, ISupportWsMute, IProvideOutputMute, IProvideId
    {
        /// <summary>
        /// The id is the channel's GlobalIndex cast to uint.
        /// </summary>
        public uint MyId { get => ((uint)GlobalIndex); }
        /// <summary>
        /// LoadImpedance readings equal to this value are left out of the ReferenceLoadImpedance
        /// mean by its filter callback.
        /// </summary>
        private const double IMPEDANCE_UNKNOWN_VALUE = 655.35;
        public IRemoteComponent<double> VoltageMeter => OutputVoltage;
        public IRemoteComponent<double> CurrentMeter => OutputCurrent;

        public IEditableComponent<bool> ProvideOutMute => Mute;

        /// <summary>
        /// Maps each group this channel belongs to onto the slot number it uses on the device.
        /// OnAssignedToGroup adds entries, OnUnassignedFromGroup removes them, and the values are
        /// sent as the active slot list.
        /// </summary>
        private readonly ThreadSafeDictionary<IGroup, ushort> m_GroupsAssociationTable;
        /// <summary>
        /// Set when a status operation has been applied. It is read only in the time-based branch
        /// of OnUpdateStatusOperation, which runs only when GetMaximumRefreshDelay returns a value.
        /// </summary>
        private DateTime m_LastRefresh;
        /// <summary>
        /// Set when a ReferenceLoadImpedance computation starts, so that OnUpdateStatusOperation
        /// can end it once ComputationDelay has passed.
        /// </summary>
        private DateTime m_ReferenceLoadImpedanceStartTime;

        bool IRackableChannel.IsAvailable => true;

        public RemoteComponent<int> OutputCurrentLevel { get; private set; }
        public RemoteableComponent.WithCommand<bool> ClipLimiterEnable { get; private set; }
        public RemoteableComponent.WithCommand<bool> GateEnable { get; private set; }
        public RemoteComponent<bool> Idle { get; private set; }
        public RemoteableComponent.WithCommand<double> InputGain { get; private set; }
        public RemoteComponent<double> LoadImpedance { get; private set; }
        public RemoteBasedMeanComponent ReferenceLoadImpedance { get; private set; }
        public RemoteableComponent.WithCommand<double> MaxOutputVoltage { get; private set; }
        public RemoteComponent<double> PositiveBusVoltage { get; private set; }
        public RemoteComponent<double> NegativeBusVoltage { get; private set; }
        public RemoteComponent<double> OutputCurrent { get; private set; }
        public RemoteComponent<double> OutputVoltage { get; private set; }

        /// <summary>
        /// Same component as VoltageMeter.
        /// </summary>
        public IRemoteComponent<double> MeterMeasure => OutputVoltage;

        RemoteComponent<bool> IProvideSignalPresence.SignalPresence => this.SignalPresence;

        public KChannel()
        {
            m_GroupsAssociationTable = new ThreadSafeDictionary<IGroup, ushort>();
        }

        /// <summary>
        /// Subscribed to each basic group and to that group's gain and mute components. An
        /// EditableState change comes from the gain or mute component, so the group is found as its
        /// parent. A Name change comes from the group itself. Any other property is ignored, and
        /// SaveGroupOnBoard writes nothing for a group that has no slot.
        /// </summary>
        public void OnGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IGroup groupToSave = null;
            if (e.PropertyName.Equals("EditableState"))
            {
                groupToSave = ((IComponent)sender).ParentOrDefault<IGroup>();
            }
            else if (e.PropertyName.Equals("Name"))
            {
                groupToSave = (IGroup)sender;
            }
            if (groupToSave != null)
            {
                SaveGroupOnBoard(groupToSave);
            }
        }

        /// <summary>
        /// Scales the raw level by the top of OutputCurrent's range and by the conversion factor.
        /// Example: level 128 of maxLevel 255 with Maximum 20 and Factor 1 gives 20 × 128 / 255 ≈
        /// 10.04. The division is done in double, so a maxLevel of zero yields infinity or NaN
        /// rather than an exception.
        /// </summary>
        private double ComputeOutputCurrent(int level, int maxLevel)
        {
            NumericalStateDetailsWithConversionFactor details = (NumericalStateDetailsWithConversionFactor)OutputCurrent.StateDetails;
            return ((RangedStateDetails<double>)details).Maximum * (((double)level) / maxLevel) * details.Factor;
        }

        /// <summary>
        /// Unlike current, voltage is scaled by the device-reported MaxOutputVoltage.RemoteState,
        /// not by a range maximum. Example: level 100 of maxLevel 200 with a remote maximum of 70
        /// and Factor 1 gives 35.
        /// </summary>
        private double ComputeOutputVoltage(int level, int maxLevel)
        {
            NumericalStateDetailsWithConversionFactor details = (NumericalStateDetailsWithConversionFactor)OutputVoltage.StateDetails;
            return ((double)level) / maxLevel * MaxOutputVoltage.RemoteState * details.Factor;
        }

        private IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

        /// <summary>
        /// With null the time-based refresh never triggers, so status settings are applied only
        /// when the amplifier's counter check passes.
        /// </summary>
        private static TimeSpan? GetMaximumRefreshDelay() => null;

        /// <summary>
        /// Forwards to the virtual hook so that subclasses can change the locking decision; the
        /// default accepts it.
        /// </summary>
        internal bool _UpdateGeneralLockingOperationHandler(Common.Operations.PresetLocking.UpdateGeneralLocking operation) => OnUpdateGeneralLockingOperation (operation);

        /// <summary>
        /// Yields the base components first, then the twelve components of this channel. These
        /// properties are null until InitializeComponents has run.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (IComponent component in GetBaseComponents()) {
                yield return component;
            }
            yield return ClipLimiterEnable;
            yield return GateEnable;
            yield return Idle;
            yield return InputGain;
            yield return LoadImpedance;
            yield return MaxOutputVoltage;
            yield return NegativeBusVoltage;
            yield return OutputCurrentLevel;
            yield return PositiveBusVoltage;
            yield return OutputCurrent;
            yield return OutputVoltage;
            yield return ReferenceLoadImpedance;
        }

        /// <summary>
        /// For a basic group, packs its id, name, mute and attenuation. The attenuation is the
        /// negated gain, so a gain of -6 is sent as 6. Any other kind of group produces an empty
        /// collection.
        /// </summary>
        protected virtual GroupParametersCollection GetGroupParameters(IGroup group)
        {
            GroupParametersCollection value = new GroupParametersCollection();
            if (group is IBasicGroup basicGroup) {
                value.Id = basicGroup.Id;
                value.Name = basicGroup.Name;
                value.Mute = basicGroup.Mute.EditableState;
                value.OutputAttenuation = (byte)(-((IProvideGain)basicGroup).ProvideGain.EditableState);
            }
            return value;
        }

        /// <summary>
        /// Sends every occupied slot, in the table's enumeration order.
        /// </summary>
        protected virtual GroupsParametersCollection GetGroupsParameters()
        {
            return new GroupsParametersCollection {
                ActiveSlots = m_GroupsAssociationTable.Values.ToArray()
            };
        }

        /// <summary>
        /// Every setting command casts Module to KModule to read IdleTime, so any other module type
        /// is rejected at this point.
        /// </summary>
        protected override void Initialize()
        {
            if (!(Module is KModule))
                throw new InvalidOperationException("KChannel component container can be only used inside a KModule component container");
        }

        /// <summary>
        /// The base components are built first. All state details come from the amplifier model,
        /// looked up by descriptor.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            IComponentAwareEntityModel entityModel = Module.Amplifier.Model as IComponentAwareEntityModel;
            ClipLimiterEnable = new RemoteableComponent.WithCommand<bool>(
                container: this,
                stateDetails: entityModel.GetStateDetails<EnumerableStateDetails<bool>> (ClipLimiterEnableStateDescriptor.Instance),
                invokeCommand: value => {
                    // The device takes the settings of both channels in one command. This
                    // channel's slot gets the new value and the other slot keeps the sibling's
                    // current EditableState. Index 0 fills the first slot and any other index
                    // fills the second.
                    KChannel ch1 = (KChannel)Module.Channels[0], ch2 = (KChannel)Module.Channels[1];
                    bool ch1value, ch2value;
                    if (Index == 0) {
                        ch1value = value;
                        ch2value = ch2.ClipLimiterEnable.EditableState;
                    } else {
                        ch1value = ch1.ClipLimiterEnable.EditableState;
                        ch2value = value;
                    }
                    // Without a parent amplifier the command is dropped without an error.
                    KAmplifier amplifier = ParentOrDefault<KAmplifier>();
                    if (amplifier != null) {
                        // Arguments go in pairs per setting (input gain, clip limiter, gate, max
                        // output voltage), then the amplifier's mains current limit and the
                        // module's idle time.
                        amplifier.InvokeCommandAndUpdateCounter (new SetKParameters(
                            (byte)ch1.InputGain.EditableState,
                            (byte)ch2.InputGain.EditableState,
                            ch1value,
                            ch2value,
                            ch1.GateEnable.EditableState,
                            ch2.GateEnable.EditableState,
                            (byte)ch1.MaxOutputVoltage.EditableState,
                            (byte)ch2.MaxOutputVoltage.EditableState,
                            (byte)amplifier.MaxMainsCurrent.EditableState,
                            (ushort)((KModule)Module).IdleTime.EditableState
                        ));
                    }
                },
                commandName: "ClipLimiterEnable"                
            );
            // Same pattern as ClipLimiterEnable, with the new value placed in the gate pair.
            GateEnable = new RemoteableComponent.WithCommand<bool>(
                container: this,
                stateDetails: entityModel.GetStateDetails<EnumerableStateDetails<bool>>(GateEnableStateDescriptor.Instance),
                invokeCommand: value => {
                    KChannel ch1 = (KChannel)Module.Channels[0], ch2 = (KChannel)Module.Channels[1];
                    bool ch1value, ch2value;
                    if (Index == 0) {
                        ch1value = value;
                        ch2value = ch2.GateEnable.EditableState;
                    } else {
                        ch1value = ch1.GateEnable.EditableState;
                        ch2value = value;
                    }
                    KAmplifier amplifier = ParentOrDefault<KAmplifier>();
                    if (amplifier != null) {
                        amplifier.InvokeCommandAndUpdateCounter (new SetKParameters(
                            (byte)ch1.InputGain.EditableState,
                            (byte)ch2.InputGain.EditableState,
                            ch1.ClipLimiterEnable.EditableState,
                            ch2.ClipLimiterEnable.EditableState,
                            ch1value,
                            ch2value,
                            (byte)ch1.MaxOutputVoltage.EditableState,
                            (byte)ch2.MaxOutputVoltage.EditableState,
                            (byte)amplifier.MaxMainsCurrent.EditableState,
                            (ushort)((KModule)Module).IdleTime.EditableState
                        ));
                    }
                },
                commandName: "GateEnable"               
            );
            // Read-only; filled from the IsIdle flag of each status operation.
            Idle = new RemoteComponent<bool>(
                container: this,
                stateDetails: entityModel.GetStateDetails<EnumerableStateDetails<bool>>(IdleStateDescriptor.Instance),
                name: "Idle"
            );
            // Gains are sent as bytes, so any fractional part is truncated. The canActivateCommand
            // guard keeps the command from running while the channel is initializing.
            InputGain = new RemoteableComponent.WithCommand<double>(
                container: this,
                stateDetails: entityModel.GetStateDetails<EnumerableStateDetails<double>>(InputGainStateDescriptor.Instance),
                invokeCommand: value => {
                    KChannel ch1 = (KChannel)Module.Channels[0], ch2 = (KChannel)Module.Channels[1];
                    byte ch1value, ch2value;
                    if (Index == 0) {
                        ch1value = (byte)value;
                        ch2value = (byte)ch2.InputGain.EditableState;
                    } else {
                        ch1value = (byte)ch1.InputGain.EditableState;
                        ch2value = (byte)value;
                    }
                    KAmplifier amplifier = ParentOrDefault<KAmplifier>();
                    if (amplifier != null) {
                        amplifier.InvokeCommandAndUpdateCounter (new SetKParameters(
                            ch1value,
                            ch2value,
                            ch1.ClipLimiterEnable.EditableState,
                            ch2.ClipLimiterEnable.EditableState,
                            ch1.GateEnable.EditableState,
                            ch2.GateEnable.EditableState,
                            (byte)ch1.MaxOutputVoltage.EditableState,
                            (byte)ch2.MaxOutputVoltage.EditableState,
                            (byte)amplifier.MaxMainsCurrent.EditableState,
                            (ushort)((KModule)Module).IdleTime.EditableState
                        ));
                    }
                },
                canActivateCommand: IsNotInitializing,
                commandName: "Input Gain"               
            );
            // Raw impedance from each status. It is also the source that ReferenceLoadImpedance
            // averages.
            LoadImpedance = new RemoteComponent<double>(
                container: this,
                stateDetails: entityModel.GetStateDetails<NumericalStateDetails>(LoadImpedanceStateDescriptor.Instance),
                name: "LoadImpedance"
            );
            // A mean of the LoadImpedance readings that skips the unknown-value marker and
            // computes only while the amplifier link is active. OnUpdateStatusOperation starts and
            // stops it.
            ReferenceLoadImpedance = new RemoteBasedMeanComponent(
                container: this,
                stateDetails: entityModel.GetStateDetails<NumericalStateDetails>(ReferenceLoadImpedanceStateDescriptor.Instance),
                remote: LoadImpedance,
                filterCallback: value => value != IMPEDANCE_UNKNOWN_VALUE,
                canComputeCallback: () => {
                    KAmplifier amplifier = ParentOrDefault<KAmplifier>();
                    return amplifier != null && amplifier.IsLinkActive;
                }
            );
            // Same two-channel pattern; the new value goes into the max output voltage pair as a
            // byte.
            MaxOutputVoltage = new RemoteableComponent.WithCommand<double>(
                container: this,
                stateDetails: entityModel.GetStateDetails<NumericalChangeableStateDetails>(MaxOutputVoltageStateDescriptor.Instance),
                invokeCommand: value => {
                    KChannel ch1 = (KChannel)Module.Channels[0], ch2 = (KChannel)Module.Channels[1];
                    byte ch1value, ch2value;
                    if (Index == 0) {
                        ch1value = (byte)value;
                        ch2value = (byte)ch2.MaxOutputVoltage.EditableState;
                    } else {
                        ch1value = (byte)ch1.MaxOutputVoltage.EditableState;
                        ch2value = (byte)value;
                    }
                    KAmplifier amplifier = ParentOrDefault<KAmplifier>();
                    if (amplifier != null) {
                        amplifier.InvokeCommandAndUpdateCounter (new SetKParameters(
                            (byte)ch1.InputGain.EditableState,
                            (byte)ch2.InputGain.EditableState,
                            ch1.ClipLimiterEnable.EditableState,
                            ch2.ClipLimiterEnable.EditableState,
                            ch1.GateEnable.EditableState,
                            ch2.GateEnable.EditableState,
                            ch1value,
                            ch2value,
                            (byte)amplifier.MaxMainsCurrent.EditableState,
                            (ushort)((KModule)Module).IdleTime.EditableState
                        ));
                    }
                },
                commandName: "MaxOutputVoltage"               
            );
            NegativeBusVoltage = new RemoteComponent<double>(
                container: this,
                stateDetails: entityModel.GetStateDetails<NumericalStateDetails>(NegativeBusVoltageStateDescriptor.Instance),
                name: "NegativeBusVoltage"
            );
            // Raw current level from the meters. Its range maximum is also the divisor used to
            // turn it into OutputCurrent.
            OutputCurrentLevel = new RemoteComponent<int>(
                container: this,
                stateDetails: entityModel.GetStateDetails<DiscreteStateDetails>(OutputCurrentLevelStateDescriptor.Instance),
                name: "OutputCurrentLevel"
            );
            PositiveBusVoltage = new RemoteComponent<double>(
                container: this,
                stateDetails: entityModel.GetStateDetails<NumericalStateDetails>(PositiveBusVoltageStateDescriptor.Instance),
                name: "PositiveBusVoltage"
            );
            OutputCurrent = new RemoteComponent<double>(
                container: this,
                stateDetails: entityModel.GetStateDetails<NumericalStateDetails>(OutputCurrentStateDescriptor.Instance),
                name: "OutputCurrent"
            );
            OutputVoltage = new RemoteComponent<double>(
                container: this,
                stateDetails: entityModel.GetStateDetails<NumericalStateDetails>(OutputVoltageStateDescriptor.Instance),
                name: "OutputVoltage"
            );
            // Synchronization on an editable change is requested only when not initializing, so
            // values set during initialization do not ask for a resend.
            ClipLimiterEnable.RequestSynchronizeOnEditableStateChanging (IsNotInitializing);
            GateEnable.RequestSynchronizeOnEditableStateChanging (IsNotInitializing);
            InputGain.RequestSynchronizeOnEditableStateChanging (IsNotInitializing);
            MaxOutputVoltage.RequestSynchronizeOnEditableStateChanging (IsNotInitializing);
        }

        /// <summary>
        /// Picks the lowest free slot by walking the sorted occupied slots until a slot differs
        /// from its position. Example: occupied {0,1,3} stops at 2. Occupied {0,1,2} runs off the
        /// end and returns 3.
        /// </summary>
        protected override void OnAssignedToGroup(IGroup group)
        {
            base.OnAssignedToGroup(group);
            IList<ushort> slots = m_GroupsAssociationTable.Values.AsSortedList();
            ushort slot;
            for (slot = 0; slot < slots.Count; slot++) {
                if (slot != slots[slot]) {
                    break;
                }
            }
            m_GroupsAssociationTable[group] = slot;
            // These subscriptions make later name, gain or mute edits rewrite the group record
            // through OnGroupPropertyChanged.
            if (group is IBasicGroup basicGroup) {
                ((INotifyPropertyChanged)basicGroup).PropertyChanged += OnGroupPropertyChanged;
                ((INotifyPropertyChanged)((IProvideGain)basicGroup).ProvideGain).PropertyChanged += OnGroupPropertyChanged;
                ((INotifyPropertyChanged)basicGroup.Mute).PropertyChanged += OnGroupPropertyChanged;
            }
            // The group's record is written first, then the updated slot list.
            SaveGroupOnBoard(group);
            SaveGroupsOnBoard();
        }

        protected override GroupCollection OnCreateGroupCollection()
        {
            return new GroupCollection(this, 8);
        }

        /// <summary>
        /// The current level is reset to its default before being invalidated. The reference
        /// impedance computation is stopped, and every remote state is then marked invalid.
        /// </summary>
        protected override void OnLinkDown()
        {
            base.OnLinkDown();
            OutputCurrentLevel.UpdateRemoteState(OutputCurrentLevel.StateDetails.Default);
            ReferenceLoadImpedance.StopComputation(true);
            ClipLimiterEnable.InvalidateRemoteState();
            GateEnable.InvalidateRemoteState();
            Idle.InvalidateRemoteState();
            InputGain.InvalidateRemoteState();
            LoadImpedance.InvalidateRemoteState();
            MaxOutputVoltage.InvalidateRemoteState();
            NegativeBusVoltage.InvalidateRemoteState();
            OutputCurrentLevel.InvalidateRemoteState();
            PositiveBusVoltage.InvalidateRemoteState();
            OutputCurrent.InvalidateRemoteState();
            OutputVoltage.InvalidateRemoteState();
        }

        /// <summary>
        /// Sends the mute for this channel's identifier through the parent amplifier. Nothing is
        /// sent if there is none.
        /// </summary>
        protected override void OnResynchronizeMute(bool value)
        {
            KAmplifier amplifier = ParentOrDefault<KAmplifier>();
            if (amplifier != null) {
                amplifier.InvokeCommandAndUpdateCounter(new SetChannelMute(GetIdentifier(), value));
            }
        }

        /// <summary>
        /// The attenuation is cast to sbyte, which drops any fraction, so -12.7 becomes -12.
        /// </summary>
        protected override void OnResynchronizeOutputAttenuation(double value)
        {
            ((KAmplifier)Module.Amplifier).InvokeCommandAndUpdateCounter(new SetChannelOutputAttenuation(
                GetIdentifier(),
                (sbyte)value
            ));
        }

        /// <summary>
        /// The three handlers are removed before the base unassigns the group. The freed slot can
        /// then be reused by the next assignment. Only the slot list is resent, not the group's own
        /// record.
        /// </summary>
        protected override void OnUnassignedFromGroup(IGroup group)
        {
            if (group is IBasicGroup basicGroup) {
                ((INotifyPropertyChanged)basicGroup).PropertyChanged -= OnGroupPropertyChanged;                
                ((INotifyPropertyChanged)((IProvideGain)basicGroup).ProvideGain).PropertyChanged -= OnGroupPropertyChanged;                
                ((INotifyPropertyChanged)basicGroup.Mute).PropertyChanged -= OnGroupPropertyChanged;                
            }
            base.OnUnassignedFromGroup(group);
            m_GroupsAssociationTable.Remove(group);
            SaveGroupsOnBoard();
        }

        protected virtual bool OnUpdateGeneralLockingOperation(Common.Operations.PresetLocking.UpdateGeneralLocking operation)
        {
            return true;
        }

        /// <summary>
        /// Meter arrays are indexed by module and then by channel. OtherMeters carries the current
        /// level, and the voltage level is scaled against OutputVoltageLevel's range maximum. If
        /// the base rejects the operation, nothing here is touched.
        /// </summary>
        protected override bool OnUpdateMetersOperation(Common.Operations.UpdateMeters operation)
        {
            if (base.OnUpdateMetersOperation(operation)) {
                OutputCurrentLevel.UpdateRemoteState(operation.OtherMeters[Module.Index][Index]);
                OutputVoltage.UpdateRemoteState(ComputeOutputVoltage(operation.VoltageMeters[Module.Index][Index], ((IRangedStateDetails<int>)OutputVoltageLevel.StateDetails).Maximum));
                OutputCurrent.UpdateRemoteState(ComputeOutputCurrent(operation.OtherMeters[Module.Index][Index], ((IRangedStateDetails<int>)OutputCurrentLevel.StateDetails).Maximum));
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Idle, the reference computation and LoadImpedance are updated on every status. The
        /// remaining values wait for the refresh or counter check.
        /// </summary>
        protected override bool OnUpdateStatusOperation(Common.Operations.UpdateStatus operation)
        {
            AdvancedChannelStatus status = (AdvancedChannelStatus)operation.Status.Modules[Module.Index].Channels[Index];
            Idle.UpdateRemoteState(status.IsIdle);
            // While no valid reference exists, the first status starts the averaging and records
            // the time. Once ComputationDelay has passed, a later status ends it, so the mean
            // covers the readings taken in between.
            if (!ReferenceLoadImpedance.IsComputedStateValid) {
                if (!ReferenceLoadImpedance.IsComputing) {
                    ReferenceLoadImpedance.StartComputation();
                    m_ReferenceLoadImpedanceStartTime = DateTime.Now;
                } else if ((DateTime.Now - m_ReferenceLoadImpedanceStartTime) >= ReferenceLoadImpedanceStateDescriptor.Instance.ComputationDelay) {
                    ReferenceLoadImpedance.StopComputation(false);
                }
            }
            LoadImpedance.UpdateRemoteState(status.LoadImpedance);
            ushort counter;
            // Reads the counter under key 0 from the device status. A missing key gives null,
            // which is then passed to the amplifier's check.
            ushort? moduleCounter = ((AdvancedAudioDeviceStatus)(object)operation.Status).Counters.TryGetValue((byte)0, out counter) ? (ushort?)counter : null;
            TimeSpan? refreshDelay = GetMaximumRefreshDelay();
            // The editable settings and the base status are applied only when the time-based
            // refresh is due or the amplifier's counter check allows the change.
            if ((refreshDelay.HasValue && (DateTime.Now - m_LastRefresh) > refreshDelay.Value) || ((KAmplifier)Module.Amplifier)._CheckCanModify(moduleCounter)) {
                if (base.OnUpdateStatusOperation(operation)) {
                    m_LastRefresh = DateTime.Now;
                    // Without a signal, the level, voltage and current meters are reset to their
                    // defaults.
                    if (!status.IsSignalPresent) {
                        OutputCurrentLevel.UpdateRemoteState(OutputCurrentLevel.StateDetails.Default);
                        OutputVoltage.UpdateRemoteState(OutputVoltage.StateDetails.Default);
                        OutputCurrent.UpdateRemoteState(OutputCurrent.StateDetails.Default);
                    }
                    InputGain.UpdateRemoteState(status.InputGain);
                    ClipLimiterEnable.UpdateRemoteState(status.IsClipLimiterEnabled);
                    GateEnable.UpdateRemoteState(status.IsGateEnabled);
                    MaxOutputVoltage.UpdateRemoteState(status.MaximumOutputVoltage);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bus voltages are indexed by channel index alone, not by module.
        /// </summary>
        protected override bool OnUpdateVoltagesOperation(Common.Operations.UpdateVoltages operation)
        {
            if (base.OnUpdateVoltagesOperation(operation)) {
                VoltagesStatus status = operation.Status;
                PositiveBusVoltage.UpdateRemoteState(status.PositiveBusVoltages[Index]);
                NegativeBusVoltage.UpdateRemoteState(status.NegativeBusVoltages[Index]);
                return false;
            } else {
                return false;
            }
        }

        /// <summary>
        /// False for a group that has no slot in the table.
        /// </summary>
        protected bool TryGetGroupSlot(IGroup group, out ushort slot)
        {
            return m_GroupsAssociationTable.TryGetValue(group, out slot);
        }

        /// <summary>
        /// Writes under registry keys that the fallback branch of SetStatus reads back by the same
        /// names.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            BaseStatus status = base.GetStatus(operation);
            status.Registry["ReferenceLoadImpedance.IsComputedStateValid"] = ReferenceLoadImpedance.IsComputedStateValid;
            status.Registry["ReferenceLoadImpedance.ComputedState"] = ReferenceLoadImpedance.ComputedState;
            status.Registry["ClipLimiterEnable"] = ClipLimiterEnable.EditableState;
            status.Registry["GateEnable"] = GateEnable.EditableState;
            status.Registry["InputGain"] = InputGain.EditableState;
            status.Registry["MaxOutputVoltage"] = MaxOutputVoltage.EditableState;
            return status;
        }

        /// <summary>
        /// Groups that have no slot are skipped.
        /// </summary>
        public virtual void SaveGroupOnBoard(IGroup group)
        {
            if (TryGetGroupSlot(group, out var slot)) {
                ((KAmplifier)Module.Amplifier).SaveGroupOnBoard(GetIdentifier(), slot, GetGroupParameters(group));
            }
        }

        /// <summary>
        /// Sends only the slot list, not each group's parameters.
        /// </summary>
        public void SaveGroupsOnBoard()
        {
            SaveGroupsOnBoard(false);
        }

        public void SaveGroupsOnBoard(bool saveGroupsStates)
        {
            ((KAmplifier)Module.Amplifier).SaveGroupsOnBoard(GetIdentifier(), GetGroupsParameters());
            // With saveGroupsStates set, also rewrites the record of every group that holds a
            // slot.
            if (saveGroupsStates) {
                foreach (IGroup group in m_GroupsAssociationTable.Keys) {
                    SaveGroupOnBoard(group);
                }
            }
        }

        /// <summary>
        /// A null status returns right after the base call.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);
            if (status == null)
                return;
            // The buffer starts with a version byte. Version 1 adds a validity flag and a
            // reference impedance before the four settings (clip limiter, gate, input gain, max
            // output voltage), and version 0 holds only the settings. Any higher version, or a
            // value under this key that is not a byte array, leaves the settings unchanged.
            if (status.Registry.TryGetValue("bufkch", out object bufferKeyValue)) {
                if (bufferKeyValue is byte[] buffer) {
                    using (SerializationReader reader = new SerializationReader(buffer)) {
                        byte version = reader.ReadByte();
                        if (version <= 1) {
                            if (version == 1) {
                                bool computedState = reader.ReadBoolean();
                                double computedStateValue = reader.ReadDouble();
                                if (computedState) {
                                    ReferenceLoadImpedance.UpdateComputedState(computedStateValue);
                                }
                            }
                            ClipLimiterEnable.EditableState = reader.ReadBoolean();
                            GateEnable.EditableState = reader.ReadBoolean();
                            InputGain.EditableState = reader.ReadDouble();
                            MaxOutputVoltage.EditableState = reader.ReadDouble();
                        }
                        reader.Close();
                    }
                }
            } else {
                // Without the buffer key, reads the separate entries written by GetStatus. A
                // stored reference value is applied only if it was marked valid.
                bool computedState = (bool)status.Registry["ReferenceLoadImpedance.IsComputedStateValid"];
                double computedStateValue = (double)status.Registry["ReferenceLoadImpedance.ComputedState"];
                if (computedState) {
                    ReferenceLoadImpedance.UpdateComputedState(computedStateValue);
                }
                ClipLimiterEnable.EditableState = (bool)status.Registry["ClipLimiterEnable"];
                GateEnable.EditableState = (bool)status.Registry["GateEnable"];
                InputGain.EditableState = (double)status.Registry["InputGain"];
                MaxOutputVoltage.EditableState = (double)status.Registry["MaxOutputVoltage"];
            }
        }
    }
}
