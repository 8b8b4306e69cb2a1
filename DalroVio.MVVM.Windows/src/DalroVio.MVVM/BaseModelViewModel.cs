/*
 * Generic counterpart that types the model as T. The explicit IViewModel.Model and the typed Model
 * share one write-once field, so whichever is set first wins. Each assignment calls
 * OnModelAssigned, which derived classes must supply. ModelType reports typeof(T) even before any
 * model exists. Disposal only records a flag.
 */
using System;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using IViewModelable = DalroVio.Entities.IViewModelable;

namespace DalroVio.MVVM
{
    public abstract class BaseModelViewModel<T> : LocalizableScreen, IViewModel, IUnique, IDisposable where T : class, IViewModelable
    {
        protected bool m_disposed;
        private IViewModelable m_model;

        /// <summary>
        /// Changed only through UpdateGuid.
        /// </summary>
        public Guid Guid { get; private set; }

        #region IViewModel

        IViewModelable IViewModel.Model
        {
            get { return m_model; }
            set
            {
                if (m_model != null)
                    return;

                m_model = value;
                OnModelAssigned();
            }
        }

        public virtual Type ModelType
        {
            get { return typeof(T); }
        }

        #endregion


        #region Properties

        public T Model
        {
            // If a non-T model was set through IViewModel.Model, this cast throws
            // InvalidCastException.
            get { return (T)m_model; }
            set
            {
                if (m_model != null)
                    return;

                m_model = value;
                OnModelAssigned();
            }
        }

        #endregion


        protected abstract void OnModelAssigned();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path sets the flag. A call from the finalizer does
            // nothing.
            if (disposing && !m_disposed)
            {
                m_disposed = true;
            }
        }

        protected void UpdateGuid(Guid newGuid)
        {
            Guid = newGuid;
        }

        ~BaseModelViewModel()
        {
            //Cleaning unmanaged resources in case the consumer didn't
            Dispose(false);
        }

    }
}
