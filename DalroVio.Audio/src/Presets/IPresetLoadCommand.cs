namespace DalroVio.Audio.Presets
{
	/// <summary>
	/// Marks a command that loads (recalls) a preset into the device.
	/// </summary>
	public interface IPresetLoadCommand
	{
	}
}
