using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Interfaces
{
	/// <summary>
	/// Describes something that provides a default preset.
	/// </summary>
	public interface IProvideDefaultPreset
	{
		/// <summary>
		/// Gets the default preset.
		/// </summary>
		/// <value>
		/// The default preset.
		/// </value>
		AudioSystemStatusEntity DefaultPreset { get; }
	}
}
