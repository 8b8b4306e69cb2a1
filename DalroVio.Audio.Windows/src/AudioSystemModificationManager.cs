/*
 * Tracks whether an audio system has unsaved changes, with a separate auto-save flag. The
 * component overload changes IsModified only for a component that is not paused and has a
 * container, whose root entity, if any, belongs to the system and is not initializing. Nested
 * locks block updates.
 */
namespace DalroVio.Audio.Windows
{
	using DalroVio.Entities;
	using DalroVio.Entities.Components;
	using System.Linq;

	/// <summary>
	/// <see cref="IModificationManager"/> for an <see cref="IAudioSystem"/>
	/// </summary>
	public class AudioSystemModificationManager : IModificationManager
	{
		private readonly AudioSystem m_audioSystem;
		/// <summary>
		/// Lock depth: each true set adds one, each false removes one, so two locks and one unlock
		/// still leave it locked.
		/// </summary>
		private int m_isLockedCount;
		
		#region IModificationManager Implementation
		
		/// <inheritdoc/>
		public bool IsModified { get; private set; }

		/// <inheritdoc/>
		public bool AutoSaveIsModified { get; private set; }

		/// <inheritdoc/>
		public bool IsLocked
		{
			get { return m_isLockedCount != 0; }
			set
			{
				if (value)
					++m_isLockedCount;
				else
					--m_isLockedCount;
			}
		}
		
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AudioSystemModificationManager"/> class.
		/// </summary>
		/// <param name="parent">The parent audio system of this modification manager</param>
		public AudioSystemModificationManager(AudioSystem parent)
		{
			m_audioSystem = parent;
		}

		/// <inheritdoc/>
		public void SetIsModified(bool value, bool force = false)
		{
			// Set before the lock check, so the auto-save flag changes even while locked or
			// unchanged.
			SetAutoSaveIsModified(value);

			if (IsLocked || value == IsModified)
			{
				// Force bypasses both the lock and the equality test.
				if (!force)
					return;
			}

			IsModified = value;
		}

		/// <inheritdoc/>
		public void SetIsModified(bool value, IComponent component)
		{
			SetAutoSaveIsModified(value);

			if (IsLocked || value == IsModified)
				return;

			var pausableComponent = component as IPauseable;
			if (pausableComponent != null && pausableComponent.IsPaused)
				return;

			var container = component.Container;
			if (container == null)
				return;

			var entity = container.RootElement() as IEntity;
			// A root that is not an entity passes through.
			if (entity != null && !m_audioSystem.Entities.Contains(entity))
				return;

			var remoteableEntity = entity as RemoteableEntity;
			if (remoteableEntity != null && remoteableEntity.IsInitializing)
				return;

			IsModified = value;
		}

		/// <inheritdoc/>
		public void SetAutoSaveIsModified(bool value)
		{
			AutoSaveIsModified = value;
		}
	}
}
