namespace DalroVio.Audio.Entities
{
	using System;
	using DalroVio.Entities;

	/// <summary>
	/// Link event arguments base class
	/// </summary>
	public abstract class LinkEventArgs : EventArgs
	{
		/// <summary>
		/// Both values are set once at construction and cannot change afterwards.
		/// </summary>
		private readonly RemoteableEntity m_Entity;
		private readonly RemoteEntityWrapper m_Wrapper;

		/// <summary>
		/// Gets the remoteable entity.
		/// </summary>
		public RemoteableEntity Entity { get { return m_Entity; } }

		/// <summary>
		/// Gets the wrapper.
		/// </summary>
		public RemoteEntityWrapper Wrapper { get { return m_Wrapper; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="LinkEventArgs"/> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="wrapper">The wrapper.</param>
		public LinkEventArgs(
			RemoteableEntity entity,
			RemoteEntityWrapper wrapper)
		{
			// Neither argument is checked for null.
			m_Entity = entity;
			m_Wrapper = wrapper;
		}
	}

	/// <summary>
	/// Event args for <see cref="IAudioSystem.AudioSystemResetted"/>
	/// </summary>
	public class AudioSystemResettedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets an empty instance of <see cref="AudioSystemResettedEventArgs"/>.
		/// </summary>
		public static readonly AudioSystemResettedEventArgs Empty = new AudioSystemResettedEventArgs();
	}
	
	/// <summary>
	/// Event args for <see cref="IAudioSystem.WrapperRemoved"/>.
	/// </summary>
	public class RemoteEntityWrapperEventArgs : EventArgs
	{
		private readonly RemoteEntityWrapper m_Wrapper;

		/// <summary>
		/// Gets the removed wrapper that raised the event.
		/// </summary>
		public RemoteEntityWrapper Wrapper { get { return m_Wrapper; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="RemoteEntityWrapperEventArgs"/> class.
		/// </summary>
		/// <param name="wrapper">The wrapper.</param>
		public RemoteEntityWrapperEventArgs(RemoteEntityWrapper wrapper)
		{
			// Shared base for both the added and removed wrapper events; the wrapper is fixed at
			// construction.
			m_Wrapper = wrapper;
		}
	}

	/// <summary>
	/// Event args for <see cref="IAudioSystem.WrapperAdded"/>.
	/// </summary>
	public class RemoteEntityWrapperAddedEventArgs : RemoteEntityWrapperEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RemoteEntityWrapperAddedEventArgs"/> class.
		/// </summary>
		/// <param name="wrapper">The wrapper.</param>
		public RemoteEntityWrapperAddedEventArgs(
			RemoteEntityWrapper wrapper) : base(wrapper)
		{

		}
	}

	/// <summary>
	/// Event args for <see cref="IAudioSystem.WrapperRemoved"/>.
	/// </summary>
	public class RemoteEntityWrapperRemovedEventArgs : RemoteEntityWrapperEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RemoteEntityWrapperRemovedEventArgs"/> class.
		/// </summary>
		/// <param name="wrapper">The wrapper.</param>
		public RemoteEntityWrapperRemovedEventArgs(
			RemoteEntityWrapper wrapper) : base(wrapper)
		{

		}
	}
}
