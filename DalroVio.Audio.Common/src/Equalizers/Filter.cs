/*
 * Base for filters held by a layer, wiring together an Enable component, a frequency-response
 * generator and add/remove hooks. InnerInitialize creates the generator from the subclass, then
 * builds components once, then attaches the Enable listener, which republishes Enable changes as
 * IsActive. _Removed detaches that listener, raises notifications and disposes the filter. Synch
 * and IsProcessingEqual screen their input before delegating to the subclass.
 */
namespace DalroVio.Audio.Common.Equalizers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;

    using Audio.Common.Commands;
    using Audio.Common.Components;
    using Audio.Common.Interfaces;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;

    [DebuggerStepThrough]
    public abstract class Filter : LockableBlockBase, IFilter, ISupportEnable
    {
        #region Fields

        /// <summary>
        /// Set by the first InitializeComponents call; a second call throws.
        /// </summary>
        private bool m_isInnerInitialized;

        #endregion

        #region Public Properties

        /// <summary>
        /// Set only when the parent passed to SetParent is a Layer; other parents leave the
        /// previous value in place.
        /// </summary>
        public ILayer Layer { get; private set; }

        public BaseFilterFrequencyResponseGenerator FrequencyResponseGenerator { get; private set; }

        #endregion Public Properties

        #region Protected Constructors

        protected Filter(string blockId, IComponentContainer parent)
            : base(blockId, parent) { }

        protected Filter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent) { }

        #endregion Protected Constructors

        #region Public Properties

        public Enable Enable { get; private set; }

        #endregion Public Properties

        #region Private Methods

        private void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EditableState changes matter, because IsActive is read straight from
            // Enable.EditableState.
            if (e.PropertyName == (PropertyHelper.PropertyNameFor<Enable, bool>(instance => instance.EditableState)))
            {
                OnPropertyChanged(PropertyHelper.Name<IFilter>(x => x.IsActive));
            }
        }

        private void AttachHandlers()
        {
            Enable.PropertyChanged += Enable_PropertyChanged;
        }

        private void DetachHandlers()
        {
            Enable.PropertyChanged -= Enable_PropertyChanged;
        }

        #endregion Private Methods

        #region Protected Methods

        protected abstract BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator();

        #endregion Protected Methods

        #region Internal Methods

        /// <summary>
        /// GlobalIndex is announced as changed before the subclass hook OnAdded runs.
        /// </summary>
        internal void _Added()
        {
            OnPropertyChanged(PropertyHelper.PropertyNameFor<IFilter, ushort>(x => x.GlobalIndex));
            OnAdded();
        }

        internal void _Removed()
        {
            // The listener is detached first, then notifications and the subclass hook run, and
            // disposal comes last, so OnRemoved still sees an undisposed filter.
            DetachHandlers();
            OnPropertyChanged(PropertyHelper.PropertyNameFor<IFilter, ushort>(x => x.GlobalIndex));
            OnRemoved();
            base.Dispose(true);
        }

        internal void _Removing()
        {
            OnRemoving();
        }

        #endregion Internal Methods

        #region Protected Methods

        protected override void DisposeComponents()
        {
            // Detaching again after _Removed is harmless, since removing a delegate that is not
            // attached does nothing.
            DetachHandlers();
            base.DisposeComponents();
        }

        #endregion Protected Methods

        #region Protected Methods

        protected virtual void InitializeComponents()
        {
            if (m_isInnerInitialized)
            {
                throw new Exception("Components were already initialized");
            }

            m_isInnerInitialized = true;

            Enable = new Enable(
                this,
                GetStateDetails<bool>(StateDetailsEnum.Enable),
                EnableInvokeCommand,
                IsNotInitializing,
                "Enable");
            AddComponent(Enable);
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // The generator must exist before InitializeComponents, which subclasses such as
            // EditableFilter cast and configure.
            FrequencyResponseGenerator = CreateFrequencyResponseGenerator();
            OnPropertyChanged(PropertyHelper.Name(this, x => FrequencyResponseGenerator));

            InitializeComponents();
            // Handlers are attached only after InitializeComponents has created Enable.
            AttachHandlers();
        }

        protected virtual void OnAdded() { }

        protected virtual void OnAdded(Filter filter) { }

        protected virtual void OnRemoved() { }

        protected virtual void OnRemoving() { }

        #endregion Protected Methods

        #region Public Methods

        public virtual void EnableInvokeCommand(bool value)
        {
            // The command targets the Enable component by path; for example, block path X gives
            // X.Enable.
            InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable"));
        }

        #endregion

        #region IBlock Methods

        public override void SetParent(IBlock parent)
        {
            base.SetParent(parent);

            if (parent is Layer)
            {
                Layer = (Layer)parent;
            }
        }

        #endregion IBlock Methods

        public virtual void Reset()
        {
            if (Enable != null && Enable.StateDetails != null)
            {
                // Without Enable or its state details there is no default to restore, so nothing
                // changes.
                Enable.EditableState = Enable.StateDetails.Default;
            }
        }

        public virtual void Disable()
        {
            if (Enable != null)
            {
                Enable.EditableState = false;
            }
        }
        
        public bool IsActive
        {
            // Reads Enable, so it is usable only after InnerInitialize has created it.
            get { return Enable.EditableState; }
        }

        public void Synch(IFilter basedOn)
        {
            // A null source, or one the subclass rejects through CanSynchFrom, is ignored without
            // error.
            if (basedOn == null || !CanSynchFrom(basedOn))
            {
                return;
            }

            InnerSynch(basedOn);
        }

        public bool IsGroupFilter
        {
            get
            {
                // False when the filter has no Layer yet.
                return Layer is Layer && ((Layer) Layer).IsGroupLayer;
            }
        }

        public bool IsProcessingEqual(IFilter otherFilter)
        {
            if (otherFilter == null)
            {
                return false;
            }

            // Filters the subclass cannot compare count as different rather than raising an error.
            if (!CanCheckProcessingFrom(otherFilter))
            {
                return false;
            }

            return InnerIsProcessingEqual(otherFilter);
        }

        protected abstract bool InnerIsProcessingEqual(IFilter otherFilter);

        protected abstract void InnerSynch(IFilter basedOn);

        /// <summary>
        /// Both default hooks accept any filter; subclasses override them to narrow the accepted
        /// set.
        /// </summary>
        protected virtual bool CanSynchFrom(IFilter filter)
        {
            return true;
        }

        protected virtual bool CanCheckProcessingFrom(IFilter filter)
        {
            return true;
        }
    }
}
