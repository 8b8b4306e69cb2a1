/*
 * Stands for a group of synchronizable child entities and derives its own state from theirs. For
 * each child, added in the constructor or through InsertChildrens, it subscribes to link-state
 * changes, initialization successes and property changes. Link state is recomputed from all
 * children after each change, and IsInitializing follows whether any child is initializing. A
 * group success event fires once the successes counted reach the model's EntitiesNumber. Disposal
 * unsubscribes from and disposes the children before the collection is cleared.
 */
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Entities
{
    public abstract class MultiSynchronizableEntity : SynchronizableEntity
    {
        public event EventHandler<InitializationSucceededEventArgs> ChildrenInitializationSucceeded;

        /// <summary>
        /// Successes counted in the current round; reset to zero each time the count reaches
        /// Model.EntitiesNumber.
        /// </summary>
        private int m_initilizedChildren;
        private bool m_isInitializing;

        /// <summary>
        /// ORs together whether any child reported a desynchronized initialization in the current
        /// round.
        /// </summary>
        bool m_lastInitializationWasDesynched;

        public ObservableCollection<SynchronizableEntity> SynchronizableChildrens { get; private set; }

        /// <summary>
        /// Returns the flag kept by SetIsInitializing, which follows the children.
        /// </summary>
        public override bool IsInitializing
        {
            get { return m_isInitializing; }
        }

        /// <summary>
        /// Each supplied child gets this entity as its Parent and the three handlers. The link
        /// state is computed once at the end, and only when a child list was given.
        /// </summary>
        protected MultiSynchronizableEntity(IComponentAwareEntityModel model, Guid? id, IEnumerable<SynchronizableEntity> childrens)
            : base(model, id, null)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            SynchronizableChildrens = new ObservableCollection<SynchronizableEntity>();
            m_initilizedChildren = 0;

            m_lastInitializationWasDesynched = false;

            if (childrens != null)
            {
                foreach (var children in childrens)
                {
                    children.Parent = this;
                    SynchronizableChildrens.Add(children);

                    children.LinkStateChanged += child_LinkStateChanged;
                    children.InitializationSucceeded += OnChildInitializationSucceeded;
                    children.PropertyChanged += OnChildPropertyChanged;
                }
                UpdateLinkStatus();
            }
        }

        void child_LinkStateChanged(object sender, LinkStateChangedEventArgs e)
        {
            UpdateLinkStatus();
        }

        void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsInitializing":
                    // Recomputed over all children instead of read from the sender, so the group
                    // stays initializing until the last child finishes.
                    var anyChildIsInitializing = this.SynchronizableChildrens.Any(se => se.IsInitializing);
                    this.SetIsInitializing(anyChildIsInitializing);
                    break;
                default:
                    break;
            }
        }

        void OnChildInitializationSucceeded(object sender, InitializationSucceededEventArgs e)
        {
            // Example with EntitiesNumber 3: successes arrive with WasDesynchronized false, true
            // and false, and the third one raises the group event carrying true. The counter and
            // the flag then reset. A repeated success from the same child also counts.
            m_initilizedChildren++;

            m_lastInitializationWasDesynched |= e.WasDesynchronized;
            if (this.m_initilizedChildren == this.Model.EntitiesNumber)
            {
                this.m_initilizedChildren = 0;
                // Copying the handler to a local first means that an unsubscription between the
                // null check and the call cannot leave null to invoke.
                EventHandler<InitializationSucceededEventArgs> newEvt = ChildrenInitializationSucceeded;
                if (newEvt != null)
                    newEvt(this, new InitializationSucceededEventArgs(this, null, null, m_lastInitializationWasDesynched));

                m_lastInitializationWasDesynched = false;
            }
        }

        /// <summary>
        /// Handlers are removed before each child is disposed, so events a child raises while
        /// disposing are not handled here.
        /// </summary>
        protected override void DisposeComponents()
        {
            foreach (SynchronizableEntity synchEntity in SynchronizableChildrens)
            {
                synchEntity.InitializationSucceeded -= OnChildInitializationSucceeded;
                synchEntity.LinkStateChanged -= child_LinkStateChanged;
                synchEntity.PropertyChanged -= this.OnChildPropertyChanged;
                synchEntity.Dispose();
            }
            base.DisposeComponents();
        }
        protected override void DisposeReferences()
        {
            SynchronizableChildrens.Clear();
            base.DisposeReferences();
        }

        /// <summary>
        /// Yields the synchronizable children in collection order, reading the live collection on
        /// each enumeration.
        /// </summary>
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (var item in SynchronizableChildrens)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Does nothing; initialization is tracked only through the children's events.
        /// </summary>
        protected override void Initialize()
        {
            return;
        }

        /// <summary>
        /// Notifies only on an actual change, so repeated child notifications with no net change
        /// stay silent.
        /// </summary>
        protected void SetIsInitializing(bool value)
        {
            if(value != m_isInitializing)
            {
                m_isInitializing = value;
                this.OnPropertyChanged("IsInitializing");
            }

        }

        /// <summary>
        /// All Active gives Active, all NotLinked gives NotLinked, and any mix gives NotActive.
        /// With no children, the link state is left as it is.
        /// </summary>
        protected void UpdateLinkStatus()
        {
            if (SynchronizableChildrens.Count == 0)
                return;
            LinkState newStatus;
            if (SynchronizableChildrens.All(se => se.LinkState == LinkState.Active))
                newStatus = LinkState.Active;
            else if (SynchronizableChildrens.All(se => se.LinkState == LinkState.NotLinked))
                newStatus = LinkState.NotLinked;
            else
                newStatus = LinkState.NotActive;

            // Example: children that are Active and NotLinked give NotActive, and the Active child
            // supplies the link data. If this entity was NotLinked, _Link is called with active
            // set to false. Otherwise only _SignalLinkStateChanged is called. Null strings become
            // empty for _Link only.
            var prevStatus = this.LinkState;
            switch (newStatus)
            {
                case LinkState.NotLinked:
                    _Unlink();
                    break;

                default:
                    // First cannot fail here, because the all-NotLinked case was taken above.
                    var syncChild = SynchronizableChildrens.First(x => x.LinkState != LinkState.NotLinked);
                    if (prevStatus == LinkState.NotLinked)
                        _Link(syncChild.LinkId ?? String.Empty, syncChild.CommunicationId ?? String.Empty,
                                syncChild.ProtocolId ?? String.Empty,
                                newStatus == LinkState.Active,
                                syncChild.CommunicationAddress,
                                syncChild.DiscoveryString ?? String.Empty,
                                syncChild.FirmwareVersion.ToString(),
                                syncChild.UniversoProjectId);
                    else
                        _SignalLinkStateChanged(syncChild.CommunicationId, syncChild.CommunicationAddress,
                                syncChild.ProtocolId,
                                syncChild.DiscoveryString, syncChild.FirmwareVersion,
                                syncChild.UniversoProjectId,
                                newStatus == LinkState.Active);
                    break;
            }
        }

        /// <summary>
        /// Forwards to every child; the group itself synchronizes nothing.
        /// </summary>
        public override void ForceSynchronization(bool? p_EditableStateToAmp)
        {
            foreach (SynchronizableEntity entity in SynchronizableChildrens)
                entity.ForceSynchronization(p_EditableStateToAmp);
        }

        public IEnumerable<Guid> GetChildsGuid()
        {
            return this.SynchronizableChildrens.Select(synchronizableEntity => synchronizableEntity.Id);
        }

        /// <summary>
        /// Adds the same three subscriptions as the constructor, then recomputes the link state
        /// once for the whole batch.
        /// </summary>
        public void InsertChildrens(SynchronizableEntity[] childrens)
        {
            foreach (var childr in childrens)
            {
                SynchronizableChildrens.Add(childr);
                childr.InitializationSucceeded += OnChildInitializationSucceeded;
                childr.LinkStateChanged += this.child_LinkStateChanged;

                childr.PropertyChanged += this.OnChildPropertyChanged;
            }
            UpdateLinkStatus();
        }
    }
}
