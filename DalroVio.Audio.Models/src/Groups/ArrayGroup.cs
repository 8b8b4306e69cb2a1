/*
 * Keeps an ordered list of array-groupable entities in step with the group's member collection.
 * Each time members change, unless relinking is in progress, ConsolidateEntities maps every member
 * back to an owning entity and adds or removes entities so the list matches. Members are resolved
 * through their component root, a speaker way holding their speakerable, or their amplifier id,
 * all searched in the audio system taken from IoC. GetStatus saves list positions and SetStatus
 * loads them into a pending map that AddEntity consults, so restored entities regain their slots
 * until OnLinkRestored clears the map. Adding and removing set each entity's position and grouped
 * flag and raise the container events.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using DalroVio.Collections;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Windows.Grouping;
using DalroVio.Windows.Speakers;
#endregion

namespace DalroVio.Audio.Models.Groups
{
    public class ArrayGroup : AdvancedGroup, IEntityContainer, IEntityModelContainer, IEntitySubscriber, ISupportOrientation
    {
        #region Fields

        /// <summary>
        /// Kept sorted by ArrayGroupPosition through AddSorted, and AddEntity lets each entity in
        /// at most once.
        /// </summary>
        private readonly BindableCollection<IArrayGroupableEntity> m_entities;

        /// <summary>
        /// Maps entity id to saved position; SetStatus fills it, the single-argument AddEntity
        /// reads it, and SetStatus and OnLinkRestored clear it.
        /// </summary>
        private readonly Dictionary<Guid, int> m_entitiesToRestore;

        #endregion

        #region Events

        public event EventHandler<EntityAddedEventArgs> EntityAdded;
        public event EventHandler<EntityRemovedEventArgs> EntityRemoved;
        public event EventHandler<EntityRemovingEventArgs> EntityRemoving;

        #endregion

        #region Interface Implementation

        #region IEntityContainer

        public IEnumerable<IEntity> Entities
        {
            get { return m_entities; }
        }

        /// <summary>
        /// Always empty, so this container exposes entities but no models, just as TryGetModel
        /// never finds one.
        /// </summary>
        public IEnumerable<IEntityModel> Models
        {
            get { return Enumerable.Empty<IEntityModel>(); }
        }

        #endregion

        #region ISupportOrientation

        IEditableComponent<Orientation> ISupportOrientation.Orientation
        {
            get { return Orientation; }
        }

        public EditableComponent<Orientation> Orientation { get; private set; }

        #endregion

        #endregion

        #region Public Constructors

        public ArrayGroup(ArrayGroupModel model, Guid? guid) : base(model, guid)
        {
            m_entities = new BindableCollection<IArrayGroupableEntity>();
            m_entitiesToRestore = new Dictionary<Guid, int>();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Base handling runs first; the entity list is only rebuilt from members when no relink is
        /// in progress.
        /// </summary>
        protected override void m_Members_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.m_Members_CollectionChanged(sender, e);

            //If relinking in progress, do not alter the array group members
            if (IsRelinking)
                return;

            ConsolidateEntities();
        }

        /// <summary>
        /// Tries the component root if it is itself array-groupable, then the speaker whose ways
        /// contain the assigned speakerable for this groupable; a missing container, root type or
        /// speakerable falls back to lookup by AmplifierGuid.
        /// </summary>
        private IArrayGroupableEntity getGroupableEntityFrom(IGroupable groupable)
        {
            var groupableAsComponentHost = groupable as IComponentContainer;

            if (groupableAsComponentHost == null)
                return getGroupableEntityFrom(groupable.AmplifierGuid);

            var root = groupableAsComponentHost.RootElement();

            var arrayGroupable = root as IArrayGroupableEntity;
            if (arrayGroupable != null)
                return arrayGroupable;

            var speakerableHost = root as ISpeakerableEntity;
            if (speakerableHost == null)
                return getGroupableEntityFrom(groupable.AmplifierGuid);

            var speakerable = speakerableHost.Speakerables.FirstOrDefault(x => x.IsAssigned && x.Groupable == groupable);
            if (speakerable == null)
                return getGroupableEntityFrom(groupable.AmplifierGuid);

            // When a speakerable is found but no speaker way holds it, the result is null with no
            // amplifier fallback.
            var speaker = IoC.Get<IAudioPluginHost>()
                            .AudioSystem.Entities.ToList()
                            .OfType<ISpeaker>()
                            .FirstOrDefault(x => x.Ways.Any(w => w.Member == speakerable));

            return speaker;
        }

        /// <summary>
        /// Null when no entity has the id or the match is not array-groupable; the entities are
        /// copied to a list before searching.
        /// </summary>
        private IArrayGroupableEntity getGroupableEntityFrom(Guid groupableAmplifierGuid)
        {
            var entity = IoC.Get<IAudioPluginHost>().AudioSystem
                             .Entities.ToList()
                             .FirstOrDefault(x => x.Id == groupableAmplifierGuid);

            return entity as IArrayGroupableEntity;
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var item in base.GetComponents())
                yield return item;

            yield return Orientation;
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
            // Starts vertical.
            Orientation = new EditableComponent<Orientation>(this, new StateDetails<System.Windows.Controls.Orientation>(System.Windows.Controls.Orientation.Vertical));
        }

        public override void OnLinkRestored()
        {
            base.OnLinkRestored();
            m_entitiesToRestore.Clear();
        }

        #endregion

        #region Methods

        public bool AddEntity(IArrayGroupableEntity entity)
        {
            // An id with no saved position gives -1, which the overload turns into the next slot
            // after the highest.
            var pos = m_entitiesToRestore.ContainsKey(entity.Id) ? m_entitiesToRestore[entity.Id] : -1;
            return AddEntity(entity, pos);
        }

        public bool AddEntity(IArrayGroupableEntity entity, int position)
        {
            // Rejects null, an entity already grouped anywhere, or one already listed, returning
            // false with no event.
            if (entity == null || entity.IsGroupped || m_entities.Contains(entity))
                return false;

            if(position < 0)
                position = m_entities.Count > 0 ? m_entities.Max(x => x.ArrayGroupPosition) + 1 : 0;

            entity.ArrayGroupPosition = position;

            entity.IsGroupped = true;

            // Insertion follows the comparer, so list order reflects positions rather than the
            // order of adding.
            m_entities.AddSorted(entity, ArrayGroupableEntityComparer.Istance);
            if (EntityAdded != null)
                EntityAdded(this, new EntityAddedEventArgs(entity));

            return true;
        }

        /// <summary>
        /// Fails for a groupable that resolves to no array-groupable entity, or whose entity is
        /// grouped but not in this group; an entity already listed here passes, so more of its
        /// members can join.
        /// </summary>
        public override bool CanGroup(IGroupable groupable, out CanGroupErrors errorType)
        {
            var groupableAsArrayGroupableEntity = getGroupableEntityFrom(groupable);
            if (groupableAsArrayGroupableEntity == null)
            {
                errorType = CanGroupErrors.UnsupportedEntityType;
                return false;
            }

            if (groupableAsArrayGroupableEntity.IsGroupped && !m_entities.Contains(groupableAsArrayGroupableEntity))
            {
                errorType = CanGroupErrors.EntityAlreadyInGroup;
                return false;
            }

            return base.CanGroup(groupable, out errorType);
        }

        /// <summary>
        /// First pass adds every entity reachable from a member, relying on AddEntity to skip ones
        /// already present; second pass removes listed entities that no member resolves to. Both
        /// loops walk copies, since adding and removing change the collections.
        /// </summary>
        public void ConsolidateEntities()
        {
            var buffer = Members.ToList();
            var validEntities = new List<IArrayGroupableEntity>();

            foreach (var item in buffer)
            {
                var itemAsEntity = getGroupableEntityFrom(item);
                if (itemAsEntity == null)
                    continue;

                if (!validEntities.Contains(itemAsEntity))
                    validEntities.Add(itemAsEntity);

                AddEntity(itemAsEntity);
            }

            foreach (var item in Entities.ToList().OfType<IArrayGroupableEntity>())
            {
                if (!validEntities.Contains(item))
                    RemoveEntity(item);
            }
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.All)
        {
            var baseStatus = base.GetStatus(operation);

            // Stores list index rather than ArrayGroupPosition, so gaps collapse: positions 0, 2
            // and 7 are saved as 0, 1 and 2.
            var entitiesPositions = new Dictionary<Guid, int>();
            for (var i = 0; i < m_entities.Count; i++)
                entitiesPositions.Add(m_entities[i].Id, i);

            baseStatus.Registry["Entities"] = entitiesPositions;

            return baseStatus;
        }

        public bool RemoveEntity(IArrayGroupableEntity entity)
        {
            if (entity == null || !m_entities.Contains(entity))
                return false;

            if (EntityRemoving != null)
                EntityRemoving(this, new EntityRemovingEventArgs(entity));

            m_entities.Remove(entity);
            // -1 marks an ungrouped entity; EntityRemoving fires before removal and EntityRemoved
            // after the flags are reset.
            entity.ArrayGroupPosition = -1;

            entity.IsGroupped = false;

            if (EntityRemoved != null)
                EntityRemoved(this, new EntityRemovedEventArgs(entity));

            return true;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.All)
        {
            base.SetStatus(status, operation);

            // Cleared first so that a status lacking a usable "Entities" dictionary leaves no
            // stale positions pending.
            m_entitiesToRestore.Clear();

            if (!status.Registry.ContainsKey("Entities"))
                return;

            var entitiesToRestore = status.Registry["Entities"] as Dictionary<Guid, int>;
            if (entitiesToRestore == null)
                return;

            foreach (var item in entitiesToRestore.OrderBy(x => x.Value))
                m_entitiesToRestore.Add(item.Key, item.Value);
        }

        public bool TryGetModel(string uniqueId, out IEntityModel model)
        {
            model = null;
            return false;
        }
        #endregion

        #region IEntityContainer

        /// <summary>
        /// Entities that are not array-groupable cast to null and are rejected.
        /// </summary>
        public bool AddEntity(IEntity entity)
        {
            return AddEntity(entity as IArrayGroupableEntity);
        }

        public bool RemoveEntity(IEntity entity)
        {
            return RemoveEntity(entity as IArrayGroupableEntity);
        }

        /// <summary>
        /// Each removal raises CollectionChanged, whose handler drops entities no longer backed by
        /// a member.
        /// </summary>
        public void Reset()
        {
            foreach (var item in Members.ToList())
                Members.Remove(item);
        }

        #endregion

        #region IEntitySubscriber
        
        /// <summary>
        /// Drops the entity if it is listed and ignores the result.
        /// </summary>
        public void OnEntityRemoved(IEntity entity)
        {
            RemoveEntity(entity);
        }

        /// <summary>
        /// Nothing to do: entities join only through members.
        /// </summary>
        public void OnEntityAdded(IEntity entity)
        {
        }

        #endregion
    }
}
