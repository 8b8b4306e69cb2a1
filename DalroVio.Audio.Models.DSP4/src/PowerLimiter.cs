/*
 * Mirrors one DSP4 output channel's power limiter as a set of remoteable components and keeps them
 * in step with the board in both directions. Changing a component's editable state builds a
 * command from the current values of the limiter settings (attack time alone uses its own command)
 * and hands it to the owning DSP4 board, with time values multiplied by 1000 on the way out.
 * Incoming UpdatePowerLimiter and UpdateLimiter operations, filtered by channel index, and status
 * registries in SetStatus push values back in, dividing times by 1000. GetAuxPresetData writes the
 * same settings from a saved status into a fixed byte layout, and link loss invalidates remote
 * state. Mode drives the derived SoftKneeAvailable flag through a property-changed subscription
 * that lasts from initialization to disposal.
 */
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.PowerLimiter;
using DalroVio.Audio.Common.DSP4.Enum;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.Limiter;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.PowerLimiter;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.StateDescriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// A component container for one channel's power limiter. It also carries the LimitDspLoad flag
    /// that IHaveDspLoadLimitations asks for.
    /// </summary>
    public class PowerLimiter : FeatureableComponentContainer, IHaveDspLoadLimitations
    {
        /// <summary>
        /// Delay passed with every command this class sends to the board. All eight command-backed
        /// settings share this one value.
        /// </summary>
        static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Passed as the last argument of every InvokeCommand call here, so all commands are sent
        /// with the same false flag.
        /// </summary>
        const bool RESET_DEADLINE = false;

        /// <summary>
        /// Backing field for LimitDspLoad. Nothing else in this class reads it.
        /// </summary>
        private bool m_limitDspLoad;

        /// <summary>
        /// Lock setting for the limiter. Its command callbacks do nothing, so setting it sends
        /// nothing to the board. Its lock code comes from the board's OutputEqLockCode.
        /// </summary>
        public LockableRemoteableComponent.WithCommand<LockingType> PowerLimiterLocking { get; private set; }
        /// <summary>
        /// Read-only flag derived from Mode by updateSoftKneeAvailability. It is not built from the
        /// entity model and is not returned by GetComponents.
        /// </summary>
        public RemoteComponent<bool> SoftKneeAvailable { get; private set; }
        /// <summary>
        /// Threshold value. It is built from the threshold state descriptor and fills the threshold
        /// slot of SetPowerLimiter.
        /// </summary>
        public RemoteableComponent.WithCommand<double> MaxOut { get; private set; }
        public RemoteableComponent.WithCommand<bool> Enable { get; private set; }
        /// <summary>
        /// Held in the same units the incoming operations report after division by 1000. For
        /// example, 0.02 here is sent as 20.
        /// </summary>
        public RemoteableComponent.WithCommand<double> AttackTime { get; private set; }
        /// <summary>
        /// Scaled the same way as AttackTime. It is built from the decay-time descriptor and fills
        /// the decay slot when sent.
        /// </summary>
        public RemoteableComponent.WithCommand<double> ReleaseTime { get; private set; }
        /// <summary>
        /// Built from the limiter-linking descriptor. It is sent as the linking argument of
        /// SetPowerLimiter.
        /// </summary>
        public RemoteableComponent.WithCommand<bool> CrossLimiterEnable { get; private set; }
        public RemoteableComponent.WithCommand<bool> SoftKneeEnable { get; private set; }
        public RemoteableComponent.WithCommand<Dsp4PowerLimiterMode> Mode { get; private set; }

        /// <summary>
        /// The channel container this limiter belongs to. DSP4Board and Channel are both derived
        /// from it, so it must be set before any component is built.
        /// </summary>
        public IComponentContainer Parent { get; private set; }

        /// <summary>
        /// Walks three levels up the container chain from Parent and casts the result to DSP4. The
        /// cast throws if the hierarchy has a different shape. Every command lambda resolves the
        /// board through this property each time it runs.
        /// </summary>
        private DSP4 DSP4Board
        {
            get
            {
                return (DSP4)Parent.Parent.Parent;
            }
        }

        /// <summary>
        /// Casts Parent to DSP4Channel. Its Index picks the channel identifier in outgoing commands
        /// and filters incoming operations.
        /// </summary>
        private DSP4Channel Channel
        {
            get
            {
                return (DSP4Channel)Parent;
            }
        }

        /// <summary>
        /// Parent is assigned before InitializeComponents runs because the initializer reaches
        /// DSP4Board and Channel through it. A null parent is rejected at once instead of failing
        /// later inside a cast.
        /// </summary>
        public PowerLimiter(IComponentContainer parent)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            Parent = parent;
            InitializeComponents();
        }

        /// <summary>
        /// Yields the eight settings that make up the container's component set. SoftKneeAvailable
        /// is left out, so it is derived state only.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return AttackTime;
            yield return CrossLimiterEnable;
            yield return Enable;
            yield return MaxOut;
            yield return ReleaseTime;
            yield return SoftKneeEnable;
            yield return Mode;
            yield return PowerLimiterLocking;
        }

        protected override string GetContainerDescription()
        {
            return "Power Limiter Board";
        }

        protected override string GetContainerName()
        {
            return "Power Limiter";
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }

        /// <summary>
        /// Builds every component from the state details of the nearest ancestor entity's model,
        /// then wires synchronization and the Mode subscription. The lambdas read the other
        /// components' EditableState only when they run, not when they are built. That is why
        /// CrossLimiterEnable can refer to Enable before Enable is assigned.
        /// </summary>
        private void InitializeComponents()
        {
            // Searches up the parent chain for the first container that is an IEntity. Without one
            // there is no model to read state details from, so construction fails here.
            var parentEntity = this.ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;
            if (parentEntity == null) throw new InvalidOperationException("The PowerLimiter requires a parent entity");

            // The model must expose component state details. Otherwise none of the descriptors
            // below can be resolved.
            var model = parentEntity.Model as IComponentAwareEntityModel;
            if (model == null) throw new InvalidOperationException("The model does not support components");

            // Attack time is the only setting sent with its own SetAttackTime command instead of
            // the full SetPowerLimiter. Its value is multiplied by 1000 first, so 0.005 goes out
            // as 5. The trailing predicate is false while the board is initializing.
            AttackTime =
                new RemoteableComponent.WithCommand<double>(this,
                                                            model.GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterAttackTimeStateDescriptor.Instance),
                                                            value => DSP4Board.InvokeCommand(
                                                                new SetAttackTime(0,
                                                                                        (DSPChannelIdentifier)(byte)Channel.Index,
                                                                                        value * 1000),
                                                                    m_InvokeDelay,
                                                                    RESET_DEADLINE),
                                                            () => !DSP4Board.IsInitializing,
                                                            "attackTime");
            // Like the other setters below, this sends a full SetPowerLimiter built from every
            // setting's current EditableState, with the new value replacing only its own slot.
            // Attack and release are scaled by 1000 in each of these commands, so the board always
            // receives a consistent set of values.
            CrossLimiterEnable =
                new RemoteableComponent.WithCommand<bool>(this,
                                                          model.GetStateDetails<BooleanStateDetails>(LimitersLinkingStateDescriptor.Instance),
                                                          value => DSP4Board.InvokeCommand(
                                                              new SetPowerLimiter(0,
                                                                                  (DSPChannelIdentifier)(byte)Channel.Index,
                                                                                  Enable.EditableState,
                                                                                  AttackTime.EditableState * 1000,
                                                                                  ReleaseTime.EditableState * 1000,
                                                                                  MaxOut.EditableState,
                                                                                  SoftKneeEnable.EditableState,
                                                                                  value,
                                                                                  Mode.EditableState),
                                                              m_InvokeDelay, RESET_DEADLINE),
                                                          () => !DSP4Board.IsInitializing,
                                                          "crossLimiterEnable");
            // The new enable value goes in the enable slot. All other slots are read from the live
            // components when the command is built.
            Enable =
                new RemoteableComponent.WithCommand<bool>(this,
                                                          model.GetStateDetails<BooleanStateDetails>(PowerLimiterEnableStateDescriptor.Instance),
                                                          value => DSP4Board.InvokeCommand(
                                                              new SetPowerLimiter(0,
                                                                                  (DSPChannelIdentifier)(byte)Channel.Index,
                                                                                  value,
                                                                                  AttackTime.EditableState * 1000,
                                                                                  ReleaseTime.EditableState * 1000,
                                                                                  MaxOut.EditableState,
                                                                                  SoftKneeEnable.EditableState,
                                                                                  CrossLimiterEnable.EditableState,
                                                                                  Mode.EditableState),
                                                              m_InvokeDelay, RESET_DEADLINE),
                                                          () => !DSP4Board.IsInitializing,
                                                          "enable");

            // The threshold is passed through unscaled, unlike the two time settings.
            MaxOut =
                new RemoteableComponent.WithCommand<double>(this,
                                                            model.GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterThresholdStateDescriptor.Instance),
                                                            value => DSP4Board.InvokeCommand(
                                                                new SetPowerLimiter(0,
                                                                                (DSPChannelIdentifier)(byte)Channel.Index,
                                                                                Enable.EditableState,
                                                                                AttackTime.EditableState * 1000,
                                                                                ReleaseTime.EditableState * 1000,
                                                                                value,
                                                                                SoftKneeEnable.EditableState,
                                                                                CrossLimiterEnable.EditableState,
                                                                                Mode.EditableState),
                                                                m_InvokeDelay, RESET_DEADLINE),
                                                            () => !DSP4Board.IsInitializing,
                                                            "maxOut");
            // Only the release value is scaled here. For example, 0.1 is sent as 100 in the decay
            // slot, next to the scaled current attack time.
            ReleaseTime =
                new RemoteableComponent.WithCommand<double>(this,
                                                            model.GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterDecayTimeStateDescriptor.Instance),
                                                            value => DSP4Board.InvokeCommand(
                                                                new SetPowerLimiter(0,
                                                                                        (DSPChannelIdentifier)(byte)Channel.Index,
                                                                                        Enable.EditableState,
                                                                                        AttackTime.EditableState * 1000,
                                                                                        value * 1000,
                                                                                        MaxOut.EditableState,
                                                                                        SoftKneeEnable.EditableState,
                                                                                        CrossLimiterEnable.EditableState,
                                                                                        Mode.EditableState),
                                                                    m_InvokeDelay, RESET_DEADLINE),
                                                            () => !DSP4Board.IsInitializing,
                                                            "releaseTime");

            // The soft-knee setting is sent whatever the mode is. SoftKneeAvailable only reports
            // availability and does not block this command.
            SoftKneeEnable =
                new RemoteableComponent.WithCommand<bool>(this,
                                                          model.GetStateDetails<BooleanStateDetails>(PowerLimiterSoftKneeEnableStateDescriptor.Instance),
                                                          value => DSP4Board.InvokeCommand(
                                                              new SetPowerLimiter(0,
                                                                                  (DSPChannelIdentifier)(byte)Channel.Index,
                                                                                  Enable.EditableState,
                                                                                  AttackTime.EditableState * 1000,
                                                                                  ReleaseTime.EditableState * 1000,
                                                                                  MaxOut.EditableState,
                                                                                  value,
                                                                                  CrossLimiterEnable.EditableState,
                                                                                  Mode.EditableState),
                                                              m_InvokeDelay, RESET_DEADLINE),
                                                          () => !DSP4Board.IsInitializing,
                                                          "softKneeEnable");
            // A mode change also fires PropertyChanged, which this class handles after
            // construction to refresh SoftKneeAvailable.
            Mode =
                new RemoteableComponent.WithCommand<Dsp4PowerLimiterMode>(this,
                                                                          model.GetStateDetails<EnumerableStateDetails<Dsp4PowerLimiterMode>>(Dsp4PowerLimiterModeStateDescriptor.Instance),
                                                                          value => DSP4Board.InvokeCommand(
                                                                              new SetPowerLimiter(0,
                                                                                                    (DSPChannelIdentifier)(byte)Channel.Index,
                                                                                                    Enable.EditableState,
                                                                                                    AttackTime.EditableState * 1000,
                                                                                                    ReleaseTime.EditableState * 1000,
                                                                                                    MaxOut.EditableState,
                                                                                                    SoftKneeEnable.EditableState,
                                                                                                    CrossLimiterEnable.EditableState,
                                                                                                    value),
                                                                              m_InvokeDelay, RESET_DEADLINE),
                                                                          () => !DSP4Board.IsInitializing,
                                                                          "mode");
            // Built with fresh boolean details and a null third argument instead of model state
            // details. It is given its first value by the updateSoftKneeAvailability call at the
            // end of this method.
            SoftKneeAvailable =
                new RemoteComponent<bool>(this,
                                          new BooleanStateDetails(),
                                          null);

            // Both callbacks are empty, so lock changes stay local to this object.
            PowerLimiterLocking =
                new LockableRemoteableComponent.WithCommand<LockingType>(DSP4Board.OutputEqLockCode,
                                                                         this,
                                                                         model.GetStateDetails<EnumerableStateDetails<LockingType>>(PowerLimiterLockingStateDescriptor.Instance),
                                                                         value => { },
                                                                         value => { });

            // Each command-backed component gets the board's IsNotInitializing as its
            // synchronization condition, the same check its command predicate makes.
            MaxOut.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            ReleaseTime.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            Enable.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            AttackTime.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            SoftKneeEnable.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            CrossLimiterEnable.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            Mode.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            // Subscribed here and removed in DisposeComponents. The two must stay paired so a
            // disposed limiter is no longer called back by Mode.
            Mode.PropertyChanged += Mode_PropertyChanged;
            PowerLimiterLocking.RequestSynchronizeOnEditableStateChanging(DSP4Board.IsNotInitializing);
            // Runs once so SoftKneeAvailable matches the mode held right after construction.
            updateSoftKneeAvailability();
        }

        /// <summary>
        /// Reacts only to changes of the EditableState property name, so other Mode property
        /// notifications do not recompute availability.
        /// </summary>
        void Mode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName=="EditableState")
            {
                updateSoftKneeAvailability();
            }
        }

        /// <summary>
        /// Soft knee counts as available for every mode except Limit. For example, Soft_Peak gives
        /// true and Limit gives false. The result is pushed as remote state, not editable state.
        /// </summary>
        void updateSoftKneeAvailability()
        {
            bool enabled = Mode.EditableState != Dsp4PowerLimiterMode.Limit;

            SoftKneeAvailable.UpdateRemoteState(enabled);
        }

        /// <summary>
        /// Same test as the command predicates. Initialization passes DSP4Board.IsNotInitializing
        /// instead of this method.
        /// </summary>
        private bool IsNotInitializing()
        {
            return !DSP4Board.IsInitializing;
        }

        /// <summary>
        /// Applies a board report to this limiter only when its channel matches Channel.Index. It
        /// returns true for every operation, matching or not. The cast through object throws
        /// InvalidCastException if the operation is not an UpdatePowerLimiter.
        /// </summary>
        public bool UpdatePowerLimiterOperationHandler(Operation operation)
        {
            var data = (UpdatePowerLimiter)((object)operation);

            if (Channel.Index == (int)data.Channel)
            {
                // Times are divided by 1000 to undo the scaling applied when sending. For example,
                // a reported 20 becomes 0.02 in AttackTime.
                AttackTime.UpdateRemoteState(data.AttackTime / 1000);
                MaxOut.UpdateRemoteState(data.Threshold);
                Enable.UpdateRemoteState(data.IsEnabled);
                ReleaseTime.UpdateRemoteState(data.DecayTime / 1000);
                CrossLimiterEnable.UpdateRemoteState(data.CrossLimEnable);
                SoftKneeEnable.UpdateRemoteState(data.SoftEnable);
                Mode.UpdateRemoteState(data.Mode);
            }
            return true;
        }


        /// <summary>
        /// Handles the combined limiter report, using its power-limiter fields for this channel. As
        /// in the handler above, other channels are ignored and the return value is always true.
        /// </summary>
        public bool UpdateLimiter(Operation operation)
        {
            var data = (UpdateLimiter)((object)operation);

            if (Channel.Index == (int)data.Channel)
            {
                Enable.UpdateRemoteState(data.PowerIsEnabled);
                // The mode is passed as object, not as a Dsp4PowerLimiterMode.
                Mode.UpdateRemoteState((object)data.Mode);
                MaxOut.UpdateRemoteState(data.PowerMaxOut);
                AttackTime.UpdateRemoteState(data.PowerAttackTime / 1000);
                ReleaseTime.UpdateRemoteState(data.PowerReleaseTime / 1000);
                // SoftKneeEnable takes its value from the GarsaLinEnable field of this operation.
                SoftKneeEnable.UpdateRemoteState(data.GarsaLinEnable);
                CrossLimiterEnable.UpdateRemoteState(data.PowerCrossLimiterEnable);
            }
            return true;
        }

        public void ResetRemoteState()
        {
           
        }

        /// <summary>
        /// Marks the remote state of all eight command-backed components as invalid.
        /// SoftKneeAvailable is not touched because it is derived locally.
        /// </summary>
        public void _OnLinkDown()
        {
            AttackTime.InvalidateRemoteState();
            CrossLimiterEnable.InvalidateRemoteState();
            Enable.InvalidateRemoteState();
            MaxOut.InvalidateRemoteState();
            ReleaseTime.InvalidateRemoteState();
            SoftKneeEnable.InvalidateRemoteState();
            Mode.InvalidateRemoteState();
            PowerLimiterLocking.InvalidateRemoteState();
        }

        /// <summary>
        /// Builds a 24-byte block from the saved status of this channel's power limiter. The fields
        /// are: mode as short, enable as ushort, threshold as float, attack and decay as floats
        /// scaled by 1000, then soft knee and linking as uint each. They are written in the
        /// machine's byte order. A null status gives an empty array, and any missing key throws.
        /// </summary>
        public byte[] GetAuxPresetData(DalroVio.Audio.Entities.Status.AudioSystemStatusEntity status, string modelId)
        {
            try
            {
                List<byte> dataBytes = new List<byte>();

                if (status != null)
                {
                    Dictionary<string, object> registries;
                    try
                    {
                        // First looks for a child whose Id follows the DSP4 naming for this
                        // channel and module. If First finds none, its exception sends control to
                        // the fallback lookup that uses modelId.
                        registries = status.ChildrenStatus.First(c => c.Id.Equals(string.Format("PowerLimiterChannel{0}Module{1}DSP4", this.Channel.Index, this.Channel.Module.Index))).Registry;
                    }
                    catch
                    {
                        // If this lookup also finds no child, First throws
                        // InvalidOperationException, which propagates out of the method.
                        registries = status.ChildrenStatus.First(c => c.Id.Equals(string.Format("PowerLimiterChannel{0}Module{1}{2}", this.Channel.Index, this.Channel.Module.Index, modelId))).Registry;
                    }

                    string key;

                    object outValue;
                    key = string.Format("PowerLimiter_Powerlimitermode");
                    // Mode is unboxed directly, so the stored value must be a boxed
                    // Dsp4PowerLimiterMode.
                    if (registries.TryGetValue(key, out outValue))
                    {
                        Dsp4PowerLimiterMode powerlimiterMode = (Dsp4PowerLimiterMode)outValue;
                        byte value = 0;
                        // Limit maps to 4, Two_Step_Compressor to 3, Soft_Peak to 2 and
                        // Soft_Compressor to 1. Any other mode leaves 0. The result is widened to
                        // a 2-byte short.
                        if (powerlimiterMode == Dsp4PowerLimiterMode.Limit)
                        {
                            value = 4;
                        }
                        else if (powerlimiterMode == Dsp4PowerLimiterMode.Two_Step_Compressor)
                        {
                            value = 3;
                        }
                        else if (powerlimiterMode == Dsp4PowerLimiterMode.Soft_Peak)
                        {
                            value = 2;
                        }
                        else if (powerlimiterMode == Dsp4PowerLimiterMode.Soft_Compressor)
                        {
                            value = 1;
                        }
                        dataBytes.AddRange(BitConverter.GetBytes((short)value));
                    }
                    else
                    {
                        throw new Exception(string.Format("TryGetValue {0} failed", key));
                    }

                    key = string.Format("PowerLimiter_Powerlimiterenable");
                    if (registries.TryGetValue(key, out outValue))
                    {
                        bool powerlimiterEnable = (bool)outValue;
                        // Enable is written as a 2-byte ushort of 1 or 0. The two flags written
                        // later use 4-byte uints instead, so the field widths differ.
                        dataBytes.AddRange(BitConverter.GetBytes((ushort)(powerlimiterEnable ? 0x1 : 0x0)));
                    }
                    else
                    {
                        throw new Exception(string.Format("TryGetValue {0} failed", key));
                    }

                    key = string.Format("PowerLimiter_Powerlimiterthreshold");
                    if (registries.TryGetValue(key, out outValue))
                    {
                        // Convert.ToSingle accepts any convertible number, unlike the strict
                        // unboxing used in SetStatus, so a stored double or int both work here.
                        dataBytes.AddRange(BitConverter.GetBytes(Convert.ToSingle(outValue)));
                    }
                    else
                    {
                        throw new Exception(string.Format("TryGetValue {0} failed", key));
                    }

                    key = string.Format("PowerLimiter_Powerlimiterattacktime");
                    if (registries.TryGetValue(key, out outValue))
                    {
                        // Scaled by 1000 in the same way as the outgoing commands. For example, a
                        // stored 0.005 is written as the float 5.
                        dataBytes.AddRange(BitConverter.GetBytes(Convert.ToSingle(outValue) * 1000));
                    }
                    else
                    {
                        throw new Exception(string.Format("TryGetValue {0} failed", key));
                    }

                    key = string.Format("PowerLimiter_Powerlimiterdecaytime");
                    if (registries.TryGetValue(key, out outValue))
                    {
                        dataBytes.AddRange(BitConverter.GetBytes(Convert.ToSingle(outValue) * 1000));
                    }
                    else
                    {
                        throw new Exception(string.Format("TryGetValue {0} failed", key));
                    }

                    key = string.Format("PowerLimiter_Powerlimitersoft-kneeenable");
                    if (registries.TryGetValue(key, out outValue))
                    {
                        bool softKneeEnable = (bool)outValue;
                        // Written as a 4-byte value, so this field and the next one occupy the
                        // last 8 bytes of the 24.
                        dataBytes.AddRange(BitConverter.GetBytes((uint)(softKneeEnable ? 0x1 : 0x0)));
                    }
                    else
                    {
                        throw new Exception(string.Format("TryGetValue {0} failed", key));
                    }

                    key = string.Format("PowerLimiter_Limiterslinking");
                    if (registries.TryGetValue(key, out outValue))
                    {
                        bool limitersLinking = (bool)outValue;
                        dataBytes.AddRange(BitConverter.GetBytes((uint)(limitersLinking ? 0x1 : 0x0)));
                    }
                    else
                    {
                        throw new Exception(string.Format("TryGetValue {0} failed", key));
                    }
                }

                // When status is null, no bytes are added and an empty array is returned.
                return dataBytes.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes the Mode handler before the base class disposes the components, so no callback
        /// reaches this object during or after teardown.
        /// </summary>
        protected override void DisposeComponents()
        {
            Mode.PropertyChanged -= Mode_PropertyChanged;
            base.DisposeComponents();
        }

        /// <summary>
        /// Copies saved registry values into the editable states. Each key that is absent is
        /// skipped, so a partial status only changes what it contains. Assigning EditableState is
        /// what the components watch to send commands, so restoring a status can reach the board.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.NONE)
        {
            try
            {
                if (status != null)
                {
                    var registries = status.Registry;
                    if (registries != null)
                    {
                        object outValue;
                        var key = string.Format("PowerLimiter_Powerlimiterattacktime");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            // A direct unbox, so the stored object must be a boxed double. A boxed
                            // float or int throws InvalidCastException, unlike Convert.ToSingle in
                            // GetAuxPresetData.
                            var value = (Double)outValue;
                            AttackTime.EditableState = value;
                        }

                        key = string.Format("PowerLimiter_Powerlimiterthreshold");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            var value = (Double)outValue;
                            MaxOut.EditableState = value;
                        }

                        key = string.Format("PowerLimiter_Powerlimiterdecaytime");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            var value = (Double)outValue;
                            ReleaseTime.EditableState = value;
                        }

                        // Mode is assigned before the soft-knee value, so the Mode handler
                        // refreshes SoftKneeAvailable before SoftKneeEnable changes.
                        key = string.Format("PowerLimiter_Powerlimitermode");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            var value = (Dsp4PowerLimiterMode)outValue;
                            Mode.EditableState = value;
                        }

                        key = string.Format("PowerLimiter_Powerlimitersoft-kneeenable");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            var value = (Boolean)outValue;
                            SoftKneeEnable.EditableState = value;
                        }

                        key = string.Format("PowerLimiter_Limiterslinking");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            var value = (Boolean)outValue;
                            CrossLimiterEnable.EditableState = value;
                        }

                        // Enable is restored after the other limiter settings, so any
                        // SetPowerLimiter it triggers reads values already taken from this status.
                        key = string.Format("PowerLimiter_Powerlimiterenable");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            var value = (Boolean)outValue;
                            Enable.EditableState = value;
                        }

                        key = string.Format("PowerLimiter_PowerLimiterlocking_lock");
                        if (registries.TryGetValue(key, out outValue))
                        {
                            // Parsed from the value's string form, so either an enum name or a
                            // numeric string works. Any other text makes Enum.Parse throw. The
                            // result sets EditableLocking instead of EditableState.
                            LockingType value = (LockingType)Enum.Parse(typeof(LockingType), outValue.ToString());
                            PowerLimiterLocking.EditableLocking = value;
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
        /// Adds nothing to the base status.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.NONE)
        {
            return base.GetStatus(operation);
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes. Setting the same value
        /// twice notifies once.
        /// </summary>
        public bool LimitDspLoad
        {
            get { return m_limitDspLoad; }
            set
            {
                if (value == m_limitDspLoad) return;
                m_limitDspLoad = value;
                OnPropertyChanged("LimitDspLoad");
            }
        }
    }
}
