/*
 * Adds an index name, a name, a snap-info string, a lock flag and a hash to the shared preset
 * fields. Unlike the library item, it has no data map or path.
 */
namespace DalroVio.Audio.Common
{
	public class SpeakerPresetResponseItem : SpeakerPreset
	{
		public string IndexName { get; set; }
		public string Name { get; set; }
		public string SnapInfos { get; set; }
		public bool Locked { get; set; }
		public string Hash { get; set; }

		/// <summary>
		/// Each of the thirteen arguments is stored unchanged. The first eight go to the base
		/// constructor and the last five to this type's own properties.
		/// </summary>
		public SpeakerPresetResponseItem(
			bool isSnappable,
			int presetType,
			string brand,
			string family,
			string model,
			string application,
			int waysNum,
			string description,
			string indexName,
			string name,
			string snapInfos,
			bool locked,
			string hash
		) : base(isSnappable, presetType, brand, family, model, application, waysNum, description)
		{
			this.IndexName = indexName;
			this.Name = name;
			this.SnapInfos = snapInfos;
			this.Locked = locked;
			this.Hash = hash;
		}
	}
}
