namespace DalroVio.Audio.Presets
{
	/// <summary>
	/// Marks a command that stores a preset in the device.
	/// </summary>
	public interface IPresetSaveCommand
	{
	}
}
