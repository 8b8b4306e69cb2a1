namespace DalroVio.Audio.Windows
{
	using System;
	using DalroVio.Entities;

	/// <summary>
	/// Event args for <see cref="IAudioSystem.EntityUnhandledException"/>
	/// </summary>
	public class EntityUnhandledExceptionEventArgs : EntityEventArgs
	{
		private readonly Exception m_Exception;
		
		/// <summary>
		/// Gets the exception
		/// </summary>
		public Exception Exception { get { return m_Exception; } }
		
		/// <summary>
		/// Gets or sets whether the exception is handled and thus SDK should stop propagating it
		/// </summary>
		public bool Handled { get; set; }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EntityUnhandledExceptionEventArgs"/> class.
		/// </summary>
		/// <param name="entity">The entity</param>
		/// <param name="exception">The exception</param>
		public EntityUnhandledExceptionEventArgs(IEntity entity, Exception exception) : base(entity)
		{
			// The exception is stored as given; Handled starts false and handlers set it to true
			// to stop propagation.
			m_Exception = exception;
		}
	}
}
