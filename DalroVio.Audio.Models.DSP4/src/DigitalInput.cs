using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The digital input feature, doesn't take part of component ownership (is not a real s/n component owner)
    /// </summary>
    public class DigitalInput : FeatureableComponentContainer
    {
        #region Fields

        /// <summary>
        /// Gets the index of this input (zero based)
        /// </summary>
        public int Index
        {
            get;
            private set;
        }        

        /// <summary>
        /// The left stream
        /// </summary>
        public Stream Left
        {
            get;
            private set;
        }

        /// <summary>
        /// The right stream
        /// </summary>
        public Stream Right
        {
            get;
            private set;
        }

        /// <summary>
        /// The parent.
        /// </summary>
        public DSP4 Parent
        {
            get;
            private set;
        }

        #endregion

        #region Components

        /// <summary>
        /// Indicates whether a signal is present or not
        /// </summary>
        public RemoteComponent<bool> Presence
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the frequency
        /// </summary>
        public RemoteComponent<double> Frequency
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of this class
        /// </summary>
        /// <param name="parent">The board to use when creating commands</param>
        /// <param name="index">The index of the input.</param>
        /// <exception cref="ArgumentNullException">Thrown if the given parent is null.</exception>
        public DigitalInput(DSP4 parent, int index)
        {
            // -----------------------------------
            // Inputs checks
            // -----------------------------------

            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            // -----------------------------------
            // Components init
            // -----------------------------------

            Parent = parent;
            Index = index;

            InitializeComponents();
            InitializeChildren();
        }

        private void InitializeComponents()
        {
            // Retrieve parent entity
            var entity = this.ParentOrDefault<IComponentContainer>(p => p is IEntity) as IEntity;
            if (entity == null)
            {
                throw new InvalidOperationException("Unable to retrieve a proper entity hosting the component container");
            }

            // Retrieve entity's model
            var model = entity.Model as IComponentAwareEntityModel;
            if (model == null)
            {
                throw new InvalidOperationException("Unable to retrieve a proper model for the component container");
            }

            // -----------------------------------
            // Components initializations
            // -----------------------------------

            Presence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(DigitalInputPresenceStateDescriptor.Instance));
            Frequency = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(DigitalInputFrequencyStateDescriptor.Instance));
        }

        private void InitializeChildren()
        {
            // Stream index 0 is left and 1 is right; GetChildren returns them in the same order.
            Left = new Stream(this, 0);
            Right = new Stream(this, 1);
        }

        #region IComponentContainer implementation

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            yield return Left;
            yield return Right;
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Presence;
            yield return Frequency;
        }

        protected override string GetContainerName()
        {
            return "Digital Input";
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }        

        #endregion


        /// <summary>
        /// Called when the status has to be updated for this firmware block
        /// </summary>
        /// <param name="updateOperation">The operation containing the values</param>
        /// <returns><c>true</c> if and only if the operation could be updated</returns>
        public bool UpdateStatusOperationHandler(Operation updateOperation)
        {
            var meters = (Common.DSP4.Operations.UpdateMeters)updateOperation;

            // The meter value is treated as a peak and divided by sqrt(2) to give RMS. The level
            // is then in dBu against 0.775 V, so a peak of 1.096 gives 0.775 and 0 dBu.
            double linearLeft = meters.Src00 / Math.Sqrt(2.0);
            // A zero level is reported as -40 instead of taking Log10(0), which would give
            // negative infinity.
            Left.Amplitude.UpdateRemoteState(linearLeft == 0 ? -40 : 20 * Math.Log10(linearLeft / .775));
            // Presence depends only on a non-zero raw meter value, independent of the dB floor.
            Left.SignalPresence.UpdateRemoteState(meters.Src00 > 0);

            double linearRight = meters.Src01 / Math.Sqrt(2.0);
            Right.Amplitude.UpdateRemoteState(linearRight == 0 ? -40 : 20 * Math.Log10(linearRight / .775));
            Right.SignalPresence.UpdateRemoteState(meters.Src01 > 0);

            return true;
        }

        /// <summary>
        /// Reset the remote state of all components of this component container
        /// </summary>
        public void ResetRemoteState()
        {
            Presence.ResetRemoteState();
            Frequency.ResetRemoteState();
            Left.ResetRemoteState();
            Right.ResetRemoteState();
        }

        /// <summary>
        /// Called when the link goes down
        /// </summary>
        public void _OnLinkDown()
        {
            Left._OnLinkDown();
            Right._OnLinkDown();
            Frequency.InvalidateRemoteState();
            // Presence is forced to false before it is invalidated, so any reader of the last
            // value sees no signal instead of a stale true.
            Presence.UpdateRemoteState(false);
            Presence.InvalidateRemoteState();
        }
    }
}
