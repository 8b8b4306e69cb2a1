/*
 * Keeps an ordered list of rackable audio entities, capped at MAX_RACK_ITEMS, assigns each a rack
 * position and a link back to the rack, and raises events around additions and removals. Saving
 * writes either an id-to-index map (User and Other operations) or, for Structure, each entity's
 * status tree tagged with its rack position. Restoring racks entities already in the audio system
 * and keeps the ids of absent ones, so they are racked when the audio system later reports them
 * added. A Structure restore applies child status only when every saved entry matches the current
 * rack by model id, first by rack position and otherwise by index. Add and remove run under the
 * collection's lock; EntityRemoving fires while it is held, and EntityAdded and EntityRemoved fire
 * after it is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Entities.Interfaces;
using DalroVio.MVVM.Windows.Collections;

namespace DalroVio.Audio.Rack
{
    public class BaseRack : NotRemoteableEntity, IRack, IRequireTemplateAdjustments
    {
        /// <summary>
        /// AddEntity returns false once the rack already holds this many entries.
        /// </summary>
        public const int MAX_RACK_ITEMS = 24;
        /// <summary>
        /// Registry key for the rack position that a Structure save writes into each child status
        /// and that a Structure restore matches on.
        /// </summary>
        private const string RACKPOSITION_REGKEY = "RackPosition";

        /// <summary>
        /// Kept sorted by RackableEntityComparer through AddSorted. GetStatus saves list indices
        /// from this order, not RackPosition values.
        /// </summary>
        private readonly ThreadSafeObservableCollection<IRackableEntity> m_entities;
        /// <summary>
        /// Saved id to saved position for entities that were not in the audio system at restore
        /// time. Filled by InnerSetStatus and read when an entity is added later.
        /// </summary>
        private readonly Dictionary<Guid, int> m_entitiesToRestore;

        public event EventHandler<EntityAddedEventArgs> EntityAdded;

        public event EventHandler<EntityRemovedEventArgs> EntityRemoved;

        public event EventHandler<EntityRemovingEventArgs> EntityRemoving;

        public IEnumerable<IEntity> Entities
        {
            get { return m_entities; }
        }

        /// <summary>
        /// Read-only bindable view over m_entities, created once in the constructor.
        /// </summary>
        public ReadOnlyBindableCollection<IRackableEntity> BindableEntities { get; private set; }

        /// <summary>
        /// Always empty, which matches TryGetModel always returning false.
        /// </summary>
        public IEnumerable<IEntityModel> Models
        {
            get { return Enumerable.Empty<IEntityModel>(); }
        }

        public BaseRack(IEntityModel model, Guid? id)
            : base(model, id)
        {            
            m_entities = new ThreadSafeObservableCollection<IRackableEntity>();            
            BindableEntities = m_entities.AsReadOnlyBindable();            
            m_entitiesToRestore = new Dictionary<Guid, int>();
        }

        /// <summary>
        /// Returns the first registry entry whose value is an AudioSystemStatusEntity with a
        /// RACKPOSITION_REGKEY value equal to rackPosition. When nothing matches it returns the
        /// default pair, whose Key is null, and callers test for that.
        /// </summary>
        KeyValuePair<string, object> getRegistyElementForEntityRackPosition(BaseStatus rackStatus, int rackPosition)
        {
            return rackStatus.Registry.FirstOrDefault(x =>
            {
                var statusEntity = x.Value as AudioSystemStatusEntity;
                if (statusEntity == null)
                    return false;

                var entityStatus = statusEntity.Status;
                return entityStatus.Registry.ContainsKey(RACKPOSITION_REGKEY) &&
                       (int) entityStatus.Registry[RACKPOSITION_REGKEY] == rackPosition;
            });
        }

        /// <summary>
        /// Reset unracks every entity and raises their removal events, then this removes the
        /// handler that InnerSetStatus attached.
        /// </summary>
        protected override void DisposeReferences()
        {
            Reset();
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioSystemOnEntityAdded;

            base.DisposeReferences();
        }

        #region IRack

        /// <summary>
        /// Rejects entities whose model is not an IRackableEntityModel, is flagged not rackable, or
        /// that are already racked. A negative position appends after the highest current position,
        /// so positions 0, 3 and 5 give 6, and an empty rack gives 0.
        /// </summary>
        public bool AddEntity(IRackableEntity entity, int position)
        {
            var entityModel = entity.Model as IRackableEntityModel;
            if (entityModel == null || !entityModel.IsRackable || entity.IsRacked)
                return false;

            // The count check, the duplicate check and the insert run under one token, so the rack
            // cannot pass MAX_RACK_ITEMS between the check and the add.
            using (var locker = m_entities.Lock.CreateUpgradeableReadToken())
            {
                locker.Acquire();
                if (m_entities.Count >= MAX_RACK_ITEMS || m_entities.Contains(entity))
                    return false;

                if (position < 0)
                    position = m_entities.Count > 0 ? m_entities.Max(x => x.RackPosition) + 1 : 0;

                // Position and link are set before AddSorted so the comparer sorts on the new
                // position.
                entity.RackPosition = position;
                entity.LinkedRack = this;
                entity.IsRacked = true;

                m_entities.AddSorted(entity, RackableEntityComparer.Istance);
            }

            // Raised outside the lock, so handlers do not run while the collection is locked.
            var handler = EntityAdded;
            handler?.Invoke(this, new EntityAddedEventArgs(entity));
            return true;
        }

        /// <summary>
        /// EntityRemoving fires before removal, while the lock is held, so handlers still see the
        /// entity in the rack. The entity is then reset to position -1 with no linked rack.
        /// </summary>
        public bool RemoveEntity(IRackableEntity entity)
        {            
            using (var locker = m_entities.Lock.CreateUpgradeableReadToken())
            {
                locker.Acquire();
                if (!m_entities.Contains(entity))
                    return false;

                var handler = EntityRemoving;
                handler?.Invoke(this, new EntityRemovingEventArgs(entity));

                m_entities.Remove(entity);                
                entity.RackPosition = -1;
                entity.LinkedRack = null;
                entity.IsRacked = false;
            }

            var removedHandler = EntityRemoved;
            removedHandler?.Invoke(this, new EntityRemovedEventArgs(entity));
            return true;
        }

        public bool TryGetModel(string uniqueId, out IEntityModel model)
        {
            model = null;
            return false;
        }

        #endregion

        #region IEntityContainer

        /// <summary>
        /// Non-rackable entities give false. Rackable ones are appended after the highest position.
        /// </summary>
        public bool AddEntity(IEntity entity)
        {
            var rackableEntity = entity as IRackableEntity;
            return rackableEntity != null && AddEntity(rackableEntity, -1);
        }

        public bool RemoveEntity(IEntity entity)
        {
            var rackableEntity = entity as IRackableEntity;
            return rackableEntity != null && RemoveEntity(rackableEntity);
        }

        public void Reset()
        {
            // Works on a snapshot, because RemoveEntity changes m_entities while the loop runs.
            foreach (var entity in m_entities.ToList())
                RemoveEntity(entity);            
        }

        #endregion

        #region IStatusTree

        /// <summary>
        /// User and Other store "RackItems" as id to list index, so entities at positions 2 and 7
        /// are saved as 0 and 1. Structure stores one status tree per entity. Any other operation
        /// returns an empty status.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            var status = new BaseStatus();
            if (operation == StatusOperation.User ||
                operation == StatusOperation.Other)
            {
                var items = new Dictionary<Guid, int>();
                using (var locker = m_entities.Lock.CreateReadToken())
                {
                    locker.Acquire();
                    for (int i = 0; i < m_entities.Count; i++)
                    {
                        items.Add(m_entities[i].Id, i);
                    }
                }

                status.Registry["RackItems"] = items;
            }

            if (operation == StatusOperation.Structure)
            {
                //Entity.Structure
                foreach (var entity in Entities)
                {
                    // InnerSetStatus takes the text before the first '_' of this key to get back
                    // the model id.
                    var key = entity.Model.UniqueId + "_" + entity.Id.ToString();
                    var entityStatus = entity.GetStatusTree(true, operation);
                    var rackableEntity = entity as IRackableEntity;
                    if (rackableEntity != null)
                        entityStatus.Status.Registry.Add(RACKPOSITION_REGKEY, rackableEntity.RackPosition);

                    status.Registry.Add(key, entityStatus);
                }
            }

            return status;
        }

        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Default)
        {
            // Subscribed so entities added to the audio system later can be matched against
            // m_entitiesToRestore. The handler removes itself when the added entity is this rack.
            IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded += audioSystemOnEntityAdded;
            if (operation == StatusOperation.Other ||
                operation == StatusOperation.Load ||
                operation == StatusOperation.OperationalMode)
            {
                // Pending ids from an earlier restore are dropped. Items are handled in ascending
                // saved position: entities already present are racked at that position, and the
                // rest wait in m_entitiesToRestore.
                m_entitiesToRestore.Clear();
                if (!status.Registry.ContainsKey("RackItems"))
                    return;

                var items = status.Registry["RackItems"] as Dictionary<Guid, int>;
                if (items == null) return;

                var entities = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.ToList();

                foreach (var item in items.OrderBy(x => x.Value))
                {
                    var entity = entities.OfType<IRackableEntity>().FirstOrDefault(x => x.Id == item.Key);
                    if (entity == null)
                        m_entitiesToRestore.Add(item.Key, item.Value);
                    else
                        AddEntity(entity, item.Value);
                }
            }

            if (operation != StatusOperation.Structure)
                return;

            // First pass matches each racked entity to a saved entry at the same rack position. If
            // any position has no entry, changed is set; if an entry's model id differs, isEqual
            // is cleared.
            var isEqual = true;
            var changed = false;
            foreach (var entity in this.Entities.OfType<IRackableEntity>())
            {
                var entityStatus = getRegistyElementForEntityRackPosition(status, entity.RackPosition);
                if (entityStatus.Key == null)
                {
                    changed = true;
                    break;
                }

                if (entityStatus.Key.Split('_').First() != entity.Model.UniqueId)
                {
                    isEqual = false;
                    break;
                }
            }

            if (changed)
            {
                // Fallback that compares by index, pairing the registry's enumeration order with
                // Entities order. For example, a rack with model A at position 0 and model B at
                // position 4, saved with positions 0 and 1, fails the position lookup for 4.
                // Status is then applied only if entry 0 is model A and entry 1 is model B.
                for (int i = 0; i < this.Entities.Count(); i++)
                {
                    var entityStatus = status.Registry.ElementAtOrDefault(i);
                    if (entityStatus.Key == null || entityStatus.Key.Split('_').First() != this.Entities.ElementAt(i).Model.UniqueId)
                    {
                        isEqual = false;
                        break;
                    }
                }

                if (!isEqual)
                    return;

                for (int i = 0; i < this.Entities.Count(); i++)
                {
                    var entity = this.Entities.ElementAt(i);
                    var entityStatus = status.Registry.ElementAt(i);
                    entity.SetStatusTree((AudioSystemStatusEntity)entityStatus.Value, false, false, operation: operation);
                }

                return;
            }

            // A model mismatch at any position means no child status is applied.
            if (!isEqual)
                return;

            foreach (var entity in this.Entities.OfType<IRackableEntity>())
            {
                var entityStatus = getRegistyElementForEntityRackPosition(status, entity.RackPosition);
                var statusEntity = entityStatus.Value as AudioSystemStatusEntity;
                if (statusEntity == null)
                    continue;

                entity.SetStatusTree(statusEntity, false, false, operation: operation);
            }
        }

        #endregion




        /// <summary>
        /// Unlike OnEntityAdded, this leaves the id in m_entitiesToRestore after racking it.
        /// </summary>
        void audioSystemOnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity == this)
            {
                IoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioSystemOnEntityAdded;
                return;
            }

            var entity = e.Entity as IRackableEntity;
            if (entity != null && m_entitiesToRestore.ContainsKey(entity.Id))
                AddEntity(entity, m_entitiesToRestore[entity.Id]);
        }

        public void OnEntityRemoved(IEntity entity)
        {
            RemoveEntity(entity);
        }

        /// <summary>
        /// Racks an entity that is waiting for restore at its saved position, then drops its id so
        /// a later add does not rack it again.
        /// </summary>
        public void OnEntityAdded(IEntity entity)
        {
            var entityRackable = entity as IRackableEntity;
            if (entityRackable == null)
                return;

            if (!m_entitiesToRestore.ContainsKey(entity.Id))
                return;

            AddEntity(entityRackable, m_entitiesToRestore[(entity).Id]);
            m_entitiesToRestore.Remove(entityRackable.Id);
        }

        /// <summary>
        /// Template ids are mapped through newGuidsMap from old id text to new id text. Matching
        /// entities are appended in saved order, not placed at the saved positions. The indexer
        /// throws for an unmapped id; when no entity matches, AddEntity gets null and returns
        /// false.
        /// </summary>
        public void HandleTemplatePostOperation(BaseStatus status,
                                                IReadOnlyDictionary<string, string> newGuidsMap)
        {
            if (!status.Registry.TryGetValue("RackItems",
                                                                            out Dictionary<Guid, int> rackItems))
                return;
            
            var entities = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.ToList();
            foreach (var item in rackItems.OrderBy(x => x.Value))
            {
                var entity = entities.OfType<IRackableEntity>().FirstOrDefault(
                    x => x.Id.ToString() == newGuidsMap[item.Key.ToString()]);

                AddEntity(entity);
            }
        }
    }
}
