using System.Collections.Generic;

namespace DalroVio.MVVM
{
	public enum EntitySourceFinderMode
	{
		Source,
		Channel,
		// The finder's mode for a Dante source (value not given by the sources).
		DanteSource,
		// The finder's list of Dante devices (value not given by the sources).
		Devices,
		// The name Armonia.UI.ViewModels's finder gives to DanteSource: the transmit channels of the device named as parent.
		TxChannels = DanteSource,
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
