// Stand-in for Caliburn.Micro's Screen (old synchronous API): a view model with a display name, a
// parent, an activation life cycle and a guarded close.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Caliburn.Micro
{
    public class Screen : ViewAware, IScreen, IChild
    {
        private object m_Parent;
        private string m_DisplayName;
        private bool m_IsActive;
        private bool m_IsInitialized;

        public Screen()
        {
            m_DisplayName = GetType().FullName;
        }

        public event EventHandler<ActivationEventArgs> Activated;

        public event EventHandler<DeactivationEventArgs> Deactivated;

        /// <summary>
        /// Raised when an active screen is about to deactivate, before OnDeactivate.
        /// </summary>
        public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;

        public virtual object Parent
        {
            get { return m_Parent; }
            set
            {
                m_Parent = value;
                NotifyOfPropertyChange(nameof(Parent));
            }
        }

        public virtual string DisplayName
        {
            get { return m_DisplayName; }
            set
            {
                m_DisplayName = value;
                NotifyOfPropertyChange(nameof(DisplayName));
            }
        }

        public bool IsActive
        {
            get { return m_IsActive; }
            private set
            {
                m_IsActive = value;
                NotifyOfPropertyChange(nameof(IsActive));
            }
        }

        public bool IsInitialized
        {
            get { return m_IsInitialized; }
            private set
            {
                m_IsInitialized = value;
                NotifyOfPropertyChange(nameof(IsInitialized));
            }
        }

        /// <summary>
        /// Initializes the screen on its first activation, then activates it; an active screen is
        /// left as it is.
        /// </summary>
        public void Activate()
        {
            if (IsActive)
                return;

            bool initialized = false;
            if (!IsInitialized)
            {
                IsInitialized = initialized = true;
                OnInitialize();
            }

            IsActive = true;
            OnActivate();
            Activated?.Invoke(this, new ActivationEventArgs { WasInitialized = initialized });
        }

        /// <summary>
        /// Deactivates an active screen; closing also drops its views.
        /// </summary>
        public void Deactivate(bool close)
        {
            if (IsActive || (IsInitialized && close))
            {
                AttemptingDeactivation?.Invoke(this, new DeactivationEventArgs { WasClosed = close });
                IsActive = false;
                OnDeactivate(close);
                Deactivated?.Invoke(this, new DeactivationEventArgs { WasClosed = close });
                if (close)
                    Views.Clear();
            }
        }

        public virtual void CanClose(Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>
        /// A conducted screen asks its conductor to close it; otherwise the windows and popups
        /// showing it are closed.
        /// </summary>
        public virtual void TryClose(bool? dialogResult = null)
        {
            if (Parent is IConductor conductor)
            {
                conductor.DeactivateItem(this, true);
                return;
            }

            foreach (var view in Views.Values.ToList())
                CloseView(view, dialogResult);
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        private static void CloseView(object view, bool? dialogResult)
        {
            var window = view as Window ?? (view as DependencyObject != null ? Window.GetWindow((DependencyObject)view) : null);
            if (window != null)
            {
                if (dialogResult != null)
                    window.DialogResult = dialogResult;
                else
                    window.Close();
                return;
            }

            if (view is Popup popup)
                popup.IsOpen = false;
        }
    }
}
