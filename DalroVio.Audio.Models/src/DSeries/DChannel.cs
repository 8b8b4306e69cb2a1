/*
 * Channel container for D modules that adds an input voltage level reading to the
 * AttenuableChannel components. The reading is created in InitializeComponents from the model's
 * discrete details and set from meter updates. It is reset to its default when the link drops or a
 * status update reports no signal. GetComponents yields the base components first and the input
 * level last.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Entities;
using DalroVio.Audio.Common.Entities.ChannelComponents;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Services;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Utilities;
using DalroVio.Globalization;


namespace DalroVio.Audio.Models.DSeries {
    public class DChannel : AttenuableChannel {

        public RemoteComponent<int> InputVoltageLevel { get; private set; }


        internal DChannel() {
        }


        private IEnumerable<IComponent> GetBaseComponents() {
            return base.GetComponents();
        }

        protected override IEnumerable<IComponent> GetComponents() {
            foreach (IComponent component in GetBaseComponents()) {
                yield return component;
            }

            yield return InputVoltageLevel;
        }

        protected override void Initialize() {
            base.Initialize();
            // The check follows base.Initialize; a channel placed in a module that is not a
            // DModule throws InvalidOperationException.
            if (!((object)this.Module is DModule)) {
                throw new System.InvalidOperationException("DChannel component container can be only used inside a DModule component container");
            }
        }

        protected override void InitializeComponents() {
            base.InitializeComponents();
            // The cast expects the amplifier's model to implement IComponentAwareEntityModel,
            // which BaseDRModel does.
            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Module.Amplifier.Model;
            InputVoltageLevel = new RemoteComponent<int>(this, model.GetStateDetails<DiscreteStateDetails>(InputVoltageLevelStateDescriptor.Instance), null);
        }

        protected override void OnLinkDown() {
            base.OnLinkDown();
            // Invalidates first, then writes the register default, so the level does not keep the
            // last metered value.
            InputVoltageLevel.InvalidateRemoteState();
            InputVoltageLevel.UpdateRemoteState(InputVoltageLevel.StateDetails.Default);
        }

        protected override bool OnUpdateStatusOperation(UpdateStatus operation) {
            if (base.OnUpdateStatusOperation(operation)) {
                // Indexed by module index, then channel index; with no signal the level drops to
                // its default, while a present signal leaves the metered value as it is.
                if (!operation.Status.Modules[Module.Index].Channels[Index].IsSignalPresent) {
                    InputVoltageLevel.UpdateRemoteState(InputVoltageLevel.StateDetails.Default);
                }
                return true;
            }
            return false;
        }

        protected override bool OnUpdateMetersOperation(UpdateMeters operation) {
            if (base.OnUpdateMetersOperation(operation)) {
                // Read as uint, then cast to int, and applied only after the base handler accepts
                // the operation.
                uint level = (uint)operation.OtherMeters[Module.Index][Index];
                InputVoltageLevel.UpdateRemoteState((int)level);
                return true;
            }
            return false;
        }
   }

}
