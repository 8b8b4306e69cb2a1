/*
 * Adds upload, override and lock flags to a library preset. A shorter constructor covers rows with
 * no application by passing null into the full one, so Application is null on that path.
 */
namespace DalroVio.Audio.Common
{
	using System.Collections.Generic;

	public class SpeakerPresetManageable : SpeakerPresetLibraryItem
	{
		public bool Upload { get; set; }
		public bool Override { get; set; }
		public bool Lock { get; set; }

		/// <summary>
		/// The three flag arguments come first, then the fourteen-argument order of the library
		/// item minus nothing. The arguments needOverride and needLock land in Override and Lock.
		/// </summary>
		public SpeakerPresetManageable(
			bool upload,
			bool needOverride,
			bool needLock,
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
		) : base(isSnappable, presetType, brand, family, model, application, waysNum, description, data, path, waysType)
		{
			// These flags are set only after the base constructors have filled the library and
			// shared fields, and nothing here checks them against each other.
			this.Upload = upload;
			this.Override = needOverride;
			this.Lock = needLock;
		}

		/// <summary>
		/// A library preset whose row names no application.
		/// </summary>
		public SpeakerPresetManageable(bool upload, bool needOverride, bool needLock, bool isSnappable, int presetType, string brand, string family, string model, int waysNum, string description, Dictionary<string, string> data, string path, string waysType)
			: this(upload, needOverride, needLock, isSnappable, presetType, brand, family, model, null, waysNum, description, data, path, waysType)
		{
		}
	}
}
