/*
 * ArrayGroup keeps a sorted list of array-groupable entities that it derives from the group's
 * members. When the member collection changes outside relinking, ConsolidateEntities resolves each
 * member to its owning entity, adds new entities and removes entities no member maps to. GetStatus
 * saves each entity's Id with its list index, and InnerSetStatus loads these into a pending map.
 * While that map is filled, AddEntity and the audio system's EntityAdded handler put returning
 * entities back at their saved positions; OnLinkRestored clears the map. Custom FIR checks and
 * loading are passed to the entities in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Models.Groups.Blocks;
using DalroVio.Audio.Models.Groups.Models;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows.Interfaces;
using DalroVio.Extensions;
using DalroVio.Graphics.Enums;
using DalroVio.Utilities;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups
{
	/// <summary>
	/// Array group entity
	/// </summary>
	public class ArrayGroup : AdvancedGroup, IArrayGroup, IEntityContainer, IEntitySubscriber
	{
		#region Variables

		/// <summary>
		/// Registry key under which a full GetStatus adds each entity's ArrayGroupPosition to that
		/// entity's own status tree.
		/// </summary>
		private const string ARRAY_GROUP_POSITION_REGKEY = "ArrayGroupPosition";

		/// <summary>
		/// Kept in ascending ArrayGroupPosition order by AddSorted; GetStatus saves this index
		/// order and LoadCustomFirs pairs files with it.
		/// </summary>
		private readonly ThreadSafeObservableCollection<IArrayGroupableEntity> m_entities;
		/// <summary>
		/// Pending Id to saved position map, filled by InnerSetStatus and read by AddEntity and the
		/// EntityAdded handler; it is emptied on each new status and in OnLinkRestored.
		/// </summary>
		private readonly Dictionary<Guid, int> m_entitiesToRestore;

		#endregion Variables

		#region Events

		public event EventHandler<EntityAddedEventArgs> EntityAdded;

		public event EventHandler<EntityRemovedEventArgs> EntityRemoved;

		public event EventHandler<EntityRemovingEventArgs> EntityRemoving;

		#endregion Events

		#region Properties

		/// <summary>
		/// The list of entities
		/// </summary>
		public IEnumerable<IEntity> Entities
		{
			get { return m_entities; }
		}

		IEnumerable<IEntityModel> IEntityModelContainer.Models
		{
			// The group exposes no models, and TryGetModel likewise always fails.
			get { return Enumerable.Empty<IEntityModel>(); }
		}

		IEditableComponent<Orientation> ISupportOrientation.Orientation
		{
			get { return Orientation; }
		}

		/// <summary>
		/// Indicates if this group is a global group
		/// </summary>
		public new bool IsGlobal
		{
			// An array group is never global, and the setter discards any value it is given.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Orientation
		/// </summary>
		public EditableComponent<Orientation> Orientation
		{
			get { return Wrapper.Orientation; }
		}

		/// <summary>
		/// The wrapper
		/// </summary>
		protected new ArrayGroupWrapper Wrapper
		{
			// Throws InvalidCastException if the base wrapper is not an ArrayGroupWrapper like the
			// one GetWrapper builds.
			get { return (ArrayGroupWrapper) base.Wrapper; }
		}

		#endregion Properties

		#region Constructors & Initializers

		/// <summary>
		/// Constructor
		/// </summary>
		public ArrayGroup(ArrayGroupModel model, Guid? guid)
			: base(model, guid)
		{
			m_entities = new ThreadSafeObservableCollection<IArrayGroupableEntity>();

			m_entitiesToRestore = new Dictionary<Guid, int>();
		}

		#endregion Constructors & Initializers

		#region Methods

		#region Private methods

		/// <summary>
		/// Once the system announces this group itself, the handler unsubscribes. Until then, an
		/// added entity whose Id is pending is added back at its saved position.
		/// </summary>
		private void audioSystemOnEntityAdded(object sender, EntityAddedEventArgs e)
		{
			if (ReferenceEquals(e.Entity, this))
			{
				PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioSystemOnEntityAdded;
				return;
			}

			var entity = e.Entity as IArrayGroupableEntity;
			if (entity == null || !m_entitiesToRestore.ContainsKey(entity.Id))
				return;

			AddEntity(entity, m_entitiesToRestore[entity.Id]);
		}

		protected override void Members_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			base.Members_CollectionChanged(sender, e);

			// Check if IsRelinking.
			if (IsRelinking) return;

			ConsolidateEntities();
		}

		/// <summary>
		/// Resolves in order: the container's root entity if it is array-groupable; otherwise, for
		/// a speakerable root, the speaker whose ways reference the assigned slot holding this
		/// groupable. When no container, speakerable root or matching slot is found, the entity
		/// whose Id equals the amplifier Guid is used. Returns null for null input.
		/// </summary>
		private IArrayGroupableEntity getGroupableEntityFrom(IGroupable groupable)
		{
			if (groupable == null)
				return null;

			IComponentContainer container = groupable as IComponentContainer;
			if (container == null)
				return getGroupableEntityFrom(groupable.AmplifierGuid);

			var rootElement = container.RootElement();
			var arrayGroupableEntity = rootElement as IArrayGroupableEntity;
			if (arrayGroupableEntity != null)
				return arrayGroupableEntity;

			var speakerable = rootElement as ISpeakerableEntity;
			if (speakerable == null)
				return getGroupableEntityFrom(groupable.AmplifierGuid);

			var speakerableMember = speakerable.Speakerables.FirstOrDefault(x => x.IsAssigned && ReferenceEquals(x.Groupable, groupable));
			if (speakerableMember == null)
				return getGroupableEntityFrom(groupable.AmplifierGuid);

			// May return null when no speaker references the slot, and there is no amplifier
			// fallback at this step. ToList snapshots the system's entities before querying them.
			var mainSpeaker = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.ToList().OfType<ISpeaker>().FirstOrDefault(x => x.Ways.Any(w => ReferenceEquals(w.Member, speakerableMember)));
			
			return mainSpeaker;
		}

		private IArrayGroupableEntity getGroupableEntityFrom(Guid groupableAmplifierGuid)
		{
			// Returns null when no entity has that Id or the entity found is not array-groupable.
			var entity = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.ToList().FirstOrDefault(x => x.Id == groupableAmplifierGuid);

			return entity as IArrayGroupableEntity;
		}

		#endregion Private methods

		#region Protected methods

		protected override void DisposeReferences()
		{
			// Unsubscribes before base disposal so a later EntityAdded cannot reach a disposed
			// group.
			PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded -= audioSystemOnEntityAdded;

			base.DisposeReferences();
		}

		protected override BaseGroupWrapper GetWrapper()
		{
			return new ArrayGroupWrapper("group", this);
		}

		protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.DoNotCare)
		{
			// Subscribes before loading so entities that appear after this status is applied can
			// still be restored.
			PIoC.Get<IAudioPluginHost>().AudioSystem.EntityAdded += audioSystemOnEntityAdded;

			base.InnerSetStatus(status, operation);

			// Clearing first means a status without a usable "Entities" dictionary leaves nothing
			// pending.
			m_entitiesToRestore.Clear();

			if (!status.Registry.ContainsKey("Entities")) return;

			var entities = status.Registry["Entities"] as Dictionary<Guid, int>;
			if (entities == null)
				return;

			foreach (var entity in entities.OrderBy(x => x.Value))
			{
				m_entitiesToRestore.Add(entity.Key, entity.Value);
			}
		}

		#endregion Protected methods

		#region Public methods

		#region IArrayGroup

		/// <summary>
		/// Add an entity to the group
		/// </summary>
		/// <param name="entity">The entity</param>
		public bool AddEntity(IArrayGroupableEntity entity)
		{
			// Uses the saved position if the entity is pending; otherwise -1, which the overload
			// treats as appending.
			int openingPosition;

			if (m_entitiesToRestore.ContainsKey(entity.Id))
				openingPosition = m_entitiesToRestore[entity.Id];
			else
				openingPosition = -1;

			return AddEntity(entity, openingPosition);
		}

		public bool AddEntity(IArrayGroupableEntity entity, int position)
		{
			// Rejects null, any entity already grouped, including one grouped elsewhere, and
			// entities already in this group.
			if (entity == null || entity.IsGroupped || m_entities.Contains(entity))
				return false;

			// Appends after the highest position, not the count: positions 0, 2 and 5 give 6, and
			// an empty group gives 0. Positions are never compacted, so an explicit position can
			// equal an existing one.
			if (position < 0)
				position = m_entities.Count > 0 ? m_entities.Max(x => x.ArrayGroupPosition) + 1 : 0;

			entity.ArrayGroupPosition = position;

			// The link and flag are set before insertion and the event, so handlers see an entity
			// that is fully grouped.
			entity.LinkedArrayGroup = this;
			entity.IsGroupped = true;

			m_entities.AddSorted(entity, ArrayGroupableEntityComparer.Istance);

			// Raise event
			EntityAdded?.Invoke(this, new EntityAddedEventArgs(entity));

			return true;
		}

		public void ConsolidateEntities()
		{
			// Snapshot of members. Several members, such as the ways of one speaker, can resolve
			// to the same entity, so found is deduplicated.
			var members = Members.ToList();
			var found = new List<IArrayGroupableEntity>();

			foreach (var groupable in members)
			{
				var entity = getGroupableEntityFrom(groupable);
				if (entity != null)
				{
					if (!found.Contains(entity))
						found.Add(entity);

					// For an entity already in the list this call returns false and changes
					// nothing.
					AddEntity(entity);
				}
			}

			// Iterates a copy because RemoveEntity changes the collection. Any entity that no
			// current member resolved to is dropped.
			foreach (var notFound in Entities.ToList().OfType<IArrayGroupableEntity>())
			{
				if (!found.Contains(notFound))
				{
					RemoveEntity(notFound);
				}
			}
		}

		/// <summary>
		/// Remove the entity
		/// </summary>
		/// <param name="entity">The entity</param>
		public bool RemoveEntity(IArrayGroupableEntity entity)
		{
			// Returns false for null or for entities not in this group.
			if (entity == null || !m_entities.Contains(entity))
				return false;

			// Raise event
			EntityRemoving?.Invoke(this, new EntityRemovingEventArgs(entity));

			m_entities.Remove(entity);

			// The position is reset to -1 and the link cleared, so the entity can be added to a
			// group again.
			entity.ArrayGroupPosition = -1;

			entity.LinkedArrayGroup = null;
			entity.IsGroupped = false;

			// Raise event
			EntityRemoved?.Invoke(this, new EntityRemovedEventArgs(entity));

			return true;
		}

		public bool CanLoadCustomFirs()
		{
			// An empty group always answers false; otherwise the answer comes from AllOfType over
			// entities that implement ICanLoadCustomFirs.
			if (m_entities.Count > 0)
				return m_entities.AllOfType<ICanLoadCustomFirs>(x => x.CanLoadCustomFirs());

			return false;
		}

		public bool CanLoadCustomFirs(Pair<string, CustomFirSourceFileType>[] files)
		{
			// Checks only that there is exactly one file per entity; the file contents are not
			// inspected.
			return files.Length == m_entities.Count;
		}

		public bool IntegrateCustomFirLimitations(ref List<SamplingRate> allowedSamplingRates, ref int maximumTapsNumber)
		{
			// Each entity may narrow the shared rates and tap limit through the ref parameters;
			// the first entity that reports false stops the loop.
			foreach (var entity in m_entities.OfType<ICanLoadCustomFirs>().ToList())
			{
				if (!entity.IntegrateCustomFirLimitations(ref allowedSamplingRates, ref maximumTapsNumber))
					return false;
			}

			return true;
		}

		public void LoadCustomFirs(Pair<string, CustomFirSourceFileType>[] files)
		{
			var entities = m_entities.OfType<ICanLoadCustomFirs>().ToList();
			// File i goes to the i-th loadable entity in sorted order, as a one-element array. If
			// there are more files than loadable entities, the indexer throws
			// ArgumentOutOfRangeException.
			for (int i = 0; i < files.Length; i++)
			{
				entities[i].LoadCustomFirs(files[i].ToEnumerable().ToArray());
			}
		}

		#endregion IArrayGroup

		#region Deprecated

		/// <summary>
		/// Checks if a group can group a Groupable element
		/// </summary>
		/// <param name="groupable">The groupable element</param>
		/// <param name="errorType">The reason why the element cannot be grouped</param>
		/// <returns>True if the element can be grouped</returns>
		public override bool CanGroup(IGroupable groupable, out CanGroupErrors errorType)
		{
			// Members that resolve to no entity fail with Other. An entity already in this group
			// passes on to the base checks.
			var entity = getGroupableEntityFrom(groupable);

			if (entity == null)
			{
				errorType = CanGroupErrors.Other;
				return false;
			}

			if (entity.IsGroupped && !m_entities.Contains(entity))
			{
				errorType = CanGroupErrors.ElementIsAlreadyGrouped;
				return false;
			}

			return base.CanGroup(groupable, out errorType);
		}

		public override void OnLinkRestored()
		{
			base.OnLinkRestored();

			// Once links are restored, saved positions no longer apply, and later AddEntity calls
			// append.
			m_entitiesToRestore.Clear();
		}

		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.DoNotCare)
		{
			var status = base.GetStatus(operation);

			var entities = new Dictionary<Guid, int>();
			// Saves the list index rather than ArrayGroupPosition: entities at positions 3 and 7
			// are stored as 0 and 1.
			for (var i = 0; i < m_entities.Count; i++)
			{
				entities.Add(m_entities[i].Id, i);
			}
			status.Registry["Entities"] = entities;

			if (operation == StatusOperation.All)
			{
				foreach (var entity in Entities)
				{
					// For a full save, each entity's status tree is stored under its model
					// UniqueId and Id.
					string key = $"{entity.Model.UniqueId}_{entity.Id}";
					var entityStatus = entity.GetStatusTree(true, operation);
					var arrayGroupable = entity as IArrayGroupableEntity;
					if (arrayGroupable != null)
						entityStatus.Status.Registry.Add(ARRAY_GROUP_POSITION_REGKEY, arrayGroupable.ArrayGroupPosition);

					status.Registry.Add(key, entityStatus);
				}
			}

			return status;
		}

		public bool AddEntity(IEntity entity)
		{
			// Entities that are not array-groupable cast to null and are rejected with false.
			return AddEntity(entity as IArrayGroupableEntity);
		}

		public bool RemoveEntity(IEntity entity)
		{
			return RemoveEntity(entity as IArrayGroupableEntity);
		}

		public void Reset()
		{
			// Removes members from a snapshot because Members changes inside the loop; entities
			// are not removed directly here.
			var members = Members.ToList();
			foreach (var member in members)
			{
				Members.Remove(member);
			}
		}

		public bool TryGetModel(string uniqueId, out IEntityModel model)
		{
			model = null;
			return false;
		}

		public void OnEntityAdded(IEntity entity)
		{
		}

		public void OnEntityRemoved(IEntity entity)
		{
			// An entity leaving the system is dropped from the group; nothing happens if it was
			// not a member.
			RemoveEntity(entity);
		}

		public void HandleTemplatePostOperation(BaseStatus status, IReadOnlyDictionary<string, string> newGuidsMap)
		{
			// Saved Ids are mapped through newGuidsMap and added in saved index order. A missing
			// key throws KeyNotFoundException, and First throws when no entity matches.
			if (!status.Registry.TryGetValue("Entities", out Dictionary<Guid, int> entities))
				return;

			var entitiesList = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities.ToList();
			foreach (var item in entities.OrderBy(x => x.Value))
			{
				var entity = entitiesList.OfType<IArrayGroupableEntity>().First(x => x.Id.ToString() == newGuidsMap[item.Key.ToString()]);
				AddEntity(entity);
			}
		}

		#endregion Deprecated

		#endregion Public methods

		#endregion Methods
	}

	/// <summary>
	/// Orders entities by ascending ArrayGroupPosition and places nulls after every non-null
	/// entity.
	/// </summary>
	public class ArrayGroupableEntityComparer : IComparer<IArrayGroupableEntity>
	{
		#region Properties

		// Static variable that must be initialized at run time.
		private static ArrayGroupableEntityComparer m_istance;

		// Static property to return the instance.

		///<summary>
		/// Singleton instance.
		///</summary>
		public static ArrayGroupableEntityComparer Istance
		{
			// Created on first access and reused after that.
			get { return m_istance ?? (m_istance = new ArrayGroupableEntityComparer()); }
		}

		#endregion Properties

		#region Constructors & Initializers

		// Private constructor prevents external instantiation.
		private ArrayGroupableEntityComparer()
		{
		}

		#endregion Constructors & Initializers

		#region Methods

		///<summary>
		/// Compare elements.
		///</summary>
		public int Compare(IArrayGroupableEntity x, IArrayGroupableEntity y)
		{
			// A null x sorts after y and a null y sorts before x, so nulls end up last.
			if (x == null) return 1; // Not x (null).
			if (y == null) return -1; // x (not null) is above null y

			return x.ArrayGroupPosition.CompareTo(y.ArrayGroupPosition);
		}

		#endregion Methods
	}
}
