/*
 * Holds a KDSP channel's damping factor, damping mode and damping-control locking as three
 * remoteable components. _Initialize must run before anything else: it binds the channel, takes
 * state details from the amplifier's model and wires each component so that edits send the
 * matching KDSP command through the amplifier. Device reports enter through
 * _UpdateChannelStatusOperation. Presets and saved status enter through ImportParameters and
 * SetStatus, and leave through GetStatus and _PopulatePresetParameters. _LinkDown invalidates the
 * remote states, while _RealignRemoteStateFromEditableState copies the editable values into them.
 */
using DalroVio.Audio.Common.Commands.KDSP;
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Operations.PresetLocking.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.FastSerialization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public sealed class DampingController : ComponentContainer,
        ILockableComponentContainer<ushort>
    {
        /// <summary>
        /// DampingFactor component of this ActiveDampingControl object.
        /// </summary>
        public RemoteableComponent.WithCommand<double> DampingFactor { get; private set; }
        /// <summary>
        /// DampingMode component of this ActiveDampingControl object.
        /// </summary>
        public RemoteableComponent.WithCommand<DampingMode> DampingMode { get; private set; }
        /// <summary>
        /// The Locking component of this object.
        /// </summary>
        public RemoteableComponent.WithCommand<LockingType> Locking { get; private set; }
        /// <summary>
        /// Gets the channel container component of this ActiveDampingControl object.
        /// </summary>
        public KDSPChannel Channel { get; private set; }

        /// <summary>
        /// Both Locker members return the channel's lock code component, so they dereference
        /// Channel and fail with a NullReferenceException before _Initialize has set it.
        /// </summary>
        ILockerComponent IProtectedComponentContainer.Locker => Locker;

        public ILockerComponent<ushort> Locker => Channel.ChannelLockCode;

        IEditableComponent<LockingType> ILockableComponentContainer.Locking => Locking;

        #region Overridden methods

        /// <summary>
        /// Mode is stored as short and locking as byte. SetStatus unboxes them with exactly these
        /// types, and a mismatch there would throw InvalidCastException.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation) =>
            new BaseStatus
            {
                Id = StatusHelper.GetContainerFullName(this),
                Registry =
                {
                    ["DampingFactor"] = DampingFactor.EditableState,
                    ["DampingMode"] = (short)DampingMode.EditableState,
                    ["Locking"] = (byte)Locking.EditableState,
                }
            };

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            if (status == null)
                return;

            // Two formats are accepted. "bufdamping" holds a packed buffer, and any other status
            // uses separate keys. A "bufdamping" value that is not a byte array changes nothing.
            if (status.Registry.TryGetValue("bufdamping", out var value))
            {
                if (value is byte[] bytes)
                {
                    using var reader = new SerializationReader(bytes);

                    // A leading byte other than 0 makes the whole buffer be ignored. Otherwise the
                    // fields follow in a fixed order: double factor, Int16 mode, byte locking.
                    if (reader.ReadByte() != 0)
                        return;

                    DampingFactor.EditableState = reader.ReadDouble();
                    DampingMode.EditableState = (DampingMode)reader.ReadInt16();
                    Locking.EditableState = (LockingType)reader.ReadByte();

                    reader.Close();
                }
            }
            else
            {
                // These casts mirror the boxed types written by GetStatus.
                DampingFactor.EditableState = (double)status.Registry["DampingFactor"];
                DampingMode.EditableState = (DampingMode)(short)status.Registry["DampingMode"];
                Locking.EditableState = (LockingType)(byte)status.Registry["Locking"];
            }
        }

        #endregion

        /// <summary>
        /// Copies device-reported parameters into the remote states only; the editable states are
        /// left untouched. The method always returns true.
        /// </summary>
        internal bool _UpdateChannelStatusOperation(UpdateChannelStatus operation)
        {
            DampingFactor.UpdateRemoteState(operation.Parameters.DampingFactor);
            DampingMode.UpdateRemoteState(operation.Parameters.DampingMode);
            Locking.UpdateRemoteState(operation.Parameters.Locking.DampingControl);
            return true;
        }

        public void ImportParameters(ChannelParametersCollection collection)
        {
            // Writes editable states only; _PopulatePresetParameters performs the reverse mapping.
            DampingFactor.EditableState = collection.DampingFactor;
            DampingMode.EditableState = collection.DampingMode;
            Locking.EditableState = collection.Locking.DampingControl;
        }

        internal void _Initialize(KDSPChannel channel)
        {
            Channel = channel;
            // The casts require the channel's amplifier to be a KDSPAmplifier and its model to
            // implement IComponentAwareEntityModel; otherwise they throw InvalidCastException.
            KDSPAmplifier amplifier = (KDSPAmplifier)channel.Module.Amplifier;
            var model = (IComponentAwareEntityModel)amplifier.Model;

            // The details come from BaseKDSPModel's register through the descriptor. Each command
            // targets this channel's DSP identifier and also updates the amplifier's KDSP counter.
            DampingFactor = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(DampingFactorStateDescriptor.Instance),
                value => amplifier.InvokeCommandAndUpdateKDSPCounter(new SetDampingFactor(channel._GetDSPIdentifier(), value)));

            DampingMode = new RemoteableComponent.WithCommand<DampingMode>(this, model.GetStateDetails<EnumerableStateDetails<DampingMode>>(DampingModeStateDescriptor.Instance),
                value => amplifier.InvokeCommandAndUpdateKDSPCounter(new SetDampingMode(channel._GetDSPIdentifier(), value)));

            Locking = new RemoteableComponent.WithCommand<LockingType>(this, model.GetStateDetails<EnumerableStateDetails<LockingType>>(DampingControlLockingStateDescriptor.Instance),
                value =>
                {
                    // SetChannelLocking carries the channel's whole locking set. The current
                    // parameters are fetched and only DampingControl is replaced, so other locking
                    // fields are resent unchanged.
                    var parameters = channel._GetChannelLockingParameters();
                    parameters.DampingControl = value;
                    amplifier.InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(channel._GetDSPIdentifier(), parameters));
                });

            // Each component gets IsNotInitializing as its synchronization condition, which is
            // evaluated against the amplifier's current state.
            DampingFactor.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            DampingMode.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

        }

        /// <summary>
        /// Reads the amplifier's IsInitializing flag afresh on every call.
        /// </summary>
        private bool IsNotInitializing() => !Channel.Module.Amplifier.IsInitializing;

        #region Overridden methods

        /// <summary>
        /// Enumerates the same three components in a fixed order.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return DampingFactor;
            yield return DampingMode;
            yield return Locking;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Marks all three remote states invalid while the editable values stay as they are.
        /// </summary>
        internal void _LinkDown()
        {
            DampingFactor.InvalidateRemoteState();
            DampingMode.InvalidateRemoteState();
            Locking.InvalidateRemoteState();
        }

        /// <summary>
        /// Makes each remote state equal to its editable value without invoking any command
        /// delegate directly.
        /// </summary>
        internal void _RealignRemoteStateFromEditableState()
        {
            DampingFactor.UpdateRemoteState(DampingFactor.EditableState);
            DampingMode.UpdateRemoteState(DampingMode.EditableState);
            Locking.UpdateRemoteState(Locking.EditableState);
        }

        #endregion

        #region Private utilities methods

        /// <summary>
        /// Mirrors ImportParameters. Only DampingControl inside the locking set is written.
        /// </summary>
        internal void _PopulatePresetParameters(ChannelParametersCollection collection)
        {
            collection.DampingFactor = DampingFactor.EditableState;
            collection.DampingMode = DampingMode.EditableState;
            collection.Locking.DampingControl = Locking.EditableState;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// The channel is the parent, which links this container into the channel's hierarchy.
        /// </summary>
        protected override IComponentContainer GetParent() => Channel;
        protected override string GetContainerName() => "Active DampingControl™";
        protected override string GetContainerDescription() => "The Active DampingControl™";

        #endregion
    }
}
