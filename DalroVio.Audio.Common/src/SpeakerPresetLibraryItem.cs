/*
 * Extends the base preset with a key-value data map, a path and a ways-type string. The eight
 * shared fields pass straight to the base constructor.
 */
namespace DalroVio.Audio.Common
{
	using System.Collections.Generic;

	public class SpeakerPresetLibraryItem : SpeakerPreset
	{
		public Dictionary<string, string> Data { get; set; }
		public string Path { get; set; }
		public string WaysType { get; set; }

		public SpeakerPresetLibraryItem(
			bool isSnappable,
			int presetType,
			string brand,
			string family,
			string model,
			string application,
			int waysNum,
			string description,
			Dictionary<string, string> data,
			string path,
			string waysType
		) : base(isSnappable, presetType, brand, family, model, application, waysNum, description)
		{
			// Only the dictionary reference is stored, so later changes the caller makes to that
			// dictionary show through here.
			this.Data = data;
			this.Path = path;
			this.WaysType = waysType;
		}
	}
}
