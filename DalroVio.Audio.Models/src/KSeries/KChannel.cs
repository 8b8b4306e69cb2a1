/*
 * Models one output channel of a two-channel K-series amplifier module as a set of remote
 * components that mirror device state and can send edits back. Each edit of input gain, clip
 * limiter, gate or maximum output voltage sends one SetKParameters command. That command carries
 * the settings of both channels of the module, so the sibling channel's editable values are read
 * at send time. Periodic meter, status and voltage operations write measured values into the
 * remote components, and a status gate decides when device values may overwrite local edits. Group
 * membership is kept as a table of on-board slots that is pushed to the amplifier whenever groups
 * or their mute, gain or name change. Local edits are stored in the status registry as a versioned
 * buffer and restored from it.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.PresetLocking;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.KSeries
{
    public class KChannel : AttenuableChannel, IRackableChannel, IProvideMeters, IProvideSignalPresence, ISupportWsMute, IProvideOutputMute, Common.Interfaces.IProvideId
    {
        /// <summary>
        /// Passed to ReferenceLoadImpedance as the rejected value: its predicate returns false only
        /// for a LoadImpedance reading equal to this constant.
        /// </summary>
        const double IMPEDANCE_UNKNOWN_VALUE = 655.35;
        /// <summary>
        /// Stamped each time a status update passes the refresh gate and the base class accepts it;
        /// compared against GetMaximumRefreshDelay.
        /// </summary>
        DateTime m_LastRefresh;
        /// <summary>
        /// Start of the current reference load impedance computation; OnUpdateStatusOperation stops
        /// the computation once ComputationDelay has elapsed since this time.
        /// </summary>
        DateTime m_ReferenceLoadImpedanceStartTime;
        /// <summary>
        /// Maps each assigned group to its on-board slot number. OnAssignedToGroup gives each new
        /// group the lowest free slot, and the values are sent to the amplifier as the active slot
        /// list.
        /// </summary>
        readonly ThreadSafeDictionary<IGroup, ushort> m_GroupsAssociationTable;

        /// <summary>
        /// Exposes the channel's GlobalIndex as an unsigned identifier.
        /// </summary>
        public uint MyId => (uint)GlobalIndex;

        /// <inheritdoc/>
        public IRemoteComponent<double> VoltageMeter => OutputVoltage;

        /// <inheritdoc/>
        public IRemoteComponent<double> CurrentMeter => OutputCurrent;

        /// <summary>
        /// Output mute is the inherited Mute component, so mute edits go through
        /// OnResynchronizeMute.
        /// </summary>
        public IEditableComponent<bool> ProvideOutMute => Mute;

        bool IRackableChannel.IsAvailable => true;

        /// <summary>
        /// Only the group table is created here; components are built later in
        /// InitializeComponents, so they are null until then.
        /// </summary>
        public KChannel()
        {
            m_GroupsAssociationTable = new ThreadSafeDictionary<IGroup, ushort>();
        }

        /// <summary>
        /// Retrieves the OutputCurrentLevel based on an acceptable level (it could be a scaled level)
        /// </summary>
        /// <param name="level">Measured level</param>
        /// <param name="maxLevel">Maximum measurable level (it's a constant, it is based per amp definition)</param>
        /// <returns>OutputCurrentLevel</returns>
        double ComputeOutputCurrent(int level, int maxLevel)
        {
            // The cast requires OutputCurrent's state details to carry a conversion factor, even
            // though the model lookup in InitializeComponents asks for plain
            // NumericalStateDetails; other detail types throw InvalidCastException.
            var details = (NumericalStateDetailsWithConversionFactor)OutputCurrent.StateDetails;
            // Scales the component's configured maximum by the measured fraction and then by the
            // factor. For example, Maximum 40, level 256 of 1024 and Factor 1 give 40 × 0.25 × 1 =
            // 10.
            return (details.Maximum * (level / (double)maxLevel)) * details.Factor;
        }

        /// <summary>
        /// Retrieves the OutputVoltage based on an acceptable level (it could be a scaled level)
        /// </summary>
        /// <param name="level">Measured level</param>
        /// <param name="maxLevel">Maximum measurable level (it's a constant, it is based per amp definition)</param>
        /// <returns>OutputVoltage</returns>
        double ComputeOutputVoltage(int level, int maxLevel)
        {
            // Same cast requirement as ComputeOutputCurrent, applied to OutputVoltage.
            var details = (NumericalStateDetailsWithConversionFactor)OutputVoltage.StateDetails;
            // The full-scale voltage comes from the device-reported MaxOutputVoltage rather than a
            // fixed maximum. For example, level 512 of 1024 with a remote maximum of 100 and
            // Factor 1 yields 50.
            return (((level / (double)maxLevel) * MaxOutputVoltage.RemoteState) * details.Factor);
        }

        /// <summary>
        /// Retrieves a collection of all the base components.
        /// </summary>
        IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

        /// <summary>
        /// Returning null turns off the time-based branch of the refresh gate in
        /// OnUpdateStatusOperation, so only _CheckCanModify decides there.
        /// </summary>
        static TimeSpan? GetMaximumRefreshDelay() => null;

        /// <summary>
        /// Yields the base components first, reached through GetBaseComponents, and then the twelve
        /// components this channel adds.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in GetBaseComponents())
            {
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

        protected override void Initialize()
        {
            // The later (KModule)Module casts in the command lambdas rely on this check.
            if (!(Module is KModule))
            {
                throw new InvalidOperationException("KChannel component container can be only used inside a KModule component container");
            }
        }

        /// <summary>
        /// Each command lambda reads Module.Channels[0] and [1] as KChannel, so the module must
        /// hold two KChannel instances. Both channels' editable states are sent together because
        /// SetKParameters sets the pair at once.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Base components are created first, so inherited components such as Mute exist before
            // these are built.
            base.InitializeComponents();
            var model = (IComponentAwareEntityModel)Module.Amplifier.Model;
            // Index 0 is treated as the left channel: the new value goes into the left slot and
            // the right slot keeps the sibling's current editable state, and the reverse holds for
            // any other index.
            ClipLimiterEnable = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<EnumerableStateDetails<bool>>(ClipLimiterEnableStateDescriptor.Instance), value =>
            {
                bool
                    leftIsEnable = value,
                    rightIsEnable;

                var left = (KChannel)Module.Channels[0];
                var right = (KChannel)Module.Channels[1];

                if (Index == 0)
                    rightIsEnable = right.ClipLimiterEnable.EditableState;
                else
                {
                    rightIsEnable = value;
                    leftIsEnable = left.ClipLimiterEnable.EditableState;
                }

                // If there is no KAmplifier ancestor, the edit sends no command.
                var amp = this.ParentOrDefault<KAmplifier>();
                if (amp != null)
                    amp.InvokeCommandAndUpdateCounter(new SetKParameters((byte)left.InputGain.EditableState, (byte)right.InputGain.EditableState, leftIsEnable, rightIsEnable, left.GateEnable.EditableState, right.GateEnable.EditableState, (byte)left.MaxOutputVoltage.EditableState, (byte)right.MaxOutputVoltage.EditableState, (byte)amp.MaxMainsCurrent.EditableState, (ushort)((KModule)Module).IdleTime.EditableState));

            }, nameof(ClipLimiterEnable));
            // Follows the same left/right merge as ClipLimiterEnable, with the clip limiter values
            // read from both channels unchanged.
            GateEnable = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<EnumerableStateDetails<bool>>(GateEnableStateDescriptor.Instance), value =>
            {
                bool
                    leftIsEnable,
                    rightIsEnable = value;

                var left = (KChannel)Module.Channels[0];
                var right = (KChannel)Module.Channels[1];

                if (Index == 0)
                {
                    leftIsEnable = value;
                    rightIsEnable = right.GateEnable.EditableState;
                }
                else
                {
                    leftIsEnable = left.GateEnable.EditableState;
                    rightIsEnable = value;
                }

                var amp = this.ParentOrDefault<KAmplifier>();
                if (amp != null)
                    amp.InvokeCommandAndUpdateCounter(new SetKParameters((byte)left.InputGain.EditableState, (byte)right.InputGain.EditableState, left.ClipLimiterEnable.EditableState, right.ClipLimiterEnable.EditableState, leftIsEnable, rightIsEnable, (byte)left.MaxOutputVoltage.EditableState, (byte)right.MaxOutputVoltage.EditableState, (byte)amp.MaxMainsCurrent.EditableState, (ushort)((KModule)Module).IdleTime.EditableState));
            }, nameof(GateEnable));
            Idle = new (this, model.GetStateDetails<EnumerableStateDetails<bool>>(IdleStateDescriptor.Instance), nameof(Idle));
            // Values are truncated to byte for the command, so a fractional gain such as 12.7 is
            // sent as 12. Unlike the other commands, this one also receives an IsNotInitializing
            // condition.
            InputGain = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<EnumerableStateDetails<double>>(InputGainStateDescriptor.Instance), value =>
            {
                byte
                    leftValue = (byte)value,
                    rightValue;

                var left = (KChannel)Module.Channels[0];
                var right = (KChannel)Module.Channels[1];
                if (Index == 0)
                    rightValue = (byte)right.InputGain.EditableState;
                else
                {
                    leftValue = (byte)left.InputGain.EditableState;
                    rightValue = (byte)value;
                }

                var amp = this.ParentOrDefault<KAmplifier>();
                if (amp != null)
                    amp.InvokeCommandAndUpdateCounter(new SetKParameters(leftValue, rightValue, left.ClipLimiterEnable.EditableState, right.ClipLimiterEnable.EditableState, left.GateEnable.EditableState, right.GateEnable.EditableState, (byte)left.MaxOutputVoltage.EditableState, (byte)right.MaxOutputVoltage.EditableState, (byte)amp.MaxMainsCurrent.EditableState, (ushort)((KModule)Module).IdleTime.EditableState));
            }, () => IsNotInitializing(), "Input Gain");
            LoadImpedance = new(this, model.GetStateDetails<NumericalStateDetails>(LoadImpedanceStateDescriptor.Instance), nameof(LoadImpedance));
            // Derived from LoadImpedance samples. The second delegate is true only when a
            // KAmplifier parent exists and its link is active, and the `== true` comparison maps a
            // missing parent to false.
            ReferenceLoadImpedance = new(this, model.GetStateDetails<NumericalStateDetails>(ReferenceLoadImpedanceStateDescriptor.Instance), LoadImpedance, value => value != IMPEDANCE_UNKNOWN_VALUE, () => this.ParentOrDefault<KAmplifier>()?.IsLinkActive == true);
            // Uses changeable numerical details, and its remote value also serves as the
            // full-scale value in ComputeOutputVoltage.
            MaxOutputVoltage = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(MaxOutputVoltageStateDescriptor.Instance), value =>
            {
                byte
                    leftValue = (byte)value,
                    rightValue;

                var left = (KChannel)Module.Channels[0];
                var right = (KChannel)Module.Channels[1];
                if (Index == 0)
                    rightValue = (byte)right.MaxOutputVoltage.EditableState;
                else
                {
                    leftValue = (byte)left.MaxOutputVoltage.EditableState;
                    rightValue = (byte)value;
                }

                var amp = this.ParentOrDefault<KAmplifier>();
                if (amp != null)
                    amp.InvokeCommandAndUpdateCounter(new SetKParameters((byte)left.InputGain.EditableState, (byte)right.InputGain.EditableState, left.ClipLimiterEnable.EditableState, right.ClipLimiterEnable.EditableState, left.GateEnable.EditableState, right.GateEnable.EditableState, leftValue, rightValue, (byte)amp.MaxMainsCurrent.EditableState, (ushort)((KModule)Module).IdleTime.EditableState));
            }, nameof(MaxOutputVoltage));
            NegativeBusVoltage = new(this, model.GetStateDetails<NumericalStateDetails>(NegativeBusVoltageStateDescriptor.Instance), nameof(NegativeBusVoltage));
            OutputCurrentLevel = new(this, model.GetStateDetails<DiscreteStateDetails>(OutputCurrentLevelStateDescriptor.Instance), nameof(OutputCurrentLevel));
            PositiveBusVoltage = new(this, model.GetStateDetails<NumericalStateDetails>(PositiveBusVoltageStateDescriptor.Instance), nameof(PositiveBusVoltage));
            OutputCurrent = new(this, model.GetStateDetails<NumericalStateDetails>(OutputCurrentStateDescriptor.Instance), nameof(OutputCurrent));
            OutputVoltage = new(this, model.GetStateDetails<NumericalStateDetails>(OutputVoltageStateDescriptor.Instance), nameof(OutputVoltage));
            // Edits made while the channel is still initializing, for example when SetStatus
            // restores stored values, are not requested for synchronization.
            ClipLimiterEnable.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
            GateEnable.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
            InputGain.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
            MaxOutputVoltage.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
        }

        /// <summary>
        /// Runs the base assignment first, then reserves a slot, subscribes to group changes, and
        /// finally sends the group's parameters and the updated slot list.
        /// </summary>
        protected override void OnAssignedToGroup(IGroup group)
        {
            base.OnAssignedToGroup(group);

            // The loop below depends on these values being sorted in ascending order.
            var activeSlots = m_GroupsAssociationTable.Values.AsSortedList();

            //Finds a slot that is not already associated with a group for this channel
            ushort slot;
            // Stops at the first position whose value differs from its index. Slots [0,1,3] give
            // 2, slots [0,1,2] run off the end and give 3, and an empty table gives 0.
            for (slot = 0; slot < activeSlots.Count; slot++)
            {
                if (slot != activeSlots[slot]) break;
            }
            // The slot must be stored before SaveGroupOnBoard, which sends nothing for a group
            // without a slot.
            m_GroupsAssociationTable[group] = slot;

            //Subscribes to group properties changes
            if (group is IBasicGroup basicGroup)
            {
                // The group's own events report Name changes, and the Mute and ProvideGain events
                // report EditableState changes; OnGroupPropertyChanged handles both.
                basicGroup.PropertyChanged += OnGroupPropertyChanged;
                basicGroup.Mute.PropertyChanged += OnGroupPropertyChanged;
                basicGroup.ProvideGain.PropertyChanged += OnGroupPropertyChanged;
            }

            SaveGroupOnBoard(group);
            SaveGroupsOnBoard();
        }

        protected override GroupCollection OnCreateGroupCollection() => new GroupCollection(this, 8);

        /// <summary>
        /// Clears the current-level meter to its default before invalidating every remote state,
        /// and stops any running reference impedance computation.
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
        /// Without a KAmplifier parent the null-conditional call skips the command.
        /// </summary>
        protected override void OnResynchronizeMute(bool value) =>
            //Invokes SetChannelMute command if value and amp is valid
            this.ParentOrDefault<KAmplifier>()?.InvokeCommandAndUpdateCounter(new SetChannelMute(GetIdentifier(), value));

        /// <summary>
        /// Unlike mute, this casts Module.Amplifier directly, and the attenuation is truncated to
        /// sbyte.
        /// </summary>
        protected override void OnResynchronizeOutputAttenuation(double value) =>
            //Invokes SetChannelOutputAttenuation command
            ((KAmplifier)Module.Amplifier).InvokeCommandAndUpdateCounter(new SetChannelOutputAttenuation(GetIdentifier(), (sbyte)value));

        /// <summary>
        /// Unsubscribes before the slot is removed, so group events can no longer send data for a
        /// slot that is being released.
        /// </summary>
        protected override void OnUnassignedFromGroup(IGroup group)
        {
            //Unsubscribes to group properties changes
            if (group is IBasicGroup basicGroup)
            {
                basicGroup.PropertyChanged -= OnGroupPropertyChanged;
                basicGroup.Mute.PropertyChanged -= OnGroupPropertyChanged;
                basicGroup.ProvideGain.PropertyChanged -= OnGroupPropertyChanged;
            }
            base.OnUnassignedFromGroup(group);
            // Removed before SaveGroupsOnBoard so that the slot list sent to the amplifier no
            // longer contains this group's slot.
            m_GroupsAssociationTable.Remove(group);
            SaveGroupsOnBoard();
        }

        /// <summary>
        /// Default hook accepts every general locking update; derived classes may override it.
        /// </summary>
        protected virtual bool OnUpdateGeneralLockingOperation(UpdateGeneralLocking operation) => true;

        /// <summary>
        /// Meter arrays are indexed first by module and then by channel, and the meters are updated
        /// only when the base class accepted the operation.
        /// </summary>
        protected override bool OnUpdateMetersOperation(UpdateMeters operation)
        {
            if (base.OnUpdateMetersOperation(operation))
            {
                //Updates the OutputCurrentLevel remote state
                OutputCurrentLevel.UpdateRemoteState(operation.OtherMeters[Module.Index][Index]);
                // Scaled against the range maximum of the inherited OutputVoltageLevel component.
                OutputVoltage.UpdateRemoteState(ComputeOutputVoltage(operation.VoltageMeters[Module.Index][Index], ((IRangedStateDetails<int>)OutputVoltageLevel.StateDetails).Maximum));
                // The same raw OtherMeters reading feeds both OutputCurrentLevel and the converted
                // OutputCurrent.
                OutputCurrent.UpdateRemoteState(ComputeOutputCurrent(operation.OtherMeters[Module.Index][Index], ((IRangedStateDetails<int>)OutputCurrentLevel.StateDetails).Maximum));
                return true;
            }
            return false;
        }

        protected override bool OnUpdateStatusOperation(UpdateStatus operation)
        {
            // The cast requires the status for this module and channel to be an
            // AdvancedChannelStatus.
            var status = (AdvancedChannelStatus)operation.Status.Modules[Module.Index].Channels[Index];
            // Idle and LoadImpedance are updated on every status, before the refresh gate below.
            Idle.UpdateRemoteState(status.IsIdle);

            //Updates the computation of the reference load impedance if necessary
            if (!ReferenceLoadImpedance.IsComputedStateValid)
            {
                // Starts a computation when none is valid or running; a running one is stopped
                // once ComputationDelay has elapsed, so it cannot run without limit.
                if (!ReferenceLoadImpedance.IsComputing)
                {
                    ReferenceLoadImpedance.StartComputation();
                    m_ReferenceLoadImpedanceStartTime = DateTime.Now;
                }
                else if ((DateTime.Now - m_ReferenceLoadImpedanceStartTime) >= ReferenceLoadImpedanceStateDescriptor.Instance.ComputationDelay)
                {
                    ReferenceLoadImpedance.StopComputation(false);
                }
            }

            //Updates the load impedance
            LoadImpedance.UpdateRemoteState(status.LoadImpedance);

            //Gets the operation counter value
            ushort? operationCounterValue =
                ((AdvancedAudioDeviceStatus)operation.Status).Counters.TryGetValue(0, out var operationCounterValueAsRawValue)
                ? operationCounterValueAsRawValue : null;

            // The remaining updates run only if the amplifier's _CheckCanModify accepts counter 0,
            // or a null value when that counter is missing, or if the maximum refresh delay has
            // passed.
            var maximumRefreshDelay = GetMaximumRefreshDelay();
            if ((maximumRefreshDelay.HasValue && (DateTime.Now - m_LastRefresh) > maximumRefreshDelay.Value) || ((KAmplifier)Module.Amplifier)._CheckCanModify(operationCounterValue))
            {
                // Editable mirrors are refreshed only after the base class accepts the update.
                // Only in that case does the method report true.
                if (base.OnUpdateStatusOperation(operation))
                {
                    m_LastRefresh = DateTime.Now;

                    //Updates the output meters remote state without checking the project refresh validity
                    if (!status.IsSignalPresent)
                    {
                        // Without a signal the output meters are forced to their defaults rather
                        // than keeping their last readings.
                        OutputCurrentLevel.UpdateRemoteState(OutputCurrentLevel.StateDetails.Default);
                        OutputVoltage.UpdateRemoteState(OutputVoltage.StateDetails.Default);
                        OutputCurrent.UpdateRemoteState(OutputCurrent.StateDetails.Default);
                    }

                    //Updates the module remote state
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
        /// Bus voltage arrays are indexed by channel Index only, not by module.
        /// </summary>
        protected override bool OnUpdateVoltagesOperation(UpdateVoltages operation)
        {
            if (base.OnUpdateVoltagesOperation(operation))
            {
                var status = operation.Status;
                PositiveBusVoltage.UpdateRemoteState(status.PositiveBusVoltages[Index]);
                NegativeBusVoltage.UpdateRemoteState(status.NegativeBusVoltages[Index]);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Internal entry point that forwards to the overridable locking hook.
        /// </summary>
        internal bool _UpdateGeneralLockingOperationHandler(UpdateGeneralLocking operation) => OnUpdateGeneralLockingOperation(operation);

        /// <summary>
        /// Only IBasicGroup groups fill the collection; any other group yields empty parameters.
        /// </summary>
        protected virtual GroupParametersCollection GetGroupParameters(IGroup group )
        {
            var parameters = new GroupParametersCollection();
            if (group is IBasicGroup basicGroup)
            {
                parameters.Id = basicGroup.Id;
                parameters.Name = basicGroup.Name;
                parameters.Mute = basicGroup.Mute.EditableState;
                // Group gain is negated into an attenuation byte, so a gain of -12 is sent as 12.
                parameters.OutputAttenuation = (byte)(-basicGroup.ProvideGain.EditableState);
            }
            return parameters;
        }

        /// <summary>
        /// Sends every slot currently in the table, in the table's enumeration order.
        /// </summary>
        protected virtual GroupsParametersCollection GetGroupsParameters() => new GroupsParametersCollection { ActiveSlots = m_GroupsAssociationTable.Values.ToArray() };

        protected bool TryGetGroupSlot(IGroup group, out ushort slot) => m_GroupsAssociationTable.TryGetValue(group, out slot);

        /// <summary>
        /// Appends this channel's local state to the base status under the registry key "bufkch";
        /// SetStatus must read the fields in the same order.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            //Gets the general status of the AttenuableChannel component
            var status = base.GetStatus(operation);

            //Saves the channel properties that are edited locally
            using (var writer = new SerializationWriter())
            {
                // Format version 1 puts the reference impedance validity flag and value before the
                // four editable settings.
                writer.Write((byte)1);
                writer.Write(ReferenceLoadImpedance.IsComputedStateValid);
                writer.Write(ReferenceLoadImpedance.ComputedState);
                writer.Write(ClipLimiterEnable.EditableState);
                writer.Write(GateEnable.EditableState);
                writer.Write(InputGain.EditableState);
                writer.Write(MaxOutputVoltage.EditableState);
                status.Registry.Add("bufkch", writer.ToArray());
            }
            return status;
        }

        /// <summary>
        /// Handles only EditableState and Name changes. For EditableState the sender is a group
        /// component, so the group is found as its nearest IGroup container ancestor.
        /// </summary>
        public void OnGroupPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IGroup group = null;

            //Managed "EditableState" property that relates to IBasicGroup.Mute component or IBasicGroup.ProvideGain component
            if (e.PropertyName.Equals(nameof(DalroVio.Entities.Components.Base.RemoteableComponent<int>.EditableState)))
                group = ((IComponent)sender).ParentOrDefault<IComponentContainer>(container => container is IGroup) as IGroup;
            
            //Managed "Name" property that relates to IBasicGroup component
            else if (e.PropertyName.Equals(nameof(DalroVio.Entities.IEntity.Name)))
                group = (IGroup)sender;

            // Triggers slot update only if either "EditableState" or "Name" was changed
            if (group != null)
                SaveGroupOnBoard(group);
        }

        /// <summary>
        /// Sends nothing for groups that have no slot in this channel's table.
        /// </summary>
        public virtual void SaveGroupOnBoard(IGroup group)
        {
            //Tries to retrieve the associated slot index
            if (TryGetGroupSlot(group, out ushort slot))

                //Creates a Configure_GroupSlot operation
                ((KAmplifier)Module.Amplifier).SaveGroupOnBoard(GetIdentifier(), slot, GetGroupParameters(group));
        }

        /// <summary>
        /// Sends only the slot list, without each group's parameters.
        /// </summary>
        public void SaveGroupsOnBoard() => SaveGroupsOnBoard(false);

        /// <summary>
        /// When saveGroupsStates is true, each group's parameters are also sent again after the
        /// slot list, one call per group.
        /// </summary>
        public void SaveGroupsOnBoard(bool saveGroupsStates)
        {
            //Executes a contextualized Configure_GroupSlots command that sets the active slots to "GetGroupsParameters()"
            ((KAmplifier)Module.Amplifier).SaveGroupsOnBoard(GetIdentifier(), GetGroupsParameters());
            if (saveGroupsStates)
            {
                foreach (var group in m_GroupsAssociationTable.Keys)
                {
                    SaveGroupOnBoard(group);
                }
            }
        }

        /// <summary>
        /// Restores the local state written by GetStatus. A missing key, a non-byte[] value or an
        /// unknown version leaves these components unchanged.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);
            if (status != null)
            {
                if (status.Registry.TryGetValue("bufkch", out var bufkch) && bufkch is byte[] data)
                {
                    using var reader = new SerializationReader(data);
                    var version = reader.ReadByte();
                    switch (version)
                    {
                        case 0:
                        case 1:
                            // Version 0 buffers start directly with the four settings. In version
                            // 1 the stored impedance value is always read, so the stream stays
                            // aligned, but it is applied only when its flag was true.
                            if (version == 1)
                            {
                                var isReferenceLoadImpedanceComputedStateValid = reader.ReadBoolean();
                                var referenceLoadImpedanceComputedState = reader.ReadDouble();
                                if (isReferenceLoadImpedanceComputedStateValid)
                                    ReferenceLoadImpedance.UpdateComputedState(referenceLoadImpedanceComputedState);
                            }
                            ClipLimiterEnable.EditableState = reader.ReadBoolean();
                            GateEnable.EditableState = reader.ReadBoolean();
                            InputGain.EditableState = reader.ReadDouble();
                            MaxOutputVoltage.EditableState = reader.ReadDouble();
                            break;
                    }
                }
            }
        }

        #region Components

        /// <summary>
        /// Raw output current meter level; OnUpdateMetersOperation converts it into OutputCurrent.
        /// </summary>
        public RemoteComponent<int> OutputCurrentLevel { get; private set; }

        /// <summary>
        /// Edits send SetKParameters covering both channels of the module.
        /// </summary>
        public RemoteableComponent.WithCommand<bool> ClipLimiterEnable { get; private set; }

        public RemoteableComponent.WithCommand<bool> GateEnable { get; private set; }

        /// <summary>
        /// Device-reported idle flag, refreshed on every status update.
        /// </summary>
        public RemoteComponent<bool> Idle { get; private set; }

        public RemoteableComponent.WithCommand<double> InputGain { get; private set; }

        /// <summary>
        /// Device-reported load impedance and the sample source for ReferenceLoadImpedance.
        /// </summary>
        public RemoteComponent<double> LoadImpedance { get; private set; }

        /// <summary>
        /// Value derived from LoadImpedance samples; its computed state is stored and restored
        /// through the "bufkch" buffer.
        /// </summary>
        public RemoteBasedMeanComponent ReferenceLoadImpedance { get; private set; }

        /// <summary>
        /// Its remote value sets the full scale in ComputeOutputVoltage.
        /// </summary>
        public RemoteableComponent.WithCommand<double> MaxOutputVoltage { get; private set; }

        /// <summary>
        /// Updated by OnUpdateVoltagesOperation and invalidated on link loss.
        /// </summary>
        public RemoteComponent<double> PositiveBusVoltage { get; private set; }

        public RemoteComponent<double> NegativeBusVoltage { get; private set; }

        /// <summary>
        /// Converted from the raw current level in ComputeOutputCurrent.
        /// </summary>
        public RemoteComponent<double> OutputCurrent { get; private set; }

        /// <summary>
        /// Converted from the raw voltage meter in ComputeOutputVoltage, and set to its default
        /// when no signal is present.
        /// </summary>
        public RemoteComponent<double> OutputVoltage { get; private set; }

        /// <summary>
        /// The channel's main meter is the converted output voltage, the same component as
        /// VoltageMeter.
        /// </summary>
        public IRemoteComponent<double> MeterMeasure => OutputVoltage;

        #endregion
    }
}
