/*
 * Represents one GPI. It holds a Mode component and an optional binding to a physical entity.
 * CanBeAssigned is derived from IsAssignable and the current mode, and is recomputed whenever
 * either one changes. TryAssign binds or unbinds an entity, sets IsAssigned and forces Mode to
 * HandledBy4221 or None. The common-contract IGpi members forward to the same binding. Disposal
 * releases the binding, and a successful initialization clears a HandledBy4221 mode that has no
 * bound entity.
 */
using System.ComponentModel;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Blocks.Gpio
{
    public class Gpi : BlockBase, IGpi, DalroVio.Audio.Common.GPI.IGpi
    {
        #region Enums
        public enum StateDetails
        {
            Mode
        }
        #endregion

        #region Fields
        private IPhysicalEntity m_assignedEntity;
        private bool m_canBeAssigned;
        private bool m_isAssigned;
        /// <summary>
        /// Set only for the duration of a TryAssign call, so nested calls fail instead of changing
        /// the binding halfway.
        /// </summary>
        private bool m_isAssigning;
        #endregion

        #region Properties
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool CanBeAssigned
        {
            get
            {
                return m_canBeAssigned;
            }
            private set
            {
                if (m_canBeAssigned == value)
                    return;

                m_canBeAssigned = value;
                OnPropertyChanged("CanBeAssigned");
            }
        }

        public bool IsAssigned
        {
            get
            {
                return m_isAssigned;
            }
            private set
            {
                if (m_isAssigned == value)
                    return;

                m_isAssigned = value;
                OnPropertyChanged("IsAssigned");
            }
        }

        public bool IsAssignable
        {
            get { return m_isAssignable; }
            internal set
            {
                if (m_isAssignable == value) return;
                m_isAssignable = value;
                OnPropertyChanged("IsAssignable");
                updateCanBeAssigned();
            }
        }
        /// <summary>
        /// Initialized to true, and field initializers run before the constructor body, so the
        /// first updateCanBeAssigned sees an assignable GPI.
        /// </summary>
        private bool m_isAssignable = true;

        public EditableComponent<GpiMode> Mode { get; private set; }
        #endregion

        #region Constructors
        public Gpi(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            Mode = new EditableComponent<GpiMode>(this, GetStateDetails<GpiMode>(StateDetails.Mode)) { Name = "mode"};
            AddComponent(Mode);
            Mode.PropertyChanged += mode_PropertyChanged;

            // The Mode subscription reacts only to later changes, so the initial CanBeAssigned
            // value has to be computed here.
            updateCanBeAssigned();
        }
        #endregion

        #region Private Methods
        private void mode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditableComponent<GpiMode>.EditableState))
                updateCanBeAssigned();
        }

        private void updateCanBeAssigned()
        {
            var newVal = IsAssignable;
            if (newVal)
            {
                var mode = Mode.EditableState;
                // Example: when IsAssignable is true, the mode None or HandledBy4221 gives true
                // and any other mode gives false. When IsAssignable is false, the result is false
                // whatever the mode.
                newVal = mode == GpiMode.None || mode == GpiMode.HandledBy4221;
            }
            CanBeAssigned = newVal;
        }
        #endregion

        #region Overriden Methods
        protected override void DisposeComponents()
        {
            Mode.PropertyChanged -= mode_PropertyChanged;
            base.DisposeComponents();
        }

        protected override void DisposeReferences()
        {
            // Releases the binding through TryAssign with null. That call is subject to the same
            // guards as any other unassign.
            TryAssign(null);
            base.DisposeReferences();
        }

        public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
            base.OnInitializationSucceeded(args);

            // HasFlag tests the HandledBy4221 bits, so a combined mode that includes them is also
            // reset when no entity is bound.
            if (!IsAssigned && Mode.EditableState.HasFlag(GpiMode.HandledBy4221))
            {
                Mode.EditableState = GpiMode.None;
            }
        }
        #endregion

        #region Public Methods
        // The GPI wrappers of the audio common contracts see the same binding (their physical
        // entity contract is another copy: an entity of the other copy cannot be bound).
        DalroVio.Audio.Common.PhysicalEntities.IPhysicalEntity DalroVio.Audio.Common.GPI.IGpi.GetAssignedEntity() =>
            m_assignedEntity as DalroVio.Audio.Common.PhysicalEntities.IPhysicalEntity;

        /// <summary>
        /// A null control unbinds. A non-null control that is not also a local IPhysicalEntity
        /// returns false and leaves the binding unchanged.
        /// </summary>
        bool DalroVio.Audio.Common.GPI.IGpi.TryAssign(DalroVio.Audio.Common.PhysicalEntities.IPhysicalEntity control) =>
            control == null ? TryAssign(null) : control is IPhysicalEntity entity && TryAssign(entity);

        public IPhysicalEntity GetAssignedEntity()
        {
            return m_assignedEntity;
        }

        public bool TryAssign(IPhysicalEntity control)
        {
            // Switching entities needs two steps. For example, while bound to A, TryAssign(B)
            // returns false until TryAssign(null) has succeeded.
            if (IsAssigned && control != null)
                return false;

            if (m_isAssigning || !IsAssignable || !CanBeAssigned)
                return false;

            m_isAssigning = true;
            // The old entity's back-reference is cleared before the field is overwritten, so it no
            // longer points at this GPI.
            if (m_assignedEntity != null)
                m_assignedEntity.AssignedGpi = null;
            m_assignedEntity = control;

            if (m_assignedEntity != null)
            {
                IsAssigned = true;
                // The Mode write fires mode_PropertyChanged, which recomputes CanBeAssigned.
                // HandledBy4221 keeps it true.
                Mode.EditableState = GpiMode.HandledBy4221;
            }
            else
            {
                IsAssigned = false;
                Mode.EditableState = GpiMode.None;
            }

            m_isAssigning = false;

            return true;
        }
        #endregion
    }
}
