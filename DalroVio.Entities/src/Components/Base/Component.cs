using System;
using System.ComponentModel;
using System.Reflection;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{
    public abstract class Component<T> :
        DisposableBase,
        IComponent<T>
    {
        /// <summary>
        /// Cache for GetComponentPath: the path is reused only while the container returns the very
        /// same path string instance; renaming clears it.
        /// </summary>
        private string m_cachedComponentPath, m_containerPathWhenCached;
        private readonly IComponentContainer m_Container;
        private IStateDetails<T> m_StateDetails;
        private bool m_Exist;
        private IComponent m_LinkedComponent;
        private string m_SourcePropertyLinked;
        private string m_DestinationPropertyLinked;
        private Func<bool> m_canSyncLinkedComp;
        protected string m_Description;
        protected string m_Name;
        protected string m_LocalizationId;

        #region Constructor & destructor

        /// <summary>
        /// Create a new component
        /// </summary>
        /// <param name="name">Component's name</param>
        /// <param name="container">Owning component container (<c>null</c> means no owner)</param>
        /// <param name="stateDetails">Component's <see cref="IStateDetails{T}"/></param>
        protected Component(IComponentContainer container, IStateDetails<T> stateDetails, string name = null)
        {
            m_Name = name;
            m_Container = container;

            // State details are mandatory; a null here fails construction, and SetStateDetails
            // keeps that rule afterwards.
            m_StateDetails = stateDetails == null ? throw new ArgumentNullException(nameof(stateDetails), $"State details can't be null -> {GetType()}") : stateDetails;

            // Set initial values for exist, linkedComponent, sourceProperyLinked and destinationPropertyLinked
            m_Exist = true;
            m_LinkedComponent = null;
            m_SourcePropertyLinked = string.Empty;
            m_DestinationPropertyLinked = string.Empty;
            // Components start linkable, unlinked, and with empty source and destination property
            // names; empty names mean "no link".
            IamLinkable = true;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Unlinking detaches the handler from the linked component's PropertyChanged, so the
        /// linked component stops holding a reference to this one.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            // Always unlink linkedComponent for discard memory leaks
            if (IamLinked)
                UnLinkComponent();

            base.DisposeUnmanagedResources();

        }

        #endregion

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        #region Description & name

        /// <summary>
        /// Component description
        /// </summary>
        public string Description
        {
            // A null description falls back to GetNullValueText, which returns null unless a
            // subclass overrides it.
            get { return m_Description ?? GetNullValueText("description"); }
            set
            {
                var oldValue = m_Description;
                m_Description = value;
                if (oldValue != m_Description)
                    OnPropertyChanged(nameof(Description), oldValue, m_Description);
            }
        }

        public virtual string Name
        {
            get { return m_Name; }
            set
            {
                var oldValue = m_Name;
                m_Name = value;

                if (oldValue != m_Name)
                {
                    // The cached path embeds the name, so it must be dropped before listeners run
                    // and possibly ask for the path.
                    m_cachedComponentPath = null;
                    OnPropertyChanged(nameof(Name), oldValue, m_Name);
                }
            }
        }

        /// <summary>
        /// Retourne le chemin de ce composant, indiqué par le nom du contener
        /// suivi du nom de ce composant (exemple: VOTING.Manager.Structure.State)
        /// </summary>
        public string GetComponentPath()
        {
            var containerPath = Container?.GetContainerPath();
            var value = m_cachedComponentPath;

            // Test if value was cached during precedent call and container path has not changed
            if (value != null && ReferenceEquals(containerPath, m_containerPathWhenCached))
            {
                return value;
            }

            // With no container the path is just the name (empty if the name is null); otherwise
            // "containerPath.Name".
            value = containerPath == null ? Name ?? string.Empty : containerPath + "." + Name;

            m_containerPathWhenCached = containerPath;
            m_cachedComponentPath = value;

            return value;
        }

        /// <summary>
        /// Contains the localization key for getting translatable <see cref="Name"/>
        /// and <see cref="Description"/> values.
        /// </summary>
        /// <remarks>
        ///	By default return the <see cref="Name"/> component
        /// </remarks>
        public virtual string LocalizationId
        {
            // Without an explicit id the name is used, so renaming also changes the effective
            // localization key.
            get { return m_LocalizationId ?? Name; }
            set
            {
                var oldValue = m_LocalizationId;
                m_LocalizationId = value;
                if (oldValue != m_LocalizationId)
                    OnPropertyChanged(nameof(LocalizationId), oldValue, m_LocalizationId);
            }
        }

        protected virtual string GetNullValueText(string propertyName) => null;

        #endregion

        /// <summary>
        /// Owning container
        /// </summary>
        public IComponentContainer Container => m_Container;

        /// <summary>
        /// State details
        /// </summary>
        public IStateDetails<T> StateDetails => m_StateDetails;

        IStateDetails IComponent.StateDetails => m_StateDetails;

        #region IComponent<T> Members

        T IComponent<T>.State => GetState();

        #endregion

        #region LinkComponent & UnlinkComponent

        public IComponent LinkedComponent => m_LinkedComponent;
        public bool IamLinked => m_LinkedComponent != null;
        public bool IamNotLinked => !IamLinked;
        public bool IamLinkable { get; set; }

        #endregion

        #region IComponent Members

        object IComponent.State => GetState();

        /// <summary>
        /// node that indicate if component is exist or not
        /// </summary>
        public bool Exist
        {
            get { return m_Exist; }
            set
            {
                if (m_Exist != value)
                {
                    m_Exist = value;
                    // The old value is always the opposite of the new one, since the event fires
                    // only on a real change.
                    OnPropertyChanged(nameof(Exist), !value, value);
                }
            }
        }
        #endregion

        #region Custom members

        protected abstract T GetState();

        #endregion

        #region Protected

        /// <summary>
        /// Order matters: changing is raised, the value is stored, subclasses react through
        /// OnStateDetailsChanged, and only then is changed raised. The changing result is ignored
        /// here, so a cancel does not stop the swap. Returns false for the same instance.
        /// </summary>
        protected bool SetStateDetails(IStateDetails<T> value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            if (!ReferenceEquals(m_StateDetails, value))
            {
                var oldValue = m_StateDetails;
                OnPropertyChanging(nameof(StateDetails), oldValue, value);
                m_StateDetails = value;
                OnStateDetailsChanged(oldValue, value);
                OnPropertyChanged(nameof(StateDetails), oldValue, value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mutation du StateDetails, je n'aime pas autant que SetStateDetails mais c'est mieux en terme de Framework
        /// (.NET Framework ils n'ont pas respecté d'instance de base les règles comme ils ont fait pour les méthodes)
        /// </summary>
        public bool UpdateStateDetails(IStateDetails<T> value) => SetStateDetails(value);

        protected virtual void OnStateDetailsChanged(IStateDetails<T> oldValue, IStateDetails<T> newValue)
        {
        }

        protected virtual void OnPropertyChanged<TProperty>(
            string propertyName,
            TProperty oldValue,
            TProperty newValue)
        {
            var handler = PropertyChanged;
            handler?.Invoke(
                this,
                new DalroVio.ComponentModel.PropertyChangedEventArgs<TProperty>(
                    propertyName,
                    oldValue,
                    newValue));
        }

        /// <summary>
        /// Returns false when any handler set Cancel; callers decide whether to honour it.
        /// </summary>
        protected virtual bool OnPropertyChanging<TProperty>(
            string propertyName,
            TProperty oldValue,
            TProperty newValue)
        {
            var apply = true;
            var handler = PropertyChanging;
            if (handler != null)
            {
                var args = new DalroVio.ComponentModel.PropertyChangingEventArgs<TProperty>(
                    propertyName,
                    oldValue,
                    newValue);

                handler(this, args);

                if (args.Cancel)
                    apply = false;
            }

            return apply;
        }

        private bool m_Serializable = true;
        public bool Serializable { get => m_Serializable; set => m_Serializable = value; }
        #endregion

        /// <summary>
        /// Link component and keep it synchronous to this component
        /// </summary>
        /// <param name="linkedComponent">Linked component</param>
        /// <param name="propertyLinked">Property link between this component and linked component</param>
        public void LinkComponent(IComponent linkedComponent, string propertyLinked) => LinkComponent(linkedComponent, propertyLinked, propertyLinked);
        public void LinkComponent(IComponent linkedComponent, string propertyLinked, Func<bool> canSynchronize) => LinkComponent(linkedComponent, propertyLinked, propertyLinked, canSynchronize);

        /// <summary>
        /// Link component and keep it synchronous to this component
        /// </summary>
        /// <param name="linkedComponent">Linked component</param>
        /// <param name="destPropertyLinked">Destination property link with this component</param>
        /// <param name="sourcePropertyLinked">Source property link with linked component</param>
        public void LinkComponent(IComponent linkedComponent, string sourcePropertyLinked, string destPropertyLinked) => LinkComponent(linkedComponent, sourcePropertyLinked, destPropertyLinked, null);
        public void LinkComponent(IComponent linkedComponent, string sourcePropertyLinked, string destPropertyLinked, Func<bool> canSynchronize)
        {
            // Only empty strings are rejected here; null property names pass this check.
            if (linkedComponent == null || sourcePropertyLinked == string.Empty || destPropertyLinked == string.Empty)
                throw new ArgumentException(string.Format("{0} => LinkComponent", GetType()));

            var oldValue = IamLinked;
            if (m_LinkedComponent != null)
                m_LinkedComponent.PropertyChanged -= OnLinkedComponentPropertyChanged;
            m_LinkedComponent = linkedComponent;
            m_SourcePropertyLinked = sourcePropertyLinked;
            m_DestinationPropertyLinked = destPropertyLinked;
            m_canSyncLinkedComp = canSynchronize;

            // The current value is copied once before subscribing, so the destination is in sync
            // immediately and not only after the next change.
            LinkPropertyValue();
            linkedComponent.PropertyChanged += OnLinkedComponentPropertyChanged;

            // IamLinked and IamNotLinked are raised even when relinking an already linked
            // component, with old and new values then equal.
            OnPropertyChanged(nameof(IamLinked), oldValue, IamLinked);
            OnPropertyChanged(nameof(IamNotLinked), !oldValue, !IamLinked);
        }

        /// <summary>
        /// Unlink <see cref="LinkedComponent"/> from this component
        /// </summary>
        public void UnLinkComponent()
        {
            // Safe to call when not linked: it just resets the names and raises the link
            // notifications.
            var linkedComponent = m_LinkedComponent;
            if (linkedComponent != null)
                linkedComponent.PropertyChanged -= OnLinkedComponentPropertyChanged;

            var oldValue = IamLinked;
            m_LinkedComponent = null;
            m_SourcePropertyLinked = string.Empty;
            m_DestinationPropertyLinked = string.Empty;

            OnPropertyChanged(nameof(IamLinked), oldValue, IamLinked);
            OnPropertyChanged(nameof(IamNotLinked), !oldValue, !IamLinked);
        }

        #region Privates

        /// <summary>
        /// Event handler used when linked component have a property value changed
        /// </summary>
        /// <param name="sender">component witch generate event</param>
        /// <param name="e">Property changed event arg</param>
        private void OnLinkedComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes of the linked source property trigger a copy; other notifications and a
            // null property name are ignored.
            if (e.PropertyName != null && e.PropertyName.Equals(m_SourcePropertyLinked))
            {
                LinkPropertyValue();
            }
        }

        /// <summary>
        /// Copy the linked component's source property value to this component's destination property
        /// </summary>
        private void LinkPropertyValue()
        {
            var linkedComponent = m_LinkedComponent;
            var sourcePropertyLinked = m_SourcePropertyLinked;
            var destPropertyLinked = m_DestinationPropertyLinked;

            // Calling this without an active link is a programming error and throws.
            if (linkedComponent == null || sourcePropertyLinked == string.Empty || destPropertyLinked == string.Empty)
            {
                throw new ArgumentException(string.Format("{0} => LinkPropertyValue", GetType()));
            }

            var hook = m_canSyncLinkedComp;
            // A canSynchronize hook returning false skips the copy; a missing hook means always
            // copy.
            if (hook?.Invoke() == false)
                return;

            // On recupere le type des deux query pour voir si on peut faire la synchronisation
            var propertyServerInfo = linkedComponent.GetType().GetProperty(sourcePropertyLinked);
            var propertyInfo = GetType().GetProperty(destPropertyLinked);

            // Properties are looked up by name through reflection on the runtime types; if either
            // is missing the link silently does nothing.
            if (propertyServerInfo != null && propertyInfo != null)
            {
                var sourceValue = propertyServerInfo.GetValue(linkedComponent, null);

                // Boxed values are compared by reference, so equal value types still look
                // different and the setter runs; the setter's own equality check then avoids a
                // spurious event.
                if (sourceValue != propertyInfo.GetValue(this, null))
                {
                    propertyInfo.SetValue(this, sourceValue, null);
                }
            }
        }

        #endregion

        public virtual System.Guid ViewModelGroupId
        {
            // Reading this on a component without a container throws.
            get { var container = Container ?? throw new Exception("container can't be null"); return container.ViewModelGroupId; }
        }
    }
}
