namespace DalroVio.Audio.Entities
{
	using DalroVio.Entities;

	/// <summary>
	/// Event args raised when the link between a project entity and a discovered device is created.
	/// </summary>
	public class LinkCreatedEventArgs : LinkEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LinkCreatedEventArgs"/> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="wrapper">The wrapper.</param>
		public LinkCreatedEventArgs(
			RemoteableEntity entity,
			RemoteEntityWrapper wrapper) : base(entity, wrapper)
		{
		}
	}
}
