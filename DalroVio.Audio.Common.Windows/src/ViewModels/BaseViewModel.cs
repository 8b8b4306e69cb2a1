/*
 * Supplies the common base for these view models: a model that can be set only once, an observable
 * Items list whose members' property changes are routed to a virtual hook, and global index access
 * that falls back to -1. Assigning the model subscribes to its PropertyChanged and, by default,
 * re-raises each change under the same name on the view model. Disposal first unhooks and disposes
 * the items and unhooks the model, then runs DisposeReferences. Item<T> wraps a model with a
 * description, context and image, fetches its view model on demand, and forwards activation and
 * property changes. Typed subclasses narrow Model to T and, for blocks, expose the root entity.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    /// <summary>
    /// BaseViewModel.
    /// </summary>
    public abstract class BaseViewModel : ViewAwareBase, IViewModel
    {
        #region IItem

        public interface IItem : INotifyPropertyChanged
        {
            IViewModelable Model { get; init; }
            string Description { get; init; }
            object Context { get; init; }
            Brush Image { get; init; }
            object ViewModel { get; }
        }

        /// <summary>
        /// Pairs a model with display data; activation calls go to whichever view model was last
        /// fetched through ViewModel, and that view model's property changes are re-raised on the
        /// item.
        /// </summary>
        public class Item<T> : DisposablePropertyChangedBase, IItem, INotifyPropertyChanged, IActivate, IDeactivate where T : IViewModel, INotifyPropertyChanged
        {
            private T m_viewModel;

            public event EventHandler<ActivationEventArgs> Activated;
            public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
            public event EventHandler<DeactivationEventArgs> Deactivated;

            public bool IsActive { get; private set; }

            public IViewModelable Model { get; init; }
            public string Description { get; init; }
            public object Context { get; init; }
            public Brush Image { get; init; }

            object IItem.ViewModel => ViewModel;
            /// <summary>
            /// Each read asks ViewModelManager again for the model's view model, unhooking the
            /// previous instance first and hooking the new one, so the item listens to at most one
            /// view model at a time.
            /// </summary>
            public T ViewModel
            {
                get
                {
                    if (m_viewModel != null)
                    {
                        m_viewModel.PropertyChanged -= onItemPropertyChanged;
                    }

                    m_viewModel = ViewModelManager.GetViewModel<T>(Model);
                    if (m_viewModel != null)
                    {
                        m_viewModel.PropertyChanged += onItemPropertyChanged;
                    }

                    return m_viewModel;
                }
            }

            void onItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                OnPropertyChanged(e.PropertyName);
            }

            /// <summary>
            /// Drops the subscription so the wrapped view model no longer holds a reference back to
            /// this item through its event.
            /// </summary>
            protected override void DisposeManagedResources()
            {
                if (m_viewModel != null)
                {
                    m_viewModel.PropertyChanged -= onItemPropertyChanged;
                }

                m_viewModel = default;
            }

            /// <summary>
            /// Acts on m_viewModel, which stays null until ViewModel has been read, so activating
            /// before that read reaches no view model.
            /// </summary>
            protected virtual void OnActivate()
            {
                if (m_viewModel is IActivate activateVm)
                {
                    activateVm.Activate();
                }
            }

            protected virtual void OnDeactivate(bool close)
            {
                if (m_viewModel is IDeactivate deactivateVm)
                {
                    deactivateVm.Deactivate(close);
                }
            }

            public override string ToString()
            {
                return Description;
            }

            /// <summary>
            /// IsActive becomes true only after OnActivate and the Activated event have run, so
            /// handlers of that event still see the item as inactive.
            /// </summary>
            public void Activate()
            {
                OnActivate();

                Activated?.Invoke(this, new ActivationEventArgs(){ WasInitialized = true });

                IsActive = true;
            }

            /// <summary>
            /// Raises AttemptingDeactivation and Deactivated with the same args object,
            /// deactivating the wrapped view model in between; IsActive is cleared last.
            /// </summary>
            public void Deactivate(bool close)
            {
                var deactivationEventArgs = new DeactivationEventArgs() { WasClosed = close };
                AttemptingDeactivation?.Invoke(this, deactivationEventArgs);

                OnDeactivate(close);

                Deactivated?.Invoke(this, deactivationEventArgs);

                IsActive = false;
            }
        }

        #endregion

        #region Members

        private IViewModelable m_model;

        #endregion //Members

        #region Properties

        /// <summary>
        /// Set-once: a value is stored and OnModelAssigned runs only while no model is held, so
        /// later assignments are silently ignored.
        /// </summary>
        public IViewModelable Model
        {
            get => m_model;
            set
            {
                if (m_model == null)
                {
                    m_model = value;
                    OnModelAssigned();
                }
            }
        }
        public BindableCollection<IItem> Items { get; }

        /// <summary>
        /// Returns -1 when the model does not implement ISupportGlobalIndex, the same fallback
        /// GlobalIndex uses.
        /// </summary>
        public int GlobalIndexForUser
        {
            get
            {
                if (!(Model is ISupportGlobalIndex x))
                {
                    return -1;
                }
                return x.GlobalIndexForUser;
            }
        }

        public int GlobalIndex
        {
            get
            {
                if (!(Model is ISupportGlobalIndex x))
                {
                    return -1;
                }

                return x.GlobalIndex;
            }
            set
            {
                // A model with no global index keeps none.
                if (Model is ISupportGlobalIndex x)
                {
                    x.GlobalIndex = value;
                }
            }
        }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Hooks the collection before any item exists, so every item added later has its
        /// PropertyChanged routed to OnItemPropertyChanged.
        /// </summary>
        protected BaseViewModel()
        {
            Items = new BindableCollection<IItem>();
            Items.CollectionChanged += onItemsCollectionChanged;
        }

        #endregion //Constructor

        #region Event Handlers

        /// <summary>
        /// Subscribes added items and unsubscribes removed ones; the cast relies on every element
        /// implementing INotifyPropertyChanged, which IItem requires.
        /// </summary>
        private void onItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                {
                    ((INotifyPropertyChanged)newItem).PropertyChanged += OnItemPropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (object oldItem in e.OldItems)
                {
                        ((INotifyPropertyChanged)oldItem).PropertyChanged -= OnItemPropertyChanged;
                }
            }
        }

        #endregion //Event Handlers

        #region Virtual Methods

        /// <summary>
        /// Empty hook for subclasses that react to a property change on any item in Items.
        /// </summary>
        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Re-raises the model's property name on the view model so bindings to same-named
        /// properties refresh; an override that skips this base call stops that forwarding.
        /// </summary>
        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion //Virtual Methods

        #region Methods

        /// <summary>
        /// Detaches from the collection first, then unhooks and disposes each item, and finally
        /// unhooks the model; overrides add their own cleanup and call the base.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected virtual void DisposeComponents()
        {
            if (Items != null)
            {
                Items.CollectionChanged -= onItemsCollectionChanged;
                foreach (var item in Items)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;

                    if (item is IDisposable disposeableItem)
                    {
                        disposeableItem.Dispose();
                    }
                }
            }

            if (Model is INotifyPropertyChanged x)
            {
                x.PropertyChanged -= OnModelPropertyChanged;
            }
        }

        /// <summary>
        /// Sealed so every subclass gets the same order: components are released before
        /// DisposeReferences runs.
        /// </summary>
        protected sealed override void DisposeManagedResources()
        {
            this.DisposeComponents();

            this.DisposeReferences();
        }

        protected virtual void DisposeReferences()
        {
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription even if this runs more
        /// than once for the same model.
        /// </summary>
        protected virtual void OnModelAssigned()
        {
            if (Model is INotifyPropertyChanged x)
            {
                x.PropertyChanged -= OnModelPropertyChanged;
                x.PropertyChanged += OnModelPropertyChanged;
            }
        }

        #endregion //Methods
    }

    /// <summary>
    /// Base viewmodel with product type bounded to IViewModelable.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class BaseViewModel<T> : BaseViewModel where T : IViewModelable
    {
        #region Properties

        /// <summary>
        /// Associated model.
        /// </summary>
        public new T Model
        {
            // The stored model is cast to T, so a model of another type set through the untyped
            // base property makes this getter throw InvalidCastException.
            get => (T)base.Model;
            set => base.Model = value;
        }

        #endregion //Properties

        #region Constructor

        protected BaseViewModel()
        {
        }

        #endregion //Constructor
    }

    /// <summary>
    /// BaseViewModel bound to a IBlock.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class BaseBlockViewModel<T> : BaseViewModel<T>, IHaveRootEntity where T : IBlock
    {
        /// <summary>
        /// Reads through Model, so a model must be assigned before this is used.
        /// </summary>
        public IEntity RootEntity => Model.RootEntity;

        #region Constructor

        protected BaseBlockViewModel()
        {
        }

        #endregion //Constructor
    }
}
