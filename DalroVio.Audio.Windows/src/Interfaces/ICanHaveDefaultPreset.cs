using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Interfaces
{
	/// <summary>
	/// Describes something capable of owning a defaultPresetEntity
	/// </summary>
	public interface ICanHaveDefaultPreset : IEntityModel, IProvideUniqueId
	{
		/// <summary>
		/// Gets the default preset
		/// </summary>
		/// <value>
		/// The default preset.
		/// </value>
		AudioSystemStatusEntity DefaultPreset { get; }
	}
}
