/*
 * A menu view model that also takes part in Caliburn.Micro's activation lifecycle through explicit
 * IActivate and IDeactivate implementations. On its first activation it runs OnInitialize, then
 * OnActivate, and raises Activated, whose WasInitialized tells whether this call did the
 * initialization. Deactivation raises AttemptingDeactivation, runs OnDeactivate and then raises
 * Deactivated. Subclasses hook in through the three empty virtual methods, and the parent must be
 * an IHaveContextMenu or null.
 */
using System;
using System.Globalization;

using Caliburn.Micro;

using Armonia.UI.ContextMenu;
using Armonia.UI.Menu;
using Armonia.UI.ViewModels.Menu;

using DalroVio.Extensions;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.ContextMenu
{
    public class ContextMenu : Menu.Menu, IContextMenu
    {

        private static readonly ILog Log = Caliburn.Micro.LogManager.GetLog(typeof(ContextMenu));

        #region events

        public event EventHandler<ActivationEventArgs> Activated;
        public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
        public event EventHandler<DeactivationEventArgs> Deactivated;

        #endregion

        #region properties

        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        public bool AcceptsSharedItems { get; private set; }

        public new IHaveContextMenu Parent
        {
            // The cast holds because SetParent accepts only an IHaveContextMenu or null.
            get { return (IHaveContextMenu)base.GetParent(); }
            set { SetParent(value); }
        }

        private bool m_IsInitialized;
        public bool IsInitialized
        {
            get { return m_IsInitialized; }
            private set
            {
                if (m_IsInitialized != value)
                {
                    m_IsInitialized = value;
                    NotifyOfPropertyChange(() => IsInitialized);
                }
            }
        }

        private bool m_IsActive;
        public bool IsActive
        {
            get { return m_IsActive; }
            set
            {
                if (m_IsActive != value)
                {
                    m_IsActive = value;
                    NotifyOfPropertyChange(() => IsActive);
                }
            }
        }

        public CultureInfo Culture => this.GetCurrentCulture();

        #endregion properties

        #region construction

        public ContextMenu(Guid? guid = null, bool acceptsSharedItems = false) : base(guid)
        {
            AcceptsSharedItems = acceptsSharedItems;
        }

        #endregion construction

        #region method definitions

        void IActivate.Activate()
        {
            // A second activation does nothing.
            if (IsActive) { return; }

            var initialized = false;
            if (!IsInitialized)
            {
                // Both flags are set before OnInitialize runs, so the event can report that this
                // activation did the initialization.
                IsInitialized = initialized = true;

                OnInitialize();
            }

            IsActive = true;
            Log.Info("Activating {0}", this);
            OnActivate();
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate, even if a subscriber leaves in between.
            var activated = Activated;
            if (activated != null)
            {
                activated(this, new ActivationEventArgs
                {
                    WasInitialized = initialized
                });
            }
        }

        void IDeactivate.Deactivate(bool close)
        {
            // Returns only when the menu has never been initialized and is not active, so an
            // initialized but inactive menu still runs the full sequence, e.g. when it is closed
            // after an earlier deactivation.
            if (!IsActive && !IsInitialized) { return; }

            // Raised before IsActive changes, so handlers still see the menu as active.
            var attemptingDeactivation = AttemptingDeactivation;
            if (attemptingDeactivation != null)
            {
                attemptingDeactivation(this, new DeactivationEventArgs
                {
                    WasClosed = close
                });
            }
            IsActive = false;
            Log.Info("Deactivating {0}", this);
            OnDeactivate(close);

            if (close)
            {
                Log.Info("Closed {0}", this);
            }

            var deactivated = Deactivated;
            if (deactivated != null)
            {
                deactivated(this, new DeactivationEventArgs
                {
                    WasClosed = close
                });
            }
        }

        protected override bool SetParent(object value)
        {
            // Null is accepted, so the menu can be detached from its parent.
            if (value != null && !(value is IHaveContextMenu))
            {
                throw new InvalidOperationException(string.Format("The parent of a {0} can only be a {1}", GetType(), typeof(IHaveContextMenu)));
            }

            return base.SetParent(value);
        }

        protected virtual void OnActivate() { }
        protected virtual void OnInitialize() { }
        protected virtual void OnDeactivate(bool close) { }

        protected override void OnCultureChanged(CultureInfo oldValue, CultureInfo newValue)
        {
            base.OnCultureChanged(oldValue, newValue);

            this.NotifyOfPropertyChange(() => Culture);
        }

        #endregion method definitions
    }
}
