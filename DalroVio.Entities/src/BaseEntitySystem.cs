using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Interfaces;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using ThreadSafeKVP = System.Collections.Generic.KeyValuePair<System.Guid, DalroVio.Entities.EntityGenerationEntry>;

namespace DalroVio.Entities
{
    /// <summary>
    /// <para>Defines basic functionality for entity-systems that generate entities from IEntityModels.
    /// This class is abstract and should not be instantiated.</para>
    /// </summary>
    public abstract class BaseEntitySystem : RemoteableEntityLinker, IEntityGenerator, IEntityContainer, IEntityModelContainer
    {
        /// <summary>
        /// PublicationOnly lets concurrent first calls each run the factory, but only one result is
        /// kept. A factory exception is not cached, so a later call retries the lookup.
        /// </summary>
        private static readonly Lazy<IEntitySystemProvider> m_entitySystemProvider =
            new Lazy<IEntitySystemProvider>(PIoC.Get<IEntitySystemProvider>, LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Resolves the local communication address for the supplied communication id through the current entity system.
        /// </summary>
        /// <param name="communicationId">The communication id of the generator</param>
        /// <returns>The <see cref="IPAddress"/> retrieved or null if not resolved.</returns>
        public static IPAddress ResolveLocalCommunicationAddress(string communicationId)
        {
            // Any failure to resolve the provider or the address yields null instead of an
            // exception.
            try
            {
                return m_entitySystemProvider.Value?.EntitySystem?.GetLocalCommunicationAddress(communicationId);
            }
            catch { return null; }
        }

        public virtual IPAddress GetLocalCommunicationAddress(string communicationId) => null;

        private readonly ThreadSafeDictionary<Guid, EntityGenerationEntry> m_EntitiesRegister;
        private readonly ThreadSafeDictionary<Guid, List<Guid>> m_AliasesRegister;
        private readonly ThreadSafeList<IEntityModel> m_Models;

        /// <summary>
        /// Gets a read-only list of the models currently contained in the entity system.
        /// </summary>
        public ThreadSafeReadOnlyList<IEntityModel> Models { get { return m_Models.AsReadOnly(); } }

        /// <summary>
        /// Gets a read-only collection of the entities currently contained in the entity system.
        /// </summary>
        public IEnumerable<IEntity> Entities => new EntitiesCollectionWrapper(m_EntitiesRegister);

        IEnumerable<IEntityModel> IEntityModelContainer.Models => Models;

        #region Events

        public event EventHandler<EntityAddedEventArgs> EntityAdded;
        public event EventHandler<EntityRemovedEventArgs> EntityRemoved;
        public event EventHandler<EntityRemovingEventArgs> EntityRemoving;

        public event EventHandler<EntityGenerationStartedEventArgs> GenerationStarted;
        public event EventHandler<EntityGenerationAbortedEventArgs> GenerationAborted;
        public event EventHandler<EntityGenerationCompletedEventArgs> GenerationCompleted;

        #endregion

        /// <summary>
        /// Creates a new instance for <see cref="BaseEntitySystem"/>.
        /// </summary>
        protected BaseEntitySystem()
        {
            m_EntitiesRegister = new ThreadSafeDictionary<Guid, EntityGenerationEntry>();
            m_AliasesRegister = new ThreadSafeDictionary<Guid, List<Guid>>();
            m_Models = new ThreadSafeList<IEntityModel>();
        }

        /// <summary>
        /// Entities can only enter through generation, so that each one has a registered entry and
        /// a model.
        /// </summary>
        bool IEntityContainer.AddEntity(IEntity entity) => throw new NotSupportedException("Entites must be generated internally, to ensure they are coeherent");
        public bool RemoveEntity(IEntity entity) => RemoveEntity(entity, true);
        public void Reset()
        {
            LogManager.WriteTrace("Entity system resetting");

            OnResetting();

            List<EntityGenerationEntry> removedEntries = new List<EntityGenerationEntry>();
            List<EntityGenerationEntry> abortedEntries = new List<EntityGenerationEntry>();

            // The register write lock is held for the whole sweep, and the abort and remove calls
            // inside acquire it again from the same thread. No events are raised while it is held;
            // they are collected and raised after release.
            using (WriteLockToken entriesWriteToken = m_EntitiesRegister.Lock.CreateWriteToken())
            {
                entriesWriteToken.Acquire();

                // The loop walks a snapshot array because each iteration removes entries from the
                // register it enumerates. The order comes from RemoteableEntityComparer, which
                // only separates RemoteableEntity instances from all others.
                foreach (KeyValuePair<Guid, EntityGenerationEntry> kvp in m_EntitiesRegister.ToList().AsSortedList(RemoteableEntityComparer.Default, false).ToArray())
                {
                    if (kvp.Value.IsPending)
                    {
                        try
                        {
                            // Passing false suppresses the per-entry abort event, so that
                            // GenerationAborted is raised once per entry after the lock is
                            // released.
                            TryAbortGeneration(kvp.Key, false);
                            abortedEntries.Add(kvp.Value);
                        }
                        catch (Exception ex) { ex.LogAsError($"Exception while aborting generation during reset for entity {kvp.Value.Entity}"); }
                    }
                    else
                    {
                        try
                        {
                            // Passing false suppresses the removed event here. Removal also
                            // disposes the entity later in OnEntityRemoved, so it must not run
                            // while the lock is held.
                            RemoveEntity(kvp.Value.Entity, false);
                            removedEntries.Add(kvp.Value);
                        }
                        catch (Exception ex) { ex.LogAsError($"Exception while removing entity during reset for entity {kvp.Value.Entity}"); }
                    }
                }
            }

            //Let's be sure aliases are cleared even if the entities were managed to be removed
            m_AliasesRegister.Clear();

            // With an empty list, Parallel.ForEach is skipped entirely.
            if (removedEntries.Count > 0)
            {
                // Removed notifications run concurrently, so handlers see no defined order. Each
                // failure is logged per entry so that one throwing handler does not stop the
                // others.
                Parallel.ForEach(removedEntries, entry =>
                {
                    try
                    {
                        OnEntityRemoved(new EntityRemovedEventArgs(entry.Entity));
                    }
                    catch (Exception e) { e.LogAsError($"Exception while notifying entity removed for {entry.Entity}"); }
                });
            }

            // Aborted notifications run one after another on the calling thread, after all removed
            // notifications have finished.
            foreach (EntityGenerationEntry entry in abortedEntries)
                OnGenerationAborted(new EntityGenerationAbortedEventArgs(entry));

            // OnResetted runs only after every removal and abort event has been raised.
            OnResetted();
            LogManager.WriteTrace("Entity system reset completed");
        }
        public bool TryGetModel(string uniqueId, [MaybeNullWhen(false)] out IEntityModel model)
        {
            using (ReadLockToken tokenModels = m_Models.Lock.CreateReadToken())
            {
                tokenModels.Acquire();
                return OnTryGetModel(uniqueId, out model);
            }
        }
        /// <summary>
        /// Checks whether the supplied unique identifier of an <see cref="IEntityModel"/> is valid or not.
        /// </summary>
        /// <param name="modelId">The unique identifier to check.</param>
        /// <returns><c>true</c> if valid, otherwise <c>false</c>.</returns>
        public bool IsValidModelId(string modelId) => TryGetModel(modelId, out _);
        /// <summary>
        /// Attempts to retrieve the entry linked to the supplied identifier or, if not existing, starts its generation.
        /// </summary>
        /// <param name="guid">The identifier of the entity.</param>
        /// <param name="modelId">The model identifier for the entity to generate (if not already existing).</param>
        /// <param name="entry">The retrieved or newly generated <see cref="EntityGenerationEntry"/> linked to the identifier.</param>
        /// <param name="wasGenerated">Indicates whether the entity generation has just been generated or it was already existing.</param>
        /// <returns><c>true</c> if the identifier is linked to an existing entity and it was retrieved successfully, otherwise <c>false</c>.</returns>
        public bool TryGetEntryOrStartGeneration(Guid guid, string modelId, [MaybeNullWhen(false)] out EntityGenerationEntry entry, out bool wasGenerated)
        {
            wasGenerated = false;

            bool retVal = false;
            // The upgradeable read lock makes the lookup and the start of generation one atomic
            // step. Two callers with the same guid therefore cannot both start a generation; the
            // inner start upgrades by taking the write lock.
            using (UpgradeableReadLockToken entryToken = m_EntitiesRegister.Lock.CreateUpgradeableReadToken())
            {
                entryToken.Acquire();

                if (!TryGetEntry(guid, out entry))
                {
                    // fireEvent is false so that GenerationStarted is raised below, after the lock
                    // is released. Conflicts are not allowed here because the lookup just failed
                    // under the same lock.
                    if (TryStartGeneration(modelId, guid, false, out entry, out _, false))
                    {
                        wasGenerated = true;
                        retVal = true;
                    }
                }
                else retVal = true;
            }

            // An entry that already existed raises no event and leaves wasGenerated false.
            if (retVal && wasGenerated)
                OnGenerationStarted(new EntityGenerationStartedEventArgs(entry));

            return retVal;
        }
        public bool TryGetEntry(Guid guid, [MaybeNullWhen(false)] out EntityGenerationEntry entry) => m_EntitiesRegister.TryGetValue(guid, out entry);

        /// <summary>
        /// Attempts to start the generation of an entity.
        /// </summary>
        /// <param name="modelId">>The unique identifier of the model to generate the entity from.</param>
        /// <param name="guid">The identifier of the entity to generate.</param>
        /// <param name="allowConflict">Indicates whether the generation can start even if an entity with the supplied identifier already exists. If <c>false</c>, no conflict will be allowed and the method will fail.</param>
        /// <param name="entry">The <see cref="EntityGenerationEntry"/> to represent the entity being generated.</param>
        /// <param name="isConflicting">Indicates whether the generation was successful because it was allowed and the supplied identifier was already registered.</param>
        /// <param name="beforeAdd">A method to call before registering the entity in the system. If the method returns false, the registration is discarded.</param>
        /// <returns><c>true</c> if generation started successfully. Otherwise <c>false</c>.</returns>
        public bool TryStartGeneration(string modelId, Guid? guid, bool allowConflict, [MaybeNullWhen(false)] out EntityGenerationEntry entry, out bool isConflicting, Func<IEntity, bool> beforeAdd = null)
            => TryStartGeneration(modelId, guid, allowConflict, out entry, out isConflicting, true, null, beforeAdd);

        /// <summary>
        /// Attempts to start the generation of an entity. The supplied entity model must support multi model generations.
        /// </summary>
        /// <param name="modelId">>The unique identifier of the model to generate the entity from.</param>
        /// <param name="guid">The identifier of the entity to generate.</param>
        /// <param name="allowConflict">Indicates whether the generation can start even if an entity with the supplied identifier already exists. If <c>false</c>, no conflict will be allowed and the method will fail.</param>
        /// <param name="entry">The <see cref="EntityGenerationEntry"/> to represent the entity being generated.</param>
        /// <param name="isConflicting">Indicates whether the generation was successful because it was allowed and the supplied identifier was already registered.</param>
        /// <param name="subIds">The list of identifiers of the sub-models to generate the entity from.</param>
        /// <param name="beforeAdd">A method to call before registering the entity in the system. If the method returns false, the registration is discarded.</param>
        /// <returns><c>true</c> if generation started successfully. Otherwise <c>false</c>.</returns>
        public bool TryStartGeneration(string modelId, 
                                       Guid? guid, 
                                       bool allowConflict, 
                                       [MaybeNullWhen(false)] out EntityGenerationEntry entry, 
                                       out bool isConflicting, 
                                       List<Guid?> subIds = null, 
                                       Func<IEntity, bool> beforeAdd = null)
            => TryStartGeneration(modelId, guid, allowConflict, out entry, out isConflicting, true, subIds, beforeAdd);

        /// <summary>
        /// Attempts to abort the generation of an ongoing entity generation.
        /// </summary>
        /// <param name="guid">The identifier of the entity corresponding to the entity generation to abort.</param>
        /// <returns><c>true</c> if the generation was successfully aborted, otherwise false.</returns>
        public bool TryAbortGeneration(Guid guid) => TryAbortGeneration(guid, true);
        /// <summary>
        /// Attempts to complete the generation of an ongoing entity generation, registering the generated entity with its supplied identifier in the entity system.
        /// </summary>
        /// <param name="guid">The identifier of the <see cref="IEntity"/> being generated and that will be used in registration.</param>
        /// <returns><c>true</c> if the generation was successfully completed, otherwise false.</returns>
        public bool TryCompleteGeneration(Guid guid) => TryCompleteGeneration(guid, true);

        public bool TryGetAliases(Guid guid, [MaybeNullWhen(false)] out Guid[] guids)
        {
            // A key with an empty alias list returns false but still sets guids to an empty array.
            if (m_AliasesRegister.ContainsKey(guid))
            {
                guids = m_AliasesRegister[guid].ToArray();
                return guids.Length > 0;
            }
            else
            {
                guids = null;
                return false;
            }
        }
        /// <summary>
        /// Duplicate aliases are appended again, and the method always returns true.
        /// </summary>
        public bool TryAddAlias(Guid guid, Guid relatedGuid)
        {
            using (WriteLockToken token = m_AliasesRegister.Lock.CreateWriteToken())
            {
                token.Acquire();

                if (!m_AliasesRegister.ContainsKey(guid))
                    m_AliasesRegister.Add(guid, new List<Guid>());
                m_AliasesRegister[guid].Add(relatedGuid);
            }

            return true;
        }

        #region Generation Management

        #region Private

        /// <summary>
        /// The multi-model path is used only when subIds is non-null and the model implements
        /// IEntityMultiModel; otherwise subIds is ignored. An entity that beforeAdd rejects is
        /// disposed, and entity is set to null.
        /// </summary>
        private static bool createEntity(Guid? guid, IEntityModel model, [MaybeNullWhen(false)] out IEntity entity, List<Guid?> subIds = null, Func<IEntity, bool> beforeAdd = null)
        {
            if (subIds != null && model is IEntityMultiModel multiModel)
            {
                entity = multiModel.CreateEntity(guid, subIds.ToArray());
            }
            else
            {
                entity = model.CreateEntity(guid);
            }

            if (beforeAdd == null || beforeAdd(entity))
            {
                return true;
            }

            (entity as IDisposable)?.Dispose();
            entity = null;

            return false;
        }

        #endregion

        /// <summary>
        /// Checks whether the supplied <see cref="IEntityModel"/> can be generated or if its generation is currently blocked.
        /// </summary>
        /// <param name="model">The model to check for generation.</param>
        /// <returns><c>true</c> if the model can be used for generation, otherwise <c>false</c>.</returns>
        public virtual bool CanGenerateEntity(IEntityModel model) => true;
        /// <summary>
        /// Model lookup, the CanGenerateEntity check and entity creation all happen before the
        /// register lock is taken, so the model lock and the register lock are never held together
        /// here.
        /// </summary>
        private bool TryStartGeneration(string modelId, Guid? guid, bool allowConflict, [MaybeNullWhen(false)] out EntityGenerationEntry entry, out bool isConflicting, bool fireEvent, List<Guid?> subIds = null, Func<IEntity, bool> beforeAdd = null)
        {
            entry = null;
            isConflicting = false;

            bool retVal = false;

            // A null guid gets a fresh id, so conflicts only arise for ids the caller supplied.
            if (guid is null)
                guid = Guid.NewGuid();

            if (TryGetModel(modelId, out IEntityModel model) && CanGenerateEntity(model) && createEntity(guid, model, out IEntity entity, subIds, beforeAdd))
            {
                using (WriteLockToken entriesWriteToken = m_EntitiesRegister.Lock.CreateWriteToken())
                {
                    entriesWriteToken.Acquire();

                    // A registered guid counts as a conflict whether the existing entry is pending
                    // or completed.
                    if (m_EntitiesRegister.TryGetValue(guid.Value, out EntityGenerationEntry conflictEntry))
                    {
                        isConflicting = true;

                        // On an allowed conflict, the existing entry records the replacement id.
                        // The first entity is disposed and a second entity is created under the
                        // new id, so beforeAdd runs twice for this call.
                        if (allowConflict)
                        {
                            guid = Guid.NewGuid();
                            conflictEntry._AddConflict(guid.Value);

                            //Disposing the entity because the generation was cancelled due to the conflict
                            (entity as IDisposable)?.Dispose();

                            // If beforeAdd rejects the second entity, nothing is registered, but
                            // the conflict was already recorded on the existing entry and
                            // isConflicting stays true.
                            if (createEntity(guid, model, out entity, subIds, beforeAdd)) retVal = true;
                        }
                    }
                    else
                    {
                        isConflicting = false;
                        retVal = true;
                    }

                    if (retVal)
                    {
                        // The new entry is registered as pending. It is hidden from Entities until
                        // TryCompleteGeneration signals completion.
                        entry = new EntityGenerationEntry(entity);
                        m_EntitiesRegister.Add(guid.Value, entry);
                    }
                }
            }

            // entry is non-null whenever retVal is true, so the event never receives a null entry.
            if (retVal && fireEvent)
                OnGenerationStarted(new EntityGenerationStartedEventArgs(entry));

            return retVal;
        }
        protected virtual void OnGenerationStarted(EntityGenerationStartedEventArgs args) => GenerationStarted?.Invoke(this, args);

        /// <summary>
        /// The entry is removed under the lock, but it is signalled and reported outside the lock,
        /// so observers of the abort signal can take the register lock themselves.
        /// </summary>
        private bool TryAbortGeneration(Guid guid, bool fireEvent)
        {
            bool retVal = false;
            EntityGenerationEntry entry;

            using (WriteLockToken entriesWrite = m_EntitiesRegister.Lock.CreateWriteToken())
            {
                entriesWrite.Acquire();

                // An unknown guid returns false with no signal and no event. A completed entry is
                // removed here as well, without raising EntityRemoved.
                if (m_EntitiesRegister.TryGetValue(guid, out entry))
                    retVal = m_EntitiesRegister.Remove(guid);
            }

            if (retVal)
            {
                entry._SignalGenerationAborted();

                if (fireEvent)
                    OnGenerationAborted(new EntityGenerationAbortedEventArgs(entry));
            }

            return retVal;
        }
        protected virtual void OnGenerationAborted(EntityGenerationAbortedEventArgs args) => GenerationAborted?.Invoke(this, args);

        /// <summary>
        /// No lock is taken. The entry stays in the register and only changes state through its
        /// completion signal.
        /// </summary>
        private bool TryCompleteGeneration(Guid guid, bool fireEvent)
        {
            if (m_EntitiesRegister.TryGetValue(guid, out EntityGenerationEntry entry))
            {
                // With events on, the order is fixed: OnEntityAdding runs before completion, then
                // GenerationCompleted, then EntityAdded, which also subscribes the entity's
                // generator queriers.
                if (fireEvent)
                {
                    OnEntityAdding(entry.Entity);
                    entry._SignalGenerationComplete();

                    OnGenerationCompleted(new EntityGenerationCompletedEventArgs(entry));
                    OnEntityAdded(new EntityAddedEventArgs(entry.Entity));
                }
                else
                {
                    // With events off, only the state changes. Generator queriers are not
                    // subscribed on this path.
                    entry._SignalGenerationComplete();
                }

                return true;
            }

            return false;
        }
        /// <summary>
        /// Answers an entity's request for a generator with this system and marks the request
        /// handled, so later handlers can tell it was satisfied.
        /// </summary>
        private void OnGeneratorNeeded(object sender, EntityGeneratorNeededEventArgs args)
        {
            args.Generator = this;
            args.Handled = true;
        }

        protected virtual void OnGenerationCompleted(EntityGenerationCompletedEventArgs args) => GenerationCompleted?.Invoke(this, args);

        #endregion

        /// <summary>
        /// The id is fixed here, before the start call, so the same id can be passed to
        /// TryCompleteGeneration. Conflicts are not allowed, so an existing id makes the call
        /// return false.
        /// </summary>
        public bool AddEntity(string modelId, Guid? id, [MaybeNullWhen(false)] out IEntity entity, StatusOperation operation, List<Guid?> subIds = null, Func<IEntity, bool> beforeAdd = null)
        {
            bool retVal = false;
            entity = null;

            if (id is null)
                id = Guid.NewGuid();

            if (TryStartGeneration(modelId, id, false, out EntityGenerationEntry entry, out _, subIds, beforeAdd))
            {
                if (TryCompleteGeneration(id.Value))
                {
                    entity = entry.Entity;
                    retVal = true;

                    try
                    {
                        // Any failure to resolve or update the modification manager is ignored;
                        // the entity stays added and the call returns true.
                        PIoC.Get<IModificationManager>()
                            .SetIsModified(true, false);
                    }
                    catch { }
                }
            }

            return retVal;
        }

        #region Entity Management

        protected virtual void OnEntityAdding(IEntity entity) { }
        /// <summary>
        /// Subscriptions made here are mirrored by the unsubscriptions in OnEntityRemoved. Only
        /// direct queriers, or those returned by a host, are wired; an entity that is both takes
        /// the first branch only.
        /// </summary>
        protected virtual void OnEntityAdded(EntityAddedEventArgs args)
        {
            if (args.Entity is IEntityGeneratorQuerier querier)
            {
                querier.GeneratorNeeded += OnGeneratorNeeded;
            }
            else if (args.Entity is IEntityGeneratorQuerierHost querierHost)
            {
                // ToList takes a snapshot of the host's queriers before any subscribing happens.
                foreach (IEntityGeneratorQuerier query in querierHost.GetGeneratorQueriers().ToList().OfType<IEntityGeneratorQuerier>())
                {
                    query.GeneratorNeeded += OnGeneratorNeeded;
                }
            }

            notifyEntityAdded(args);
        }
        /// <summary>
        /// Each handler is invoked separately so that an exception in one is logged and the
        /// remaining handlers still run.
        /// </summary>
        private void notifyEntityAdded(EntityAddedEventArgs args)
        {
            var invocations = EntityAdded?.GetInvocationList();

            if (invocations is null) return;

            for (int i = 0; i < invocations.Length; i++)
            {
                try
                {
                    ((EventHandler<EntityAddedEventArgs>)invocations[i]).Invoke(this, args);
                }
                catch (Exception ex) { ex.LogAsError($"Exception during entity add notification"); }
            }
        }

        protected virtual void AddLog(string message) { }

        /// <summary>
        /// Takes a snapshot of completed entities first, because the register is modified while
        /// removing.
        /// </summary>
        public int RemoveEntities() => RemoveEntities(Entities.ToArray());
        /// <summary>
        /// Entities that are pending or not registered are skipped and not counted. The return
        /// value is the number actually removed.
        /// </summary>
        public int RemoveEntities(IEnumerable<IEntity> entities)
        {
            List<IEntity> removed = new List<IEntity>();

            using (WriteLockToken token = m_EntitiesRegister.Lock.CreateWriteToken())
            {
                token.Acquire();

                foreach (IEntity ent in entities.ToList().AsSortedList(RemoteableEntityComparer.Default, false).ToArray())
                {
                    if (RemoveEntity(ent, false))
                        removed.Add(ent);
                }
            }

            if (removed.Count > 0)
            {
                // Notifications run in parallel with no per-entry catch. A throwing handler
                // surfaces from Parallel.ForEach as an AggregateException after the removals are
                // already done.
                Parallel.ForEach(removed, entity =>
                {
                    OnEntityRemoved(new EntityRemovedEventArgs(entity));
                });
            }

            return removed.Count;
        }
        /// <summary>
        /// A null entity returns false. A pending entry is not removed: its generation is signalled
        /// aborted and false is returned, with no event.
        /// </summary>
        private bool RemoveEntity(IEntity entity, bool fireEvent)
        {
            bool retVal = false;

            if (entity == null) return retVal;

            using (WriteLockToken token = m_EntitiesRegister.Lock.CreateWriteToken())
            {
                token.Acquire();

                if (m_EntitiesRegister.TryGetValue(entity.Id, out EntityGenerationEntry entry))
                {
                    if (!entry.IsPending)
                    {
                        // EntityRemoving is raised while the register write lock is held, so its
                        // handlers run inside that lock.
                        OnEntityRemoving(entry.Entity);

                        retVal = m_EntitiesRegister.Remove(entity.Id);

                        if (retVal)
                        {
                            // Clears the removed id from the conflict records of every remaining
                            // entry, including replacement ids recorded by conflicting
                            // generations.
                            foreach (EntityGenerationEntry generationEntry in m_EntitiesRegister.Values)
                            {
                                generationEntry._RemoveConflict(entity.Id);
                            }
                        }
                    }
                    else entry._SignalGenerationAborted();
                }
            }

            if (retVal && fireEvent)
                OnEntityRemoved(new EntityRemovedEventArgs(entity));

            return retVal;
        }

        protected virtual void OnEntityRemoving(IEntity entity) => EntityRemoving?.Invoke(this, new EntityRemovingEventArgs(entity));

        /// <summary>
        /// The entity is disposed in finally, even when a handler throws, so EntityRemoved handlers
        /// are the last point where the entity can be used.
        /// </summary>
        protected virtual void OnEntityRemoved(EntityRemovedEventArgs args)
        {
            try
            {
                if (args.Entity is IEntityGeneratorQuerier querier)
                {
                    querier.GeneratorNeeded -= OnGeneratorNeeded;
                }
                else if (args.Entity is IEntityGeneratorQuerierHost querierHost)
                {
                    foreach (IEntityGeneratorQuerier query in querierHost.GetGeneratorQueriers().ToList().OfType<IEntityGeneratorQuerier>())
                    {
                        query.GeneratorNeeded -= OnGeneratorNeeded;
                    }
                }

                notifyEntityRemoved(args);
            }
            finally
            {
                if (args.Entity is IDisposable disposable)
                    disposable.Dispose();
            }
        }
        /// <summary>
        /// Handlers are invoked one by one, and each failure is logged with the handler's declaring
        /// type and method name.
        /// </summary>
        private void notifyEntityRemoved(EntityRemovedEventArgs args)
        {
            var invocations = EntityRemoved?.GetInvocationList();

            if (invocations is null) return;

            for (int i = 0; i < invocations.Length; i++)
            {
                var toInvoke = invocations[i];

                try
                {
                    ((EventHandler<EntityRemovedEventArgs>)toInvoke).Invoke(this, args);
                }
                catch (Exception ex) { ex.LogAsError($"Exception during entity remove notification of {toInvoke.Method.DeclaringType?.FullName}.{toInvoke.Method.Name} for entity {args.Entity}"); }
            }
        }

        #endregion

        #region Session Handling

        protected virtual void OnResetting() { }
        protected virtual void OnResetted() { }

        #endregion

        #region Model Managemetn

        /// <summary>
        /// Matching uses UniqueId.Equals against the supplied id and returns the first hit. A model
        /// with a null UniqueId would throw here.
        /// </summary>
        protected virtual bool OnTryGetModel(string modelId, [MaybeNullWhen(false)] out IEntityModel model)
        {
            model = m_Models.FirstOrDefault(m => m.UniqueId.Equals(modelId));
            return model != null;
        }
        /// <summary>
        /// A model is rejected when it is null, when it is the same instance already held, or when
        /// it has a UniqueId equal to one already held, so UniqueId stays unique across m_Models.
        /// </summary>
        protected bool AddModel(IEntityModel model)
        {
            if (model != null)
            {
                bool retVal = false;

                using (WriteLockToken models = m_Models.Lock.CreateWriteToken())
                {
                    models.Acquire();

                    if (!m_Models.Contains(model) && m_Models.FirstOrDefault(m => m.UniqueId.Equals(model.UniqueId)) == null)
                    {
                        m_Models.Add(model);
                        retVal = true;
                    }
                }

                return retVal;
            }

            return false;
        }
        /// <summary>
        /// The entities to remove are picked under the model lock. The two locks are then taken one
        /// after the other, never nested, and events are raised only after both are released.
        /// </summary>
        protected bool RemoveModel(IEntityModel model)
        {
            IEnumerable<ThreadSafeKVP> toRemove = null;
            List<EntityGenerationEntry> pendingEntityModifications = new List<EntityGenerationEntry>();
            List<EntityGenerationEntry> notPendingEntityModifications = new List<EntityGenerationEntry>();

            using (WriteLockToken token = m_Models.Lock.CreateWriteToken())
            {
                token.Acquire();

                if (m_Models.Remove(model))
                {
                    // ToArray fixes the set of affected entries before the model lock is released.
                    toRemove = m_EntitiesRegister.Where(pair => pair.Value.Entity.Model.Equals(model)).ToArray();
                }
            }

            if (toRemove != null)
            {
                //To indicates outside resources, release this lock, they will need this lock
                using (WriteLockToken token = m_EntitiesRegister.Lock.CreateWriteToken())
                {
                    token.Acquire();

                    //Then, in order to respect locks acquition order, acquire this one from the inside
                    foreach (ThreadSafeKVP pair in toRemove)
                    {
                        // The pending state is read again here, under the register lock, so an
                        // entry that completed in the meantime is removed rather than aborted.
                        if (pair.Value.IsPending)
                        {
                            TryAbortGeneration(pair.Key, false);
                            pendingEntityModifications.Add(pair.Value);
                        }
                        else
                        {
                            RemoveEntity(pair.Value.Entity, false);
                            notPendingEntityModifications.Add(pair.Value);
                        }
                    }
                }

                foreach (EntityGenerationEntry entry in pendingEntityModifications)
                {
                    OnGenerationAborted(new EntityGenerationAbortedEventArgs(entry));
                }
                foreach (EntityGenerationEntry entry in notPendingEntityModifications)
                {
                    OnEntityRemoved(new EntityRemovedEventArgs(entry.Entity));
                }
            }

            // Returns true whenever the model was held, even if it produced no entities. It
            // returns false for a model that was not registered.
            return toRemove != null;
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// Wraps the live register rather than a copy, so enumeration reflects later changes and
        /// skips pending entries.
        /// </summary>
        private class EntitiesCollectionWrapper : IEnumerable<IEntity>
        {
            public EntitiesCollectionWrapper(IDictionary<Guid, EntityGenerationEntry> register)
            {
                m_Register = register;
            }

            private readonly IDictionary<Guid, EntityGenerationEntry> m_Register;

            public IEnumerator<IEntity> GetEnumerator() => new DummyEnumerator(m_Register);
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

            private struct DummyEnumerator : IEnumerator<IEntity>
            {
                private IEnumerator<ThreadSafeKVP> m_Enumerator;

                public IEntity Current => m_Enumerator?.Current.Value.Entity;

                object System.Collections.IEnumerator.Current => Current;

                public DummyEnumerator(IEnumerable<ThreadSafeKVP> register) => m_Enumerator = register.GetEnumerator();

                /// <summary>
                /// Advances past pending entries, so only completed entities are yielded. After
                /// Dispose it always returns false.
                /// </summary>
                public bool MoveNext()
                {
                    while (m_Enumerator?.MoveNext() ?? false)
                    {
                        if (!m_Enumerator.Current.Value.IsPending)
                            return true;
                    }

                    return false;
                }
                public void Reset() => m_Enumerator?.Reset();
                /// <summary>
                /// Dispose can be called more than once; the field is cleared before the inner
                /// enumerator is disposed.
                /// </summary>
                public void Dispose()
                {
                    var enumerator = m_Enumerator;
                    if (enumerator != null)
                    {
                        m_Enumerator = null;
                        enumerator.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Sorts RemoteableEntity instances before all other entities and treats every pair within
        /// each group as equal.
        /// </summary>
        private class RemoteableEntityComparer : IComparer<IEntity>, IComparer<ThreadSafeKVP>
        {
            private static class Instancer
            {
                internal static readonly RemoteableEntityComparer _Instance =
                    new RemoteableEntityComparer();
            }

            public static RemoteableEntityComparer Default => Instancer._Instance;

            public int Compare(IEntity x, IEntity y)
            {
                RemoteableEntity remEntity1 = x as RemoteableEntity;
                RemoteableEntity remEntity2 = y as RemoteableEntity;

                if (remEntity1 is null && remEntity2 is null)
                    return 0;
                if (remEntity1 is null)
                    return 1;
                if (remEntity2 is null)
                    return -1;

                return 0;
            }
            /// <summary>
            /// Casting to RemoteableEntity before comparing means the key-value overload orders by
            /// the same rule as the entity overload.
            /// </summary>
            public int Compare(ThreadSafeKVP x, ThreadSafeKVP y) => Compare(x.Value.Entity as RemoteableEntity, y.Value.Entity as RemoteableEntity);
        }

        #endregion
    }
}
