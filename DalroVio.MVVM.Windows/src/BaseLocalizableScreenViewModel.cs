using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Screen view-model tied to a model of type T. The model is written once, and disposal is
    /// split into managed, UI-thread and unmanaged steps.
    /// </summary>
    public abstract class BaseLocalizableScreenViewModel<T> : LocalizableScreen, IViewModel, IUnique, IDisposable where T : class, IViewModelable
    {
        private IViewModelable m_model;

        /// <summary>
        /// Method call when model is assigned to view-model.
        /// Called only once after first assignment.
        /// </summary>
        protected abstract void OnModelAssigned();

        IViewModelable IViewModel.Model
        {
            get { return m_model; }
            set
            {
                // Once a non-null model is held, later assignments are ignored. Assigning null
                // leaves the slot open and still calls OnModelAssigned.
                if (m_model == null)
                {
                    m_model = value;
                    OnModelAssigned();
                }
            }
        }

        public T Model
        {
            // The cast throws InvalidCastException if a model set through IViewModel.Model is not
            // a T.
            get { return (T)m_model; }
            set
            {
                if (m_model == null)
                {
                    m_model = value;
                    OnModelAssigned();
                }
            }
        }

        /// <summary>
        /// The type of the model held, or null while none is assigned; a derived view model may name
        /// the model type it is made for.
        /// </summary>
        public virtual Type ModelType
        {
            get
            {
                if (m_model == null)
                    return null;

                return m_model.GetType();
            }
        }

        #region IUnique Members

        /// <summary>
        /// Stays Guid.Empty until UpdateGuid is called.
        /// </summary>
        public Guid Guid { get; private set; }

        #endregion

        protected bool Disposed { get; private set; }

        protected bool Disposing { get; private set; }

        protected BaseLocalizableScreenViewModel() { }

        // This code added to correctly implement the disposable pattern.
        protected void Dispose(bool disposing)
        {
            // prevents double entrance
            if (Disposed || Disposing)
            {
                return;
            }

            // Set before any hook runs, so a re-entrant Dispose call from a hook returns at the
            // guard above.
            Disposing = true;

            if (disposing)
            {
                // managed resources
                DisposeManagedResources();

                // The check below runs this inline only on the dispatcher thread.
                void unsafeDispose() => DisposeUiThreadResources();

                // check for dispatcher presence (in a console app it wouldn't for example)
                if (Application.Current?.Dispatcher.CheckAccess() ?? false)
                {
                    unsafeDispose();
                }
                else
                {
                    // Off the UI thread, or with no Application, the work is deferred, so
                    // DisposeUiThreadResources may run after Disposed is already true.
                    Task.Factory.StartOnNextUiCycle(unsafeDispose);
                }
            }

            // native resources
            DisposeUnmanagedResources();
            
            Disposed = true;
        }

        protected virtual void DisposeManagedResources() { }
        protected virtual void DisposeUiThreadResources() { }
        protected virtual void DisposeUnmanagedResources() { }

        /// <summary>
        /// Update screen GUID
        /// </summary>
        /// <param name="newGuid">the new GUID</param>
        protected void UpdateGuid(Guid newGuid)
        {
            Guid = newGuid;
        }

        /// <summary>
        /// The finalizer path skips managed and UI-thread cleanup and releases only unmanaged
        /// resources.
        /// </summary>
        ~BaseLocalizableScreenViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Parent and DisplayName are sealed and routed through virtual Get/Set methods, so subclasses
    /// override those methods instead.
    /// </summary>
    public class BaseScreen : Screen
    {
        protected static readonly ILog Log = LogManager.GetLog(typeof(Screen));

        public sealed override object Parent
        {
            get => GetParent();
            set => SetParent(value);
        }

        public sealed override string DisplayName
        {
            get => GetDisplayName();
            set => SetDisplayName(value);
        }

        protected object GetParent()
        {
            return base.Parent;
        }

        /// <summary>
        /// Set parent
        /// </summary>
        protected virtual bool SetParent(object value)
        {
            var oldValue = base.Parent;
            // Reference comparison, so OnParentChanged fires only on an actual change.
            if (oldValue != value)
            {
                base.Parent = value;
                OnParentChanged(oldValue, value);

                return true;
            }

            return false;
        }

        protected virtual void OnParentChanged([AllowNull] object oldValue, [AllowNull] object newValue)
        {
        }

        protected virtual bool SetDisplayName(string value)
        {
            // field is not set on screen instantiation
            if (!string.Equals(base.DisplayName, value))
            {
                base.DisplayName = value;
                return true;
            }

            return false;
        }

        protected virtual string GetDisplayName() => base.DisplayName;
    }
}
