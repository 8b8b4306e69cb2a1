namespace DalroVio.Audio.Common.Interfaces
{
	/// <summary>
	/// Marks a device family whose devices hold speaker presets: the preset manager (011, 056) shows
	/// its speaker-preset library for the family selected.
	/// </summary>
	public interface ISupportSpeakerPresetManagement
	{
	}
}
