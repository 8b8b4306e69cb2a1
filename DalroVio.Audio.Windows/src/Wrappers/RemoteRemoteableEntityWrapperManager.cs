/*
 * Keeps a thread-safe list of wrappers, each pairing at most one local remoteable entity with at
 * most one remote entity wrapper from the host's audio system, limited to models the optional
 * filter accepts. The constructor subscribes to six audio-system events, then wraps the entities
 * and remotes already present. Add and remove events fill or clear one side of a wrapper. Link
 * events merge a remote-only wrapper into its entity's wrapper or split a pair apart. A wrapper is
 * removed and disposed once both sides are empty.
 */
using DalroVio.Audio.Entities;
using DalroVio.BaseImplementations;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Linq;

namespace DalroVio.Audio.Windows.Wrappers
{
	public class RemoteRemoteableEntityWrapperManager<T> : DisposableBase where T: BaseRemoteRemoteableEntityWrapper, new()
	{
		/// <summary>
		/// Exposed only through the read-only Items view; every Add and Remove in this class
		/// happens under a token from its Lock.
		/// </summary>
		readonly ThreadSafeObservableCollection<T> m_items;
		readonly Func<IEntityModel, bool> m_isValidEntityModel;

		protected IAudioPluginHost Host { get; }
		public IThreadSafeReadOnlyObservableList<T> Items { get; }

