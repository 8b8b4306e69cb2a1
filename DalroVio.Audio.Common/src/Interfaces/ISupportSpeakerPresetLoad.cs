/*
 * Declares brand, family, model and application strings, and a loader that takes key-value string
 * data and returns a bool.
 */
namespace DalroVio.Audio.Common.Interfaces
{
	using System.Collections.Generic;

	public interface ISupportSpeakerPresetLoad
	{
		string SpeakerPresetBrand { get; }
		string SpeakerPresetFamily { get; }
		string SpeakerPresetModel { get; }
		string SpeakerPresetApplication { get; }
		bool LoadSpeakerPreset(Dictionary<string, string> speakerPreset);
	}
}
