/*
 * Presents a model object as a localizable Caliburn.Micro screen. The model can be assigned only
 * once. On assignment, if the model raises INotifyPropertyChanged, its change events are relayed
 * as this screen's own property notifications. The global index values are read from the model
 * when it supports them. Disposal unsubscribes from the model, guarded by the Disposing and
 * Disposed flags so it runs at most once.
 */
using System;
using System.ComponentModel;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.MVVM.Windows;

namespace DalroVio.MVVM
{
    public class BaseLocalizableScreenViewModel : LocalizableScreen, IViewModel, IDisposable
    {

        private IViewModelable m_model;

        public IViewModelable Model
        {
            get { return m_model; }
            set
            {
                // Once a non-null model is set, later assignments are silently ignored, including
                // null. Assigning null leaves the slot open.
                if (m_model != null)
                    return;

                m_model = value;
                OnModelAssigned();
            }
        }

        #region IViewModel

        public virtual Type ModelType
        {
            get
            {
                if (Model == null)
                    return null;

                return Model.GetType();
            }
        }

        #endregion
        public int GlobalIndexForUser
        {
            get
            {
                var supportGlobalIndex = Model as ISupportGlobalIndex;
                // Returns -1 when there is no model or it does not implement ISupportGlobalIndex.
                return supportGlobalIndex == null ? -1 : supportGlobalIndex.GlobalIndexForUser;
            }
        }

        public int GlobalIndex
        {
            get
            {
                var supportGlobalIndex = Model as ISupportGlobalIndex;
                return supportGlobalIndex == null ? -1 : supportGlobalIndex.GlobalIndex;
            }
        }

        protected bool Disposed { get; private set; }
        protected bool Disposing { get; private set; }

        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's property name is passed through unchanged, so view bindings must use the
            // model's property names.
            NotifyOfPropertyChange(e.PropertyName);
        }

        protected void Dispose(bool disposing)
        {
            // Repeated or re-entrant calls return at once. Disposing is never reset, so it stays
            // true afterwards.
            if (Disposed || Disposing)
                return;

            Disposing = true;

            // The finalizer passes false, so the managed step (event unsubscription) is skipped
            // there and only the unmanaged hook runs.
            if (disposing)
            {
                DisposeManagedResources();
            }

            DisposeUnmanagedResources();

            Disposed = true;
        }

        protected virtual void DisposeManagedResources()
        {
            var propertyChanged = Model as INotifyPropertyChanged;
            if (propertyChanged == null)
                return;

            propertyChanged.PropertyChanged -= OnModelPropertyChanged;
        }

        protected virtual void DisposeUnmanagedResources()
        {

        }

        protected virtual void OnModelAssigned()
        {
            var propertyChanged = Model as INotifyPropertyChanged;
            if (propertyChanged == null)
                return;

            // Removing the handler before adding it keeps exactly one subscription if this is
            // called again.
            propertyChanged.PropertyChanged -= OnModelPropertyChanged;
            propertyChanged.PropertyChanged += OnModelPropertyChanged;

        }

        ~BaseLocalizableScreenViewModel()
        {
            Dispose(false);
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
