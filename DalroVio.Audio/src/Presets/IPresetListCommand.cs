namespace DalroVio.Audio.Presets
{
	/// <summary>
	/// Marks a command that reads the device's preset list or one preset of it.
	/// </summary>
	public interface IPresetListCommand
	{
	}
}
