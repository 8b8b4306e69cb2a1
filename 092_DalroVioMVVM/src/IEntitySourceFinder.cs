using System.Collections.Generic;

namespace DalroVio.MVVM
{
	public enum EntitySourceFinderMode
	{
		Source,
		Channel,
		// The finder's mode for a Dante source (value not given by the sources).
		DanteSource,
	}

	public delegate IEntitySourceFinder CreateEntitySourceFinder();

	/// <summary>
	/// Result holds the chosen name after the dialog; Init must be called before showing it.
	/// </summary>
	public interface IEntitySourceFinder
	{
		string Result { get; }

		void Init(EntitySourceFinderMode mode, IEnumerable<string> excludedItems, string selectedName, string selectedParentName);
	}
}