		public RemoteRemoteableEntityWrapperManager(IAudioPluginHost host, Func<IEntityModel, bool> isValidEntityModel = null)
		{
			Host = host;
			// Without a filter, every model is accepted.
			m_isValidEntityModel = isValidEntityModel ?? (model => true);
			m_items = new ThreadSafeObservableCollection<T>();
			Items = m_items.AsReadOnly();

			Host.AudioSystem.EntityAdded					+= AudioSystem_EntityAdded;
			Host.AudioSystem.EntityRemoved					+= AudioSystem_EntityRemoved;
            Host.AudioSystem.RemoteEntityWrapperAdded		+= AudioSystem_RemoteEntityWrapperAdded;
			Host.AudioSystem.RemoteEntityWrapperRemoved		+= AudioSystem_RemoteEntityWrapperRemoved;
			Host.AudioSystem.LinkCreated					+= AudioSystem_LinkCreated;
			Host.AudioSystem.LinkRemoved					+= AudioSystem_LinkRemoved;

			// Add existing entities
			using (var enumerableLock = m_items.Lock.CreateUpgradeableReadToken())
			{
				// Entities are wrapped first, so that wrapRemote can attach each remote to the
				// existing wrapper whose RemoteableEntity equals remote.Entity instead of adding a
				// separate one.
				enumerableLock.Acquire();
				// Entities
				foreach (var remoteable in Host.AudioSystem.Entities.OfType<IRemoteableEntity>().Where(isValidEntity))
					wrapRemoteable(remoteable);
				// RemoteEntities
				foreach (var remote in Host.AudioSystem.RemoteEntities.Where(isValidEntity))
					wrapRemote(remote);
			}
		}
		/// <summary>
		/// Splits a pair: the wrapper keeps its entity and loses the remote, and a new wrapper
		/// holding only the remote is added, so the remote stays listed unlinked.
		/// </summary>
		void AudioSystem_LinkRemoved(object sender, LinkRemovedEventArgs e)
		{
			// Entity removed containing wrapped RemoteEntity -> remove from Remote wrapper
			using (var enumerableLock = m_items.Lock.CreateUpgradeableReadToken())
			{
				enumerableLock.Acquire();
				// Wrapper for Entity and Remote exists
				var wrapper = m_items.FirstOrDefault(x => x.RemoteableEntity == e.Entity && x.RemoteEntity == e.Wrapper);
				if (wrapper == null)
				{
					// Is the entity containing a sub-entity wrapping remote
					if (e.Wrapper != null && e.Wrapper.RoleUniqueIds.Count > 0)
					{
						// Only a SynchronizableEntity can be a child of a
						// MultiSynchronizableEntity, so other entities have nothing to split here.
						if (!(e.Entity is SynchronizableEntity synchro))
							return;

						// Looks for a wrapper linked to this same remote whose entity is a
						// MultiSynchronizableEntity listing synchro among its
						// SynchronizableChildrens; that parent wrapper is split instead.
						var multiSynchronizableEntityWrapper = m_items
							.WhereSelectWhere((T x, out MultiSynchronizableEntity multi) => (multi = x.RemoteableEntity as MultiSynchronizableEntity) != null && x.RemoteEntity == e.Wrapper, x => x.SynchronizableChildrens.Contains(synchro))
							.FirstOrDefault();
						if (multiSynchronizableEntityWrapper == null)
							return;

						wrapper = multiSynchronizableEntityWrapper;
					}
					else
					{
						// A remote whose model the filter rejects was never wrapped, so only
						// accepted remotes produce the warning.
						if (e.Wrapper != null && isValidEntity(e.Wrapper))
							LogManager.WriteWarning($"DEBUG: Can't remove link for entity {e.Wrapper?.UniqueId}&{e.Entity?.UniqueId} --- Should be impossible case");
						return;
					}
				}

				// Update Wrapper with null RemoteEntity
				wrapper.SetRemote(null);

				// Create a new empty wrapper with the old Remote entity
				var newWrapper = new T();
                newWrapper.SetRemote(e.Wrapper);
				m_items.Add(newWrapper);
			}
		}
		/// <summary>
		/// Joins the entity to the remote's wrapper. If the entity has no wrapper, it is written
		/// into the remote-only wrapper; otherwise the remote-only wrapper is removed and disposed,
		/// and its remote moves to the entity's wrapper.
		/// </summary>
		void AudioSystem_LinkCreated(object sender, LinkCreatedEventArgs e)
		{
			// Entity or RemoteEntity added
			var lockToken = m_items.Lock.CreateUpgradeableReadToken();
			try
			{
				lockToken.Acquire();

				var entityWrapper = m_items.FirstOrDefault(x => x.RemoteableEntity == e.Entity);
				var remoteWrapper = m_items.FirstOrDefault(x => x.RemoteEntity == e.Wrapper);

				// New Remote?
				if (remoteWrapper == null)
				{
					// The remote should already be wrapped by RemoteEntityWrapperAdded; the
					// warning fires only when the entity's model passes the filter.
					if (isValidEntity(e.Entity))
						LogManager.WriteWarning($"DEBUG: Can't create link for entity {e.Wrapper?.UniqueId}&{e.Entity?.UniqueId} --- Should be impossible case");
					return;
				}

				// New Entity?
				if (entityWrapper == null)
				{
					// Check if the linked entity is a MultiSynchronizableEntity
					if (remoteWrapper.RemoteEntity.RoleUniqueIds.Count > 0)
					{
						// A remote with role ids can link to a child of a
						// MultiSynchronizableEntity; the child has no wrapper of its own, so the
						// link is recorded on the parent's wrapper.
						if (!(e.Entity is SynchronizableEntity synchro))
							return;

						// Does a wrapper exists for the MultiSynchronizableEntity
						var multiSynchronizableEntityWrapper = m_items.WhereSelectWhere((T x, out MultiSynchronizableEntity multi) => (multi = x.RemoteableEntity as MultiSynchronizableEntity) != null, x => x.SynchronizableChildrens.Contains(synchro)).FirstOrDefault();
						// Nothing moves when no parent wrapper holds the child or when the remote
						// already sits in that parent's wrapper.
						if (multiSynchronizableEntityWrapper == null ||
							remoteWrapper == multiSynchronizableEntityWrapper)
						{
							return;
						}
						// Assign over the existing MultiSynchronizableEntity wrapper
						entityWrapper = multiSynchronizableEntityWrapper;
					}
					else
					{
						// Update empty wrapper with new Entity
						remoteWrapper.SetRemoteable(e.Entity);
						return;
					}
				}

				// The same wrapper already holds both sides, so the link is already reflected.
				if (entityWrapper == remoteWrapper)
					return;

				// Remove Remote wrapper
				m_items.Remove(remoteWrapper);
				remoteWrapper.Dispose();

				// Update Wrapper with RemoteEntity and new entity wrapper
				entityWrapper.SetRemote(e.Wrapper);
			}
			finally
			{
				lockToken?.Dispose();
			}
		}
		/// <summary>
		/// The add and remove handlers skip null wrappers and models the filter rejects, matching
		/// what the constructor wraps.
		/// </summary>
		void AudioSystem_RemoteEntityWrapperRemoved(object sender, RemoteEntityWrapperRemovedEventArgs e)
		{
			if (e.Wrapper == null || !isValidEntity(e.Wrapper))
				return;

			unwrapRemote(e.Wrapper);
		}
		void AudioSystem_RemoteEntityWrapperAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
		{
			if (e.Wrapper == null || !isValidEntity(e.Wrapper))
				return;

			wrapRemote(e.Wrapper);
		}
		void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
		{
			if (!(e.Entity is IRemoteableEntity remoteable) || !isValidEntity(remoteable))
				return;

			unwrapRemoteable(remoteable);
		}
		void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
		{
			if (!(e.Entity is IRemoteableEntity remoteable) || !isValidEntity(remoteable))
				return;

			wrapRemoteable(remoteable);
		}
		/// <summary>
		/// Both overloads apply the filter to the Model of an entity or a remote wrapper.
		/// </summary>
		bool isValidEntity(IEntity entity) => m_isValidEntityModel(entity.Model);
		bool isValidEntity(RemoteEntityWrapper entity) => m_isValidEntityModel(entity.Model);
		/// <summary>
		/// Clears the remote side of its wrapper; the wrapper stays if it still holds an entity.
		/// unwrapRemoteable mirrors this for the entity side.
		/// </summary>
		void unwrapRemote(RemoteEntityWrapper remote)
		{
			using (var readToken = m_items.Lock.CreateUpgradeableReadToken())
			{
				readToken.Acquire();
				var wrapper = m_items.FirstOrDefault(x => x.RemoteEntity == remote);
				if (wrapper == null)
					return;

				wrapper.SetRemote(null);
				if (wrapper.RemoteableEntity != null)
					return;

				// Both wrapped RemoteEntity and Entity are empty, remove this empty wrapper
				m_items.Remove(wrapper);
				wrapper.Dispose();
			}
		}
		void unwrapRemoteable(IRemoteableEntity remoteable)
		{
			using (var readToken = m_items.Lock.CreateUpgradeableReadToken())
			{
				readToken.Acquire();
				var wrapper = m_items.FirstOrDefault(x => x.RemoteableEntity == remoteable);
				if (wrapper == null)
					return;

				wrapper.SetRemoteable(null);
				if (wrapper.RemoteEntity != null)
					return;

				// Both wrapped RemoteEntity and Entity are empty, remove this empty wrapper
				m_items.Remove(wrapper);
				wrapper.Dispose();
			}
		}
		/// <summary>
		/// Example: entity E sits in wrapper W1, and remote R with R.Entity == E arrives, so W1
		/// gets R and the list count is unchanged. Otherwise a new remote-only wrapper is added.
		/// </summary>
		void wrapRemote(RemoteEntityWrapper remote)
		{
			bool created = false;
			using (var readToken = m_items.Lock.CreateUpgradeableReadToken())
			{
				readToken.Acquire();
				// A remote with a null Entity always gets a new wrapper of its own.
				var entity = remote.Entity != null ? m_items.FirstOrDefault(x => x.RemoteableEntity == remote.Entity) : null;
				var wrapper = entity;
				if (wrapper == null)
				{
					wrapper = new T();
					created = true;
				}

				wrapper.SetRemote(remote);
				if (!created)
					return;

				m_items.Add(wrapper);
			}
		}
		/// <summary>
		/// Mirror of wrapRemote: it reuses a wrapper whose remote points at this entity, otherwise
		/// it adds an entity-only wrapper.
		/// </summary>
		void wrapRemoteable(IRemoteableEntity remoteable)
		{
			using (var readToken = m_items.Lock.CreateUpgradeableReadToken())
			{
				readToken.Acquire();
				var entity = m_items.FirstOrDefault(x => x.RemoteEntity != null && x.RemoteEntity.Entity == remoteable);
				var wrapper = entity;
				bool created = false;
				if (wrapper == null)
				{
					wrapper = new T();
					created = true;
				}

				wrapper.SetRemoteable(remoteable);
				if (!created)
					return;

				m_items.Add(wrapper);
			}
		}
		protected override void DisposeManagedResources()
		{
			// Events are unhooked first, so no later event adds to the list while it is being
			// emptied.
			Host.AudioSystem.EntityAdded					-= AudioSystem_EntityAdded;
			Host.AudioSystem.EntityRemoved					-= AudioSystem_EntityRemoved;
			Host.AudioSystem.RemoteEntityWrapperAdded		-= AudioSystem_RemoteEntityWrapperAdded;
			Host.AudioSystem.RemoteEntityWrapperRemoved		-= AudioSystem_RemoteEntityWrapperRemoved;
			Host.AudioSystem.LinkCreated					-= AudioSystem_LinkCreated;
			Host.AudioSystem.LinkRemoved					-= AudioSystem_LinkRemoved;

			// Remove all
			using (var writeLock = m_items.Lock.CreateWriteToken())
			{
				writeLock.Acquire();
				// Iterates a copy because items are removed from m_items inside the loop.
				foreach (var item in m_items.ToList())
				{
					m_items.Remove(item);
					item.Dispose();
				}
			}
			base.DisposeManagedResources();
		}
	}
}
