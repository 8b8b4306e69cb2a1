/*
 * Module container for D amplifiers that adds negative and positive bus voltage readings to the
 * base Module components. Both readings are built from the model's numerical details in
 * InitializeComponents. They are updated from voltage operations by this module's index and
 * invalidated when the link goes down. The Channels cast expects the DChannel array passed to the
 * constructor.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Entities;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Audio.Services;
using DalroVio.Audio.Path;

using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Utilities;
using DalroVio.Globalization;
using DalroVio.Logging;


namespace DalroVio.Audio.Models.DSeries {
    public class DModule : Module {

        public RemoteComponent<double> NegativeBusVoltage { get; private set; }
        public RemoteComponent<double> PositiveBusVoltage { get; private set; }


        /// <summary>
        /// The cast assumes base.Channels is a DChannel array, which is the only array type the
        /// internal constructor accepts.
        /// </summary>
        public new DChannel[] Channels {
            get { return (DChannel[])base.Channels; }
        }


        internal DModule(DChannel[] channels)
            : base(channels) {}


        private IEnumerable<IComponent> GetBaseComponents() {
            return base.GetComponents();
        }

        protected override IEnumerable<IComponent> GetComponents() {
            foreach (IComponent component in GetBaseComponents()) {
                yield return component;
            }

            yield return NegativeBusVoltage;
            yield return PositiveBusVoltage;
        }

        /// <summary>
        /// Both voltage properties stay null until this runs, so GetComponents called earlier
        /// yields null entries.
        /// </summary>
        protected override void InitializeComponents() {
            base.InitializeComponents();

            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Amplifier.Model;
            NegativeBusVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(NegativeBusVoltageStateDescriptor.Instance), null);
            PositiveBusVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(PositiveBusVoltageStateDescriptor.Instance), null);
            
        }

        /// <summary>
        /// Unlike DChannel, these readings are only invalidated and not reset to a default value.
        /// </summary>
        protected override void OnLinkDown() {
            base.OnLinkDown();
            NegativeBusVoltage.InvalidateRemoteState();
            PositiveBusVoltage.InvalidateRemoteState();
        }

        protected override bool OnUpdateVoltagesOperation(UpdateVoltages operation) {
            if (base.OnUpdateVoltagesOperation(operation)) {
                // Each bus voltage array is indexed by this module's Index and read only after the
                // base handler returns true.
                NegativeBusVoltage.UpdateRemoteState(operation.Status.NegativeBusVoltages[Index]);
                PositiveBusVoltage.UpdateRemoteState(operation.Status.PositiveBusVoltages[Index]);
         
                return true;
            }

            return false;
        }
    }
}
