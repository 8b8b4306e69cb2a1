namespace DalroVio.Audio.Models.KSeries
{
    using System;
    using System.Collections.Generic;
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Commands;
    using DalroVio.Audio.Common.Operations;
    using DalroVio.Audio.Common.Operations.PresetLocking;
    using DalroVio.Audio.Components.Descriptors;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;

    /// <summary>
    /// Module of the K series version of an <see cref="Amplifier"/>.
    /// </summary>
    public class KModule : Module
    {
        #region Constructor

        /// <summary>
        /// A K module holds its channels in the order given (right, then left).
        /// </summary>
        public KModule(params KChannel[] channels)
            : base(channels)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Command to change the idle time in standby mode.
        /// </summary>
        public RemoteableComponent.WithCommand<double> IdleTime { get; private set; }

        /// <summary>
        /// Component for Vaux signal.
        /// </summary>
        public RemoteComponent<bool> VAuxOk { get; private set; }

        /// <summary>
        /// Component for IGBT signal.
        /// </summary>
        public RemoteComponent<bool> IGBTOk { get; private set; }

        /// <summary>
        /// Component for Boost signal.
        /// </summary>
        public RemoteComponent<bool> BoostOk { get; private set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Wraps base.GetComponents so the iterator below can reach the base list, because base
        /// calls are not allowed directly inside an iterator.
        /// </summary>
        private IEnumerable<IComponent> GetBaseComponents()
        {
            return base.GetComponents();
        }

        /// <summary>
        /// Gets a list of all the components of this container.
        /// </summary>
        /// <returns>The componnets of this container.</returns>
        protected override IEnumerable<IComponent> GetComponents()
        {
            // The base components come first, followed by this module's four components.
            foreach (var comp in GetBaseComponents())
                yield return comp;
            yield return BoostOk;
            yield return IdleTime;
            yield return IGBTOk;
            yield return VAuxOk;
        }

        /// <summary>
        /// Called when the container should be initialized.
        /// </summary>
        protected override void Initialize()
        {
            // Any KModule placed in a non-K amplifier fails here, which lets later code cast
            // Amplifier to KAmplifier without checking.
            if (!(Amplifier is KAmplifier))
                throw new InvalidOperationException($"{nameof(KModule)} component container can be only used inside a {nameof(KAmplifier)} component container");
        }

        /// <summary>
        /// Initializes the local components from remote status.
        /// </summary>
        protected override void InitializeComponents()
        {
            // The base components must exist first, because the IdleTime command reads channel
            // state when it runs.
            base.InitializeComponents();

            // The amplifier's model has to implement IComponentAwareEntityModel; otherwise this
            // cast throws.
            var model = (IComponentAwareEntityModel)Amplifier.Model;

            BoostOk = new RemoteComponent<bool>(this, model.GetStateDetails<EnumerableStateDetails<bool>>(BoostOkStateDescriptor.Instance), nameof(BoostOk));
            IdleTime = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(IdleTimeStateDescriptor.Instance),
                (value) =>
                {
                    // The device takes all K parameters in one command, so changing the idle time
                    // resends the current editable gain, limiter, gate, voltage and mains-current
                    // values along with it.
                    var amplifier = (KAmplifier)Amplifier;
                    var chan1 = (KChannel)Channels[0];
                    // This needs at least two channels, both KChannel.
                    var chan2 = (KChannel)Channels[1];

                    amplifier.InvokeCommandAndUpdateCounter(new SetKParameters((byte)chan1.InputGain.EditableState,
                        (byte)chan2.InputGain.EditableState, chan1.ClipLimiterEnable.EditableState,
                        chan2.ClipLimiterEnable.EditableState, chan1.GateEnable.EditableState, chan2.GateEnable.EditableState,
                        (byte)chan1.MaxOutputVoltage.EditableState, (byte)chan2.MaxOutputVoltage.EditableState,
                        (byte)amplifier.MaxMainsCurrent.EditableState, (ushort)value));
                },
                () => !Amplifier.IsInitializing, nameof(IdleTime));
            IGBTOk = new RemoteComponent<bool>(this, model.GetStateDetails<EnumerableStateDetails<bool>>(IGBTOkStateDescriptor.Instance), nameof(IGBTOk));
            VAuxOk = new RemoteComponent<bool>(this, model.GetStateDetails<EnumerableStateDetails<bool>>(VAuxOkStateDescriptor.Instance), nameof(VAuxOk));
        }

        /// <summary>
        /// Called when the link goes down.
        /// </summary>
        protected override void OnLinkDown()
        {
            base.OnLinkDown();
            // After a link loss the remote values of the new components are invalidated along with
            // the base ones.
            BoostOk.InvalidateRemoteState();
            IdleTime.InvalidateRemoteState();
            IGBTOk.InvalidateRemoteState();
            VAuxOk.InvalidateRemoteState();
        }

        /// <summary>
        /// Called when an <see cref="UpdateStatus"/> operation is received.
        /// </summary>
        /// <param name="operation">The operation received.</param>
        /// <returns><b>true</b> if the operation was well formed for this entity, <b>false</b> otherwise.</returns>
        protected override bool OnUpdateStatusOperation(UpdateStatus operation)
        {
            // The status is cast before the base handler runs, so a status that is not
            // AdvancedModuleStatus throws even when the base would reject it.
            var moduleStatus = (AdvancedModuleStatus)operation.Status.Modules[Index];
            if (base.OnUpdateStatusOperation(operation))
            {
                // Idle time is updated only when the base accepted the operation.
                IdleTime.UpdateRemoteState(moduleStatus.IdleTime);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called when an <see cref="UpdateVoltages"/> operation is received.
        /// </summary>
        /// <param name="operation">The operation received.</param>
        /// <returns><b>true</b> if the operation was well formed for this entity, <b>false</b> otherwise.</returns>
        protected override bool OnUpdateVoltagesOperation(UpdateVoltages operation)
        {
            if (base.OnUpdateVoltagesOperation(operation))
            {
                // The voltage status must be AdvancedVoltagesStatus; the health flags are applied
                // only after the base handler accepts the operation.
                var status = (AdvancedVoltagesStatus)operation.Status;
                IGBTOk.UpdateRemoteState(status.IsIGBTOk);
                BoostOk.UpdateRemoteState(status.IsBoostOk);
                VAuxOk.UpdateRemoteState(status.IsVAuxOk);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports true when at least one channel applied the locking update; if the module-level
        /// hook rejects it, the channels are not visited.
        /// </summary>
        internal bool _UpdateGeneralLockingOperationHandler(UpdateGeneralLocking operation)
        {
            if (OnUpdateGeneralLockingOperation(operation))
            {
                bool updated = false;
                foreach (var channel in Channels)
                    updated |= ((KChannel)channel)._UpdateGeneralLockingOperationHandler(operation);
                return updated;
            }
            return false;
        }

        /// <summary>
        /// Called when an <see cref="UpdateGeneralLocking"/> operation is received.
        /// </summary>
        /// <param name="operation">The operation received.</param>
        /// <returns><b>true</b> if the operation was well formed for this entity, <b>false</b> otherwise.</returns>
        protected virtual bool OnUpdateGeneralLockingOperation(UpdateGeneralLocking operation)
        {
            // By default the module accepts every locking update, so each one is forwarded to the
            // channels.
            return true;
        }
        #endregion
    }
}
