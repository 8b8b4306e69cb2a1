/*
 * Holds the limiter settings of one KDSP channel as five remote-synchronized components: enable,
 * threshold, attack time, decay time and locking level. _Initialize must run once with the parent
 * channel before anything else, because it creates the components from subclass-supplied state
 * details and resynchronize callbacks. IsNotInitializing is handed to each component as a
 * condition, and it reads the owning amplifier's initializing flag through the channel. GetStatus
 * and SetStatus store the editable values as a versioned byte blob under the "buflim" registry key
 * in one fixed order. Subclasses feed device values in through the Set...RemoteState helpers, and
 * a link loss invalidates every remote state.
 */
using DalroVio.Entities;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System.Collections.Generic;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Common.KDSP;
using System;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Entities.Features;
using DalroVio.FastSerialization;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Limiter, limits the signal using threshold, attack time and decay time.
    /// </summary>
    public abstract class Limiter : FeatureableComponentContainer, ILockableComponentContainer<ushort>
    {
        /// <summary>
        /// Null until _Initialize assigns it. Locker, IsNotInitializing and GetParent all go
        /// through this property.
        /// </summary>
        public KDSPChannel Channel { get; private set; }

        /// <summary>
        /// Sets and gets the limiter state, Activated when true.
        /// </summary>
        public RemoteableComponent. WithCommand<bool> Enable { get; private set; }

        /// <summary>
        /// Explicit interface member that returns the same typed locker, so both interfaces see the
        /// channel's lock code.
        /// </summary>
        ILockerComponent IProtectedComponentContainer.Locker => Locker;
        /// <summary>
        /// Gets locker component for channel.
        /// </summary>
        public ILockerComponent<ushort> Locker => Channel.ChannelLockCode;

        /// <summary>
        /// Sets and gets the limiter threshold value.
        /// </summary>
        public RemoteableComponent.WithCommand<double> Threshold { get; private set; }

        /// <summary>
        /// Sets and gets the limiter attack time value.
        /// </summary>
        public RemoteableComponent.WithCommand<double> AttackTime { get; private set; }

        /// <summary>
        /// Sets and gets the limiter release time value.
        /// </summary>
        public RemoteableComponent.WithCommand<double> DecayTime { get; private set; }

        /// <summary>
        /// Explicit interface member exposing the typed Locking component as a plain editable
        /// component.
        /// </summary>
        IEditableComponent<LockingType> ILockableComponentContainer.Locking => Locking;

        /// <summary>
        /// Sets and gets the locking level
        /// </summary>
        public RemoteableComponent.WithCommand<LockingType> Locking { get; private set; }

        /// <inheritdoc/>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            BaseStatus status = new BaseStatus { Id = StatusHelper.GetContainerFullName(this) };
            using (SerializationWriter sw = new SerializationWriter())
            {
                // Format version byte. SetStatus accepts only 0, so a layout change needs a new
                // value here and matching handling there.
                sw.Write((byte)0x00);

                // The field order is bool, double, double, double, byte. SetStatus reads in
                // exactly this order, so reordering would misread blobs that are already stored.
                sw.Write(Enable.EditableState);
                sw.Write(Threshold.EditableState);
                sw.Write(AttackTime.EditableState);
                sw.Write(DecayTime.EditableState);
                // LockingType is narrowed to a single byte, so its values must fit in 0..255 to
                // round-trip.
                sw.Write((byte)Locking.EditableState);

                status.Registry.Add("buflim", sw.ToArray());
                return status;
            }
        }

        /// <inheritdoc/>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            object writerStatus;
            // A null status, or one without the "buflim" key, leaves all five values untouched.
            if ((status != null) && (status.Registry.TryGetValue("buflim", out writerStatus)))
            {
                // A registry value that is not a byte array is ignored silently.
                var buffer = writerStatus as byte[];
                if (buffer != null)
                {
                    using (SerializationReader sr = new SerializationReader(buffer))
                    {
                        byte preVers = sr.ReadByte();
                        // An unknown version returns before any assignment, so a blob is never
                        // applied halfway.
                        if (preVers != 0)
                        { return; }

                        Enable.EditableState = sr.ReadBoolean();
                        Threshold.EditableState = sr.ReadDouble();
                        AttackTime.EditableState = sr.ReadDouble();
                        DecayTime.EditableState = sr.ReadDouble();
                        Locking.EditableState = (LockingType)sr.ReadByte();
                    }
                }
            }
        }

        /// <summary>
        /// Yields the five limiter components in the same order they are created.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Enable;
            yield return Threshold;
            yield return AttackTime;
            yield return DecayTime;
            yield return Locking;
        }

        /// <summary>
        /// Throws InvalidOperationException on a second call. Channel is set before the components
        /// are built because the IsNotInitializing delegate they receive dereferences Channel.
        /// </summary>
        internal void _Initialize(KDSPChannel parent)
        {
            if ((Channel != null))
                throw new InvalidOperationException("The Limiter is already initialized");

            this.Channel = parent;
            InitializeComponents();
        }

        protected abstract void OnResynchronizeEnable(bool value);

        protected abstract void OnResynchronizeThreshold(double value);

        protected abstract void OnResynchronizeAttackTime(double value);

        protected abstract void OnResynchronizeDecayTime(double value);

        protected abstract void OnResynchronizeLocking(LockingType value); 

        /// <summary>
        /// Each component gets its state details and resynchronize callback from the subclass, plus
        /// IsNotInitializing and a label. The same predicate is then registered for synchronization
        /// on editable-state changes. An override that skips base leaves these properties null, and
        /// GetStatus, SetStatus and OnLinkDown dereference them.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            Enable = new RemoteableComponent.WithCommand<bool>(this, GetEnableStateDetails(), OnResynchronizeEnable, IsNotInitializing, "Limiter enable");
            Threshold = new RemoteableComponent.WithCommand<double>(this, GetThresholdStateDetails(), OnResynchronizeThreshold, IsNotInitializing, "Limiter threshold");
            AttackTime = new RemoteableComponent.WithCommand<double>(this, GetAttackTimeStateDetails(), OnResynchronizeAttackTime, IsNotInitializing, "Limiter attack time");
            DecayTime = new RemoteableComponent.WithCommand<double>(this, GetDecayTimeStateDetails(), OnResynchronizeDecayTime, IsNotInitializing, "Limiter decay time");
            Locking = new RemoteableComponent.WithCommand<LockingType>(this, GetLockingStateDetails(), OnResynchronizeLocking, IsNotInitializing, "Limiter locking");
            Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Threshold.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            AttackTime.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            DecayTime.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        protected abstract BooleanStateDetails GetEnableStateDetails();

        protected abstract NumericalChangeableStateDetails GetThresholdStateDetails();

        protected abstract NumericalChangeableStateDetails GetAttackTimeStateDetails();

        protected abstract NumericalChangeableStateDetails GetDecayTimeStateDetails();

        protected abstract EnumerableStateDetails<LockingType> GetLockingStateDetails();

        /// <summary>
        /// Goes through Channel.Module.Amplifier, so it needs _Initialize to have run first.
        /// </summary>
        protected internal bool IsNotInitializing()
        {
            return !Channel.Module.Amplifier.IsInitializing;
        }

        /// <summary>
        /// The underscore-prefixed internal members give code in this assembly an entry point,
        /// while subclasses customize the protected virtual or abstract hook behind each one.
        /// </summary>
        internal void _RealignRemoteStateFromEditableState() => RealignRemoteStateFromEditableState();

        /// <summary>
        /// Copies each component's current editable value into its remote state, for all five
        /// components.
        /// </summary>
        protected virtual void RealignRemoteStateFromEditableState()
        {
            Enable.UpdateRemoteState(Enable.EditableState);
            Threshold.UpdateRemoteState(Threshold.EditableState);
            AttackTime.UpdateRemoteState(AttackTime.EditableState);
            DecayTime.UpdateRemoteState(DecayTime.EditableState);
            Locking.UpdateRemoteState(Locking.EditableState);
        }

        /// <summary>
        /// Forwards to the subclass, which decides which limiter parameters go into the preset
        /// collection.
        /// </summary>
        internal void _PopulatePresetParameters(ChannelParametersCollection collection) => OnPopulatePresetParameters(collection);

        protected abstract void OnPopulatePresetParameters(ChannelParametersCollection collection);

        /// <summary>
        /// Update the limiter enable state from a remote source. 
        /// </summary>
        /// <param name="value">Remote value.</param>
        protected void SetEnableRemoteState(bool value) => Enable.UpdateRemoteState(value);

        /// <summary>
        /// Update the limiter threshold level from a remote source. 
        /// </summary>
        /// <param name="value">Remote value.</param>
        protected void SetThresholdRemoteState(double value) => Threshold.UpdateRemoteState(value);

        /// <summary>
        /// Update the limiter attack time from a remote source. 
        /// </summary>
        /// <param name="value">Remote value.</param>
        protected void SetAttackTimeRemoteState(double value) => AttackTime.UpdateRemoteState(value);

        /// <summary>
        /// Update the limiter decay time from a remote source. 
        /// </summary>
        /// <param name="value">Remote value.</param>
        protected void SetDecayTimeRemoteState(double value) => DecayTime.UpdateRemoteState(value);

        /// <summary>
        /// Update the locking level from a remote source. 
        /// </summary>
        /// <param name="value">Remote value.</param>
        protected void SetLockingRemoteState(LockingType value) => Locking.UpdateRemoteState(value);

        /// <summary>
        /// Internal trigger for the link-loss hook below.
        /// </summary>
        internal void _LinkDown() => OnLinkDown();

        /// <summary>
        /// Marks the remote state of all five components invalid. Overrides should call base so
        /// none of them keeps a stale value.
        /// </summary>
        protected virtual void OnLinkDown()
        {
            Enable.InvalidateRemoteState();
            Threshold.InvalidateRemoteState();
            AttackTime.InvalidateRemoteState();
            DecayTime.InvalidateRemoteState();
            Locking.InvalidateRemoteState();
        }

        /// <summary>
        /// The meaning of the returned bool is defined by each subclass's implementation.
        /// </summary>
        internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation) => OnUpdateChannelStatusOperation(operation);

        protected abstract bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation);

        /// <summary>
        /// Public entry point. How the collection is interpreted is left entirely to the subclass.
        /// </summary>
        public void ImportParameters(ChannelParametersCollection collection) => OnImportParameters(collection);

        protected abstract void OnImportParameters(ChannelParametersCollection collection);

        /// <summary>
        /// Makes the channel the parent in the component tree. It returns null before _Initialize.
        /// </summary>
        protected override IComponentContainer GetParent() => this.Channel;
    }
}
