using System;
using System.ComponentModel;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Common.ViewModels {
    /// <summary>
    /// Base class for any view model that provides localized resources
    /// </summary>
    public class BaseLocalizableViewModel : LocalizableScreen, INotifyPropertyChanged, IViewModel, IDisposable {
        #region Events

        /// <summary>
        /// Raises when a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public members

        /// <summary>
        /// Gets or sets the element model associated with this instance
        /// </summary>
        public IViewModelable Model {
            get {
                return m_model;
            }

            // Only the first assignment is kept; later ones are silently ignored.
            set {
                if (m_model == null) {
                    m_model = value;
                    OnModelAssigned();
                }
            }
        }

        /// <inheritdoc />
        public virtual Type ModelType {
            get { return Model != null ? Model.GetType() : null; }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose() {
            // After an explicit dispose the finalizer has nothing left to do, so it is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// Indicates the disposing is processing; otherwise false.
        /// If true, method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
        /// If false, method has been called by the runtime from inside the finalizer and should not reference other objects.
        /// Only unmanaged resources can be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing) {
            // When called from the finalizer, the model may already have been finalized, so it is
            // left untouched.
            if (!disposing) {
                return;
            }

            // Releasing the model's handler is the only cleanup; without it the model keeps this
            // instance reachable.
            if (Model is INotifyPropertyChanged) {
                ((INotifyPropertyChanged) Model).PropertyChanged -= OnModelPropertyChanged;
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Notifies the model has assigned
        /// </summary>
        protected virtual void OnModelAssigned() {
            // Removing first keeps a single subscription if this is called more than once.
            if (Model is INotifyPropertyChanged) {
                ((INotifyPropertyChanged) Model).PropertyChanged -= OnModelPropertyChanged;
                ((INotifyPropertyChanged) Model).PropertyChanged += OnModelPropertyChanged;
            }
        }

        /// <summary>
        /// Notifies when a property in the Model property has changed
        /// </summary>
        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Re-raises the model's change under the same name on this instance.
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Raises the PropertyChanged event to notify a property has changed
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName) {
            // No event is raised when nobody is subscribed.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~BaseLocalizableViewModel() {
            // Passing false means only the finalizer path runs, and in this class that path
            // returns at once.
            Dispose(false);
        }

        #endregion

        #region Private members

        private IViewModelable m_model;

        #endregion
    }

    /// <summary>
    /// Types Model as T; the cast throws if the base property holds a model of another type.
    /// </summary>
    public class BaseLocalizableViewModel<T> : BaseLocalizableViewModel where T : IViewModelable {
        /// <summary>
        /// Gets or sets the element model associated with this instance
        /// </summary>
        public new T Model {
            get { return (T) base.Model; }
            set { base.Model = value; }
        }
    }
}
