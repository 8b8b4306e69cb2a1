/*
 * Exposes a board's three-axis acceleration readings as remote components of a parent entity, and
 * derives pitch and roll from them. The constructor resolves the owning entity's model and builds
 * X, Y and Z from its numerical state details, then builds computed Pitch and Roll on top of them.
 * Incoming accelerometer operations push new axis values into X, Y and Z and rebuild Pitch and
 * Roll. ResetRemoteState and _OnLinkDown act on the three axes only, and only those three are
 * yielded as the container's components.
 */
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Models.DSP4.Components;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.DSP4
{
    public class Accelerometer : FeatureableComponentContainer
    {
        public RemoteComponent<double> X { get; private set; }

        public RemoteComponent<double> Y { get; private set; }

        public RemoteComponent<double> Z { get; private set; }

        public ComputedComponent<double> Pitch { get; private set; }

        public ComputedComponent<double> Roll { get; private set; }

        public IComponentContainer Parent { get; private set; }

        /// <summary>
        /// Parent must be assigned before InitializeComponents runs, because the entity lookup
        /// there goes through GetParent, which returns this property. A null parent throws
        /// ArgumentNullException before anything is built.
        /// </summary>
        public Accelerometer(IComponentContainer parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            this.Parent = parent;
            InitializeComponents();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return X;
            yield return this.Y;
            yield return this.Z;
        }

        protected override string GetContainerDescription()
        {
            return "Accelerometer Board";
        }

        protected override string GetContainerName()
        {
            return "Accelerometer";
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }

        

        private void InitializeComponents()
        {
            // Searches the container chain for an IEntity. If none is found, or its model is not
            // an IComponentAwareEntityModel, construction fails with InvalidOperationException and
            // no components exist.
            IEntity entity = this.ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;
            if (entity == null)
                throw new InvalidOperationException("The Accelerometer requires a parent entity");

            IComponentAwareEntityModel model = entity.Model as IComponentAwareEntityModel;
            if (model == null)
                throw new InvalidOperationException("The model does not support components");

            X = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AccelerometerXStateDescriptor.Instance), null);
            Y = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AccelerometerYStateDescriptor.Instance), null);
            Z = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AccelerometerZStateDescriptor.Instance), null);

            // Pitch is Math.Atan2 of its first two inputs, here Y then Z, in radians within -π..π.
            // For Y = 1 and Z = 1 it is atan2(1, 1) ≈ 0.785 (45°), and for Y = 1, Z = 0 it is π/2.
            Pitch = new CustomComputedComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AccelerometerPitchStateDescriptor.Instance), inputs => Math.Atan2(inputs[0], inputs[1]), this.Y, this.Z);
            // Roll applies the same formula to X then Z, so X = -1, Z = 1 gives about -0.785.
            Roll = new CustomComputedComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AccelerometerRollStateDescriptor.Instance), inputs => Math.Atan2(inputs[0], inputs[1]), this.X, this.Z);
        }

        public bool UpdateAccelerometerDataOperationHandler(Operation updateInformationOperation)
        {
           // The direct cast throws InvalidCastException for any other operation type, before any
           // axis is touched.
           UpdateAccelerometerData action = (UpdateAccelerometerData)updateInformationOperation;
 
           X.UpdateRemoteState(action.XAxisAccelerometers);
           Y.UpdateRemoteState(action.YAxisAccelerometers);
           Z.UpdateRemoteState(action.ZAxisAccelerometers);

            // After the axes are updated, the entity and model are looked up again with the same
            // failure rules as in InitializeComponents. Pitch and Roll are then replaced by new
            // computed components over the current X, Y and Z.
            IEntity entity = this.ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;
            if (entity == null)
                throw new InvalidOperationException("The Accelerometer requires a parent entity");

            IComponentAwareEntityModel model = entity.Model as IComponentAwareEntityModel;
            if (model == null)
                throw new InvalidOperationException("The model does not support components");

            Pitch = new CustomComputedComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AccelerometerPitchStateDescriptor.Instance), inputs => Math.Atan2(inputs[0], inputs[1]), this.Y, this.Z);
            Roll = new CustomComputedComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(AccelerometerRollStateDescriptor.Instance), inputs => Math.Atan2(inputs[0], inputs[1]), this.X, this.Z);

            return true;
               
        }

        public void ResetRemoteState()
        {
            X.ResetRemoteState();
            Y.ResetRemoteState();
            Z.ResetRemoteState();
        }

        
        public void _OnLinkDown()
        {
            // On link loss the three axes are invalidated; Pitch and Roll are not touched here.
            X.InvalidateRemoteState();
            Y.InvalidateRemoteState(); 
            Z.InvalidateRemoteState(); 
        }

    }


}
