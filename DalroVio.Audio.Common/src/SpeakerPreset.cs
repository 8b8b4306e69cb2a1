/*
 * Holds the descriptive fields that the library, manageable and response preset types share. The
 * constructor sets them, and they stay publicly writable afterwards.
 */
namespace DalroVio.Audio.Common
{
	public class SpeakerPreset
	{
		public bool IsSnappable { get; set; }

		public int PresetType { get; set; }

		public string Brand { get; set; }

		public string Family { get; set; }

		public string Model { get; set; }

		public string Application { get; set; }

		public int WaysNum { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// Assigns each argument to its property without checks, so null strings and any integer
		/// values are kept as given.
		/// </summary>
		public SpeakerPreset(bool isSnappable, int presetType, string brand, string family, string model, string application, int waysNum, string description)
		{
			this.IsSnappable = isSnappable;
			this.PresetType = presetType;
			this.Brand = brand;
			this.Family = family;
			this.Model = model;
			this.Application = application;
			this.WaysNum = waysNum;
			this.Description = description;
		}
	}
}
