/*
 * Models one DSP4 output channel's peak limiter as six remotely synchronised settings: threshold,
 * attack, release, enable, mode and a lock. When threshold, attack, release, enable or mode is
 * edited, its callback sends one SetPeakLimiter command carrying all five values: the new value
 * from the edit and the rest from the other components' editable states. Device reports come back
 * as UpdatePeakLimiter or UpdateLimiter operations, are filtered by channel index, and have their
 * times converted from milliseconds to seconds. SetStatus loads stored registry values into the
 * editable states, while GetAuxPresetData packs them into a byte block. Construction needs an
 * IEntity ancestor whose model supports components, and a parent chain whose third ancestor is the
 * DSP4 board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.DSP4.Enum;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PeakLimiter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.PeakLimiter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.Limiter;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.StateDescriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.DSP4;

namespace DalroVio.Audio.Models.DSP4
{
    public class PeakLimiter : FeatureableComponentContainer, IHaveDspLoadLimitations
    {
        /// <summary>
        /// Defines if the StateDeadline timer is reset after updating the PeakLimiter
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// If Set True, will block allocation decision for this component
        /// </summary>
        private bool m_limitDspLoad;

        #region Properties
        /// <summary>
        /// Both command callbacks are empty lambdas, so editing the lock sends nothing to the
        /// board; the component is built with the board's OutputEqLockCode.
        /// </summary>
        public LockableRemoteableComponent.WithCommand<LockingType> PeakLimiterLocking { get; private set; }
        /// <summary>
        /// Fills the threshold slot of SetPeakLimiter unscaled, and is stored under the
        /// "PeakLimiter_Peaklimiterthreshold" registry key.
        /// </summary>
        public RemoteableComponent<double> MaxVoltage { get; private set; }
        /// <summary>
        /// Held in seconds and sent as the decay time multiplied by 1000, so 0.05 goes out as 50.
        /// </summary>
        public RemoteableComponent<double> ReleaseTime { get; private set; }
        
        public RemoteableComponent<bool> Enable { get; private set; }
        /// <summary>
        /// Held in seconds like ReleaseTime, and sent multiplied by 1000.
        /// </summary>
        public RemoteableComponent<double> AttackTime { get; private set; }
        /// <summary>
        /// Besides its command, GetAuxPresetData combines this value with Enable into a single
        /// numeric mode code.
        /// </summary>
        public RemoteableComponent.WithCommand<Dsp4PeakLimiterMode> Mode { get; private set; }

        public IComponentContainer Parent { get; private set; }
        /// <summary>
        /// Walks three levels up from Parent and casts; it is re-evaluated on every access, so the
        /// command lambdas resolve the board when they run. It throws InvalidCastException if the
        /// hierarchy is shaped differently.
        /// </summary>
        private DSP4 DSP4Board => (DSP4)Parent.Parent.Parent;
        /// <summary>
        /// The channel's Index both addresses outgoing commands and filters incoming operations,
        /// and it also builds the child-status ids in GetAuxPresetData.
        /// </summary>
        private DSP4Channel Channel => (DSP4Channel)Parent;

        #endregion

        #region Constants
        /// <summary>
        /// This 500 ms value is passed with every SetPeakLimiter command sent by the edit
        /// callbacks.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakLimiter"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public PeakLimiter(IComponentContainer parent)
        {
            // The check must come before InitializeComponents, which reads Parent through the
            // ancestor search and through DSP4Board.
            if (parent == null)
            {
                throw new ArgumentOutOfRangeException(nameof(parent));
            }

            Parent = parent;

            // Must run after Parent is assigned. Until it runs, every component property is null.
            InitializeComponents();
        }

        #endregion

        /// <summary>
        /// Gets the components.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IComponent> GetComponents()
        {
            // Yields the six components in a fixed order, with the lock last.
            yield return MaxVoltage;
            yield return ReleaseTime;
            yield return Enable;
            yield return Mode;
            yield return AttackTime;
            yield return PeakLimiterLocking;
        }

        /// <summary>
        /// Gets the name of the container description.
        /// </summary>
        /// <returns></returns>
        protected override string GetContainerDescription()
        {
            return "PeakLimiter Board";
        }

        /// <summary>
        /// Gets the name of the container name.
        /// </summary>
        /// <returns></returns>
        protected override string GetContainerName()
        {
            return "PeakLimiter";
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns></returns>
        protected override IComponentContainer GetParent()
        {
            return Parent;
        }

        private void InitializeComponents()
        {
            // Searches the ancestors for the nearest one that is an IEntity. Its model supplies
            // the state details for every component created below.
            var entity = this.ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;
            if (entity == null)
            {
                throw new InvalidOperationException("The PeakLimiter requires a parent entity");
            }
            // Each component takes its details from this model through a descriptor singleton. The
            // details type must match the component's value type: numerical for doubles, boolean
            // for Enable, enumerable for mode and locking.
            var feature = entity.Model as IComponentAwareEntityModel;
            if (feature == null)
            {
                throw new InvalidOperationException("The model does not support components");
            }


            // Each of the five command lambdas rebuilds the complete command. The channel index
            // goes through byte then ushort, so only its low 8 bits survive: index 3 gives 3, and
            // 259 also gives 3. Each command component also receives IsNotInitializing as a gating
            // delegate.
            this.MaxVoltage = new RemoteableComponent.WithCommand<double>(this, feature.GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterThresholdStateDescriptor.Instance), value =>
            {
                DSP4Board.InvokeCommand(new SetPeakLimiter(0, (DSPChannelIdentifier)(ushort)(byte)this.Channel.Index, this.Enable.EditableState, this.AttackTime.EditableState * 1000, this.ReleaseTime.EditableState * 1000, value, this.Mode.EditableState), m_InvokeDelay, false);
            }, new Func<bool>(IsNotInitializing), "maxVoltage");
            // Only the decay-time argument comes from the edit here; attack is still read from
            // AttackTime and scaled by 1000.
            this.ReleaseTime = new RemoteableComponent.WithCommand<double>(this, feature.GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterDecayTimeStateDescriptor.Instance), value =>
            {
                DSP4Board.InvokeCommand(new SetPeakLimiter(0, (DSPChannelIdentifier)(ushort)(byte)this.Channel.Index, this.Enable.EditableState, this.AttackTime.EditableState * 1000, value * 1000, this.MaxVoltage.EditableState, this.Mode.EditableState), m_InvokeDelay, false);
            }, new Func<bool>(IsNotInitializing), "releaseTime");
            // The edited enable flag replaces the first settings argument; every other argument is
            // read from the sibling components' current editable states.
            this.Enable = new RemoteableComponent.WithCommand<bool>(this, feature.GetStateDetails<BooleanStateDetails>(PeakLimiterEnableStateDescriptor.Instance), value =>
            {
                DSP4Board.InvokeCommand(new SetPeakLimiter(0, (DSPChannelIdentifier)(ushort)(byte)this.Channel.Index, value, this.AttackTime.EditableState * 1000, this.ReleaseTime.EditableState * 1000, this.MaxVoltage.EditableState, this.Mode.EditableState), m_InvokeDelay, false);
            }, new Func<bool>(IsNotInitializing), "enable");
            this.AttackTime = new RemoteableComponent.WithCommand<double>(this, feature.GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterAttackTimeStateDescriptor.Instance), value =>
            {
                DSP4Board.InvokeCommand(new SetPeakLimiter(0, (DSPChannelIdentifier)(ushort)(byte)this.Channel.Index, this.Enable.EditableState, value * 1000, this.ReleaseTime.EditableState * 1000, this.MaxVoltage.EditableState, this.Mode.EditableState), m_InvokeDelay, false);
            }, new Func<bool>(IsNotInitializing), "attackTime");
            this.Mode = new RemoteableComponent.WithCommand<Dsp4PeakLimiterMode>(this, feature.GetStateDetails<EnumerableStateDetails<Dsp4PeakLimiterMode>>(Dsp4PeakLimiterModeStateDescriptor.Instance), value =>
            {
                DSP4Board.InvokeCommand(new SetPeakLimiter(0, (DSPChannelIdentifier)(ushort)(byte)this.Channel.Index, this.Enable.EditableState, this.AttackTime.EditableState * 1000, this.ReleaseTime.EditableState * 1000, this.MaxVoltage.EditableState, value), m_InvokeDelay, false);
            }, new Func<bool>(IsNotInitializing), "mode");
            // Unlike the others, this is built from the lock code and two empty callbacks, and
            // gets no gating delegate.
            this.PeakLimiterLocking = new LockableRemoteableComponent.WithCommand<LockingType>(
                    DSP4Board.OutputEqLockCode, 
                    this,
                    feature.GetStateDetails<EnumerableStateDetails<LockingType>>(PeakLimiterLockingStateDescriptor.Instance),
                    value => { },
                    value => { });

            // Passes the board's IsNotInitializing as the condition to each of the six components,
            // the lock included.
            this.MaxVoltage.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            this.ReleaseTime.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            this.Enable.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            this.AttackTime.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            this.PeakLimiterLocking.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            this.Mode.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
        }

        /// <summary>
        /// Reads IsInitializing on every call, so the gate reflects the board's state at the moment
        /// of an edit, not at construction.
        /// </summary>
        private bool IsNotInitializing() => !DSP4Board.IsInitializing;
        #region Actions
        /// <summary>
        /// Updates the Peak Limiter operation handler.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns></returns>
        public bool UpdatePeakLimiterOperationHandler(Operation operation)
        {
            // A direct cast, so a different operation type throws InvalidCastException. The method
            // returns true whether or not the channel matched, so callers cannot tell if anything
            // was applied.
            var peakLimiterStatus = (UpdatePeakLimiter)operation;

            if (this.Channel.Index == (int)peakLimiterStatus.Channel)
            {
                // Converts milliseconds to seconds, so a reported 20 becomes 0.02. The threshold
                // below is applied unscaled.
                this.AttackTime.UpdateRemoteState(peakLimiterStatus.AttackTime / 1000d);
                this.Enable.UpdateRemoteState(peakLimiterStatus.IsEnabled);           
                this.ReleaseTime.UpdateRemoteState(peakLimiterStatus.DecayTime / 1000d);
                this.MaxVoltage.UpdateRemoteState(peakLimiterStatus.Threshold);
                this.Mode.UpdateRemoteState(peakLimiterStatus.Mode);
            }
            return true;
        }

        /// <summary>
        /// Updates the limiter.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns></returns>
        public bool UpdateLimiter(Operation operation)
        {
            // The limiter report carries the peak fields under Peak-prefixed names. Times get the
            // same millisecond-to-second conversion, and the method likewise returns true for any
            // channel.
            var limiterStatus = (UpdateLimiter)operation;

            if (this.Channel.Index == (int)limiterStatus.Channel)
            {
                this.Enable.UpdateRemoteState(limiterStatus.PeakIsEnabled);
                this.MaxVoltage.UpdateRemoteState(limiterStatus.PeakMaxOut);
                this.AttackTime.UpdateRemoteState(limiterStatus.PeakAttackTime / 1000d);
                this.ReleaseTime.UpdateRemoteState(limiterStatus.PeakDecayTime / 1000d);
                this.Mode.UpdateRemoteState(limiterStatus.Mode);
            }
            return true;

        }

        #endregion

        public void ResetRemoteState()
        { }

        /// <summary>
        /// Invalidates the remote state of all six components, the lock included; no command is
        /// sent.
        /// </summary>
        public void _OnLinkDown()
        {
            this.MaxVoltage.InvalidateRemoteState();
            this.ReleaseTime.InvalidateRemoteState();
            this.Enable.InvalidateRemoteState();
            this.AttackTime.InvalidateRemoteState();
            this.PeakLimiterLocking.InvalidateRemoteState();
            this.Mode.InvalidateRemoteState();
        }

        /// <summary>
        /// When status is non-null the result is 16 bytes: a uint mode code, then float threshold,
        /// attack in milliseconds and decay in milliseconds. BitConverter writes them in machine
        /// byte order. A null status returns an empty array, and a missing required key throws.
        /// </summary>
        public byte[] GetAuxPresetData(AudioSystemStatusEntity status, string modelId)
        {
            try
            {
                var ret = new List<byte>();
                // Params order:
                // PL_mode, PL_threshold, PL_attack_time, PL_decay_time
                if (status != null)
                {
                    Dictionary<string, object> changedFields;

                    try
                    {
                        // First throws when no child matches, for example for
                        // "PeakLimiterChannel2Module1DSP4". The catch retries with modelId in
                        // place of the "DSP4" suffix; if that also misses, its exception
                        // propagates.
                        changedFields = status.ChildrenStatus.First(c => c.Id.Equals($"PeakLimiterChannel{this.Channel.Index}Module{this.Channel.Module.Index}DSP4")).Registry;
                    }
                    catch
                    {
                        changedFields = status.ChildrenStatus.First(c => c.Id.Equals($"PeakLimiterChannel{this.Channel.Index}Module{this.Channel.Module.Index}{modelId}")).Registry;
                    }

                    object value;

                    // The enable key is required; mode defaults to Limiter when its key is absent.
                    // Limiter gives 1 when on and 0 when off, and Compressor gives 3 when on and 2
                    // when off. Any other mode value leaves the initial 1.
                    uint mode = 1;
                    var key = string.Format($"PeakLimiter_Peaklimiterenable");
                    if (changedFields.TryGetValue(key, out value))
                    {
                        bool on = (bool)value;

                        key = string.Format($"PeakLimiter_Peaklimitermode");
                        var modeValue = Dsp4PeakLimiterMode.Limiter;
                        if (changedFields.TryGetValue(key, out value))
                        {
                            modeValue = (Dsp4PeakLimiterMode)value;
                        }
                        if (modeValue == Dsp4PeakLimiterMode.Limiter)
                        {
                            mode = (uint)(on == true ? 1 : 0);
                        }
                        else if (modeValue == Dsp4PeakLimiterMode.Compressor)
                        {
                            mode = (uint)(on == true ? 3 : 2);
                        }
                        ret.AddRange(BitConverter.GetBytes(mode));
                    }
                    else
                    {
                        throw new System.Exception($"TryGetValue {key} failed");
                    }

                    key = string.Format($"PeakLimiter_Peaklimiterthreshold");
                    if (changedFields.TryGetValue(key, out value))
                    {
                        // Convert.ToSingle accepts any convertible numeric or string, unlike the
                        // direct unboxing casts in SetStatus.
                        var threshold = Convert.ToSingle(value);
                        ret.AddRange(BitConverter.GetBytes(threshold));
                    }
                    else
                    {
                        throw new System.Exception($"TryGetValue {key} failed");
                    }

                    key = string.Format($"PeakLimiter_Peaklimiterattacktime");
                    if (changedFields.TryGetValue(key, out value))
                    {
                        // Stored seconds become milliseconds, so 0.005 becomes 5.
                        var attackTime = Convert.ToSingle(value) * 1000;
                        ret.AddRange(BitConverter.GetBytes(attackTime));
                    }
                    else
                    {
                        throw new System.Exception($"TryGetValue {key} failed");
                    }

                    key = string.Format($"PeakLimiter_Peaklimiterdecaytime");
                    if (changedFields.TryGetValue(key, out value))
                    {
                        // Same seconds-to-milliseconds scaling as attack. This is the last of the
                        // four fields, completing the 16 bytes.
                        var decayTime = Convert.ToSingle(value) * 1000;
                        ret.AddRange(BitConverter.GetBytes(decayTime));
                    }
                    else
                    {
                        throw new System.Exception($"TryGetValue {key} failed");
                    }
                }
                return ret.ToArray();
            }
            catch (Exception ex)
            {
                // Every failure above, including a missing key or an unmatched child id, leaves
                // through here.
                throw ex;
            }
        }

        /// <summary>
        /// Every key is optional, and a null status or registry leaves all state untouched. Values
        /// are assigned to editable states in the order threshold, attack, decay, mode, enable,
        /// then locking.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            try
            {
                if (status != null)
                {
                    var changedFields = status.Registry;
                    if (changedFields != null)
                    {
                        object value;

                        var key = string.Format($"PeakLimiter_Peaklimiterthreshold");
                        if (changedFields.TryGetValue(key, out value))
                        {
                            // Unboxing requires a boxed double; a boxed float or int throws
                            // InvalidCastException here, and likewise for attack and decay.
                            var threshold = (double)value;
                            this.MaxVoltage.EditableState = threshold;
                        }
                        key = string.Format($"PeakLimiter_Peaklimiterattacktime");
                        if (changedFields.TryGetValue(key, out value))
                        {
                            var attackTime = (double)value;
                            this.AttackTime.EditableState = attackTime;
                        }
                        key = string.Format($"PeakLimiter_Peaklimiterdecaytime");
                        if (changedFields.TryGetValue(key, out value))
                        {
                            var decayTime = (double)value;
                            this.ReleaseTime.EditableState = decayTime;
                        }
                        key = string.Format($"PeakLimiter_Peaklimitermode");
                        if (changedFields.TryGetValue(key, out value))
                        {
                            // Unboxing works for a boxed Dsp4PeakLimiterMode or a boxed integer of
                            // the enum's underlying type, but not for a string.
                            var mode = (Dsp4PeakLimiterMode)value;
                            this.Mode.EditableState = mode;
                        }
                        key = string.Format($"PeakLimiter_Peaklimiterenable");
                        if (changedFields.TryGetValue(key, out value))
                        {
                            var enable = (bool)value;
                            this.Enable.EditableState = enable;
                        }
                        key = string.Format("PeakLimiter_PeakLimiterlocking_lock");
                        if (changedFields.TryGetValue(key, out value))
                        {
                            // Parsing the ToString text accepts either a boxed LockingType or its
                            // name as a string. An unknown name makes Enum.Parse throw. The lock
                            // key uses different casing from the other keys.
                            var lockingState = (LockingType)Enum.Parse(typeof(LockingType), value.ToString());
                            this.PeakLimiterLocking.EditableLocking = lockingState;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// If Set True, Will block allocation decision for this component.
        /// </summary>
        public bool LimitDspLoad
        {
            // Backs the IHaveDspLoadLimitations implementation; nothing in this class reads it.
            get { return m_limitDspLoad; }
            set
            {
                // Assigning the current value again raises no PropertyChanged notification.
                if (value == m_limitDspLoad) return;
                m_limitDspLoad = value;
                OnPropertyChanged(nameof(LimitDspLoad));
            }
        }
    }
}
