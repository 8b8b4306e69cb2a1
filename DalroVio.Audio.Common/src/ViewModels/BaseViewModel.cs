using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using DalroVio;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels {
    /// <summary>
    /// Base class for concrete view models
    /// </summary>
    public abstract class BaseViewModel : DisposablePropertyChangedBase, IViewModel {
        #region Delegates

        /// <summary>
        /// Wraps one model together with the view model looked up for it. Property changes and
        /// activation calls are passed on to that view model.
        /// </summary>
        public class Item<T> : DisposablePropertyChangedBase, IActivate, IDeactivate where T : IViewModel, INotifyPropertyChanged {
            public event EventHandler<ActivationEventArgs> Activated;
            public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
            public event EventHandler<DeactivationEventArgs> Deactivated;

            /// <summary>
            /// Gets a value indicating whether this instance is active.
            /// </summary>
            /// <remarks>True if this instance is active; otherwise, false.</remarks>
            /// <value>
            /// <c>true</c> if this instance is active; otherwise, <c>false</c>.
            /// </value>
            public bool IsActive { get; private set; }

            /// <summary>
            /// Gets Model
            /// </summary>
            public IViewModelable Model { get; set; }

            /// <summary>
            /// Gets Description
            /// </summary>
            public string Description { get; set; }

            /// <summary>
            /// Gets Context
            /// </summary>
            public object Context { get; set; }

            /// <summary>
            /// Gets Subitems
            /// </summary>
            public ObservableCollection<INotifyPropertyChanged> Subitems { get; private set; }

            /// <summary>
            /// ViewModel associated to property Model
            /// </summary>
            public object ViewModel {
                get {
                    // The lookup runs again on every read. The field keeps the last result, so
                    // only that instance receives activation, deactivation and the unsubscribe on
                    // disposal.
                    m_viewModel = ViewModelManager.GetViewModel<T>(Model);
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however often the getter is read.
                    if (m_viewModel != null) {
                        ((INotifyPropertyChanged) m_viewModel).PropertyChanged -= onItemPropertyChanged;
                        ((INotifyPropertyChanged) m_viewModel).PropertyChanged += onItemPropertyChanged;
                    }

                    return m_viewModel;
                }
            }

            private object m_viewModel;

            public Item() {
                Subitems = new ObservableCollection<INotifyPropertyChanged>();
            }

            /// <summary>
            /// Re-raises the wrapped view model's change under the same property name, so bindings
            /// on the item see it.
            /// </summary>
            private void onItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
                OnPropertyChanged(e.PropertyName);
            }

            /// <summary>
            /// The handler is unhooked before the reference is dropped. Otherwise the wrapped view
            /// model would keep calling into this item.
            /// </summary>
            protected override void DisposeManagedResources() {
                if (m_viewModel is INotifyPropertyChanged) {
                    ((INotifyPropertyChanged) m_viewModel).PropertyChanged -= onItemPropertyChanged;
                }

                m_viewModel = null;

                // Dispose any disposable subitems
                foreach (IDisposable subitem in Subitems.OfType<IDisposable>()) {
                    subitem.Dispose();
                }
            }

            /// <summary>
            /// Raises the <see cref="E:Activated" /> event.
            /// </summary>
            protected virtual void OnActivate() {
                // Propagate activation
                if (m_viewModel is IActivate) {
                    ((IActivate) m_viewModel).Activate();
                }
            }

            /// <summary>
            /// Raises the <see cref="E:AttemptingDeactivation" /> event.
            /// </summary>
            protected virtual void OnDeactivate(bool close) {
                // Propagate deactivation
                if (m_viewModel is IDeactivate) {
                    ((IDeactivate) m_viewModel).Deactivate(close);
                }
            }

            /// <inheritdoc />
            public override string ToString() {
                return Description;
            }

            #region IActivate, IDeactivate

            /// <summary>
            /// Activates this instance.
            /// </summary>
            public void Activate() {
                // Activation reaches the wrapped view model only if ViewModel has been read at
                // least once, because m_viewModel is set nowhere else.
                OnActivate();

                // Raise activation events
                EventHandler<ActivationEventArgs> tmpEvent = Activated;
                if (tmpEvent != null) {
                    ActivationEventArgs args = new ActivationEventArgs();
                    args.WasInitialized = true;

                    tmpEvent(this, args);
                }

                // Set only after the Activated handlers ran, so those handlers still see IsActive
                // as false.
                IsActive = true;
            }

            /// <summary>
            /// Deactivates this instance.
            /// </summary>
            /// <param name="close">Specifies whether the view associated with this instance should also be closed.</param>
            public void Deactivate(bool close) {
                EventHandler<DeactivationEventArgs> tmpEvent = AttemptingDeactivation;
                // One args object is shared by AttemptingDeactivation and Deactivated.
                // Deactivation goes on whatever the handlers do.
                DeactivationEventArgs args = new DeactivationEventArgs();
                args.WasClosed = close;

                if (tmpEvent != null) {
                    tmpEvent(this, args);
                }

                OnDeactivate(close);

                // Raise on deactivated event
                tmpEvent = Deactivated;
                if (tmpEvent != null) {
                    tmpEvent(this, args);
                }

                // Cleared only after the Deactivated handlers ran.
                IsActive = false;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Gets or sets the element model associated with this instance
        /// </summary>
        public IViewModelable Model {
            get {
                return m_model;
            }

            set {
                // Only the first assignment sticks and later ones are silently ignored, so a view
                // model cannot be rebound. Assigning null while still unset still calls
                // OnModelAssigned with a null Model.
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

        /// <summary>
        /// Gets collection of associated items
        /// </summary>
        public ObservableCollection<INotifyPropertyChanged> Items { get; private set; }
        
        /// <summary>
        /// Gets GlobalIndexForUser
        /// </summary>
        public int GlobalIndexForUser {
            // Yields -1 when there is no model or it does not implement ISupportGlobalIndex.
            get { return (Model as ISupportGlobalIndex)?.GlobalIndexForUser ?? -1; }
        }

        /// <summary>
        /// Gets GlobalIndex
        /// </summary>
        public int GlobalIndex {
            get { return (Model as ISupportGlobalIndex)?.GlobalIndex ?? -1; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewModel"/> class
        /// </summary>
        protected BaseViewModel() {
            Items = new ObservableCollection<INotifyPropertyChanged>();
            // Items added later get their PropertyChanged hooked by this handler, and removed ones
            // get it unhooked.
            Items.CollectionChanged += onItemsCollectionChanged;
        }

        private void onItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (e.NewItems != null) {
                foreach (INotifyPropertyChanged item in e.NewItems) {
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }

            if (e.OldItems != null) {
                foreach (INotifyPropertyChanged item in e.OldItems) {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Notifies a property in an associated item has changed
        /// </summary>
        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
        }

        #region Model monitoring

        /// <summary>
        /// Notifies a property in the model has changed
        /// </summary>
        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion

        /// <summary>
        /// Frees any attached disposable component
        /// </summary>
        protected virtual void DisposeComponents() {
            // Free any attached disposable object
            if (Items != null) {
                // The collection handler is detached first. The items are unhooked and disposed
                // but stay in the collection.
                Items.CollectionChanged -= onItemsCollectionChanged;
                foreach (INotifyPropertyChanged item in Items) {
                    item.PropertyChanged -= OnItemPropertyChanged;
                    (item as IDisposable)?.Dispose();
                }
            }

            INotifyPropertyChanged model = Model as INotifyPropertyChanged;
            if (model != null) {
                model.PropertyChanged -= OnModelPropertyChanged;
            }
        }

        /// <inheritdoc />
        protected sealed override void DisposeManagedResources() {
            // Components are disposed before references are cleared, so DisposeComponents
            // overrides can still reach the objects they dispose. Being sealed, subclasses extend
            // only through these two hooks.
            DisposeComponents();
            DisposeReferences();
        }

        /// <summary>
        /// Frees references to any components that not holds a disposable instance
        /// </summary>
        protected virtual void DisposeReferences() {
        }

        private IViewModelable m_model;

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
    }

    /// <summary>
    /// Base class for view model that become part of items
    /// </summary>
    public abstract class BaseViewModel<T> : BaseViewModel where T : IViewModelable {
        /// <summary>
        /// Gets or sets the element model associated with this instance
        /// </summary>
        public new T Model {
            // The cast throws if the base property was given a model that is not a T.
            get { return (T) base.Model; }
            set { base.Model = value; }
        }
    }
}
