/*
 * Represents one analog input as a voltage reading and a signal-presence flag, both remote
 * components bound to the parent entity's model. The index given at construction decides which
 * field of a meters operation feeds the input. Index 0 uses the main input level converted to
 * decibels, while 1 and 2 use the two auxiliary values as they arrive. Reset and link-down
 * handling act on both components, while GetComponents yields only Voltage.
 */
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.DSP4
{

    public class AnalogInput : FeatureableComponentContainer
    {
        public RemoteComponent<double> Voltage { get; private set; }

        public RemoteComponent<bool> SignalPresence { get; private set; }

        public IComponentContainer Parent { get; private set; }

        /// <summary>
        /// Selects the meter source in UpdateMetersOperationHandler. Any index other than 0, 1 or 2
        /// makes that handler update nothing, though it still returns true.
        /// </summary>
        private readonly int m_index;

        public AnalogInput(IComponentContainer parent, int index)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            this.Parent = parent;
            m_index = index;
            InitializeComponents();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Voltage;
        }

        protected override string GetContainerDescription()
        {
            return "Analog Input Board";
        }

        protected override string GetContainerName()
        {
            return "AnalogInput";
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }

        private void InitializeComponents()
        {
            IEntity entity = this.ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;
            if (entity == null)
                throw new InvalidOperationException("The AnalogInput requires a parent entity");

            IComponentAwareEntityModel model = entity.Model as IComponentAwareEntityModel;
            if (model == null)
                throw new InvalidOperationException("The model does not support components");

            Voltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AnalogInputVoltageStateDescriptor.Instance), null);
            SignalPresence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(AnalogInputSignalPresenceStateDescriptor.Instance), null);
        }

        public bool UpdateMetersOperationHandler(Operation updateOperation)
        {
            UpdateMeters action = (UpdateMeters)updateOperation;
            if (m_index == 0)
            {
                // Vin is divided by √2 to get an RMS value, then expressed in decibels against
                // 0.775 V. For example, Vin ≈ 1.096 gives RMS ≈ 0.775 and 0 dB, and Vin ≈ 10.96
                // gives +20 dB. A zero RMS is pinned at -40 instead of passing 0 to Math.Log10,
                // which would give negative infinity.
                double vInRms = action.Vin / Math.Sqrt(2);
                double dBv = vInRms == 0 ? -40 : 20 * Math.Log10(vInRms / 0.775);
                Voltage.UpdateRemoteState(dBv);
                // On every index, presence is true only for a strictly positive reading.
                SignalPresence.UpdateRemoteState(action.Vin > 0);
            }
            if (m_index == 1)
            {
                // Auxiliary values are stored as received, without the decibel conversion used for
                // index 0.
                Voltage.UpdateRemoteState(action.Aux0);
                SignalPresence.UpdateRemoteState(action.Aux0 > 0);
            }
            if (m_index == 2)
            {
                Voltage.UpdateRemoteState(action.Aux1);
                SignalPresence.UpdateRemoteState(action.Aux1 > 0);

            }

            return true;
        }

        public void ResetRemoteState()
        {
            Voltage.ResetRemoteState();
            SignalPresence.ResetRemoteState();
        }

        
        public void _OnLinkDown()
        {
            Voltage.InvalidateRemoteState();
            // Presence is forced to false before being invalidated, so the value left behind the
            // invalid state is false rather than the last reading.
            SignalPresence.UpdateRemoteState(false);
            SignalPresence.InvalidateRemoteState();
        }
    }


}
