using System.Collections.Generic;

namespace DalroVio.DataMining.DataModels
{
	/// <summary>
	/// Class that holds an instance of what a plugin want to track.
	/// </summary>
	[UsedImplicitly]
	public class PluginData
	{
		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string Id { get; private set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>The data.</value>
		[NotNull]
		[ItemNotNull]
		public IReadOnlyDictionary<string, string> Data { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginData"/> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="name">The name.</param>
		/// <param name="data">The data.</param>
		public PluginData(string id, string name, IReadOnlyDictionary<string, string> data)
		{
			// Id is the key that TrackedInformations uses to reject duplicate plugins.
			this.Id = id;
			this.Name = name;
			// The dictionary is kept by reference, so later changes to it by its owner are visible
			// when the data is sent.
			this.Data = data;
		}
	}
}
