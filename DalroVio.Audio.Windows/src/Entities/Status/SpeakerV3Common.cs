/*
 * Holds the key names, separator and format strings for spk3 speaker files, and the sets of keys
 * treated as header and other properties. HEADER_PROPERTIES holds only the file version key.
 * OTHER_PROPERTIES starts empty and is filled once by the static constructor with nine keys for
 * each of 12 filter slots, 108 keys in all. ReplaceBadChars normalizes a value through conversion
 * helpers and wraps it in double quotes.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Helper;

namespace DalroVio.Audio.Entities.Status
{
	using System;
	using System.Collections.Concurrent;

	public static class SpeakerV3Common
	{
		#region Constants
		public const string FILE_EXTENSION = ".spk3";

		public const string FILE_VERSION_KEY = "FILE_VERSION";
		public const string HEADER_BRAND_KEY = "brand";
		public const string HEADER_FAMILY_KEY = "family";
		public const string HEADER_MODEL_KEY = "model";
		public const string HEADER_APPLICATION_KEY = "application";
		public const string HEADER_WAYSCOUNT_KEY = "wayscount";
		public const string HEADER_WAYSNAMES_KEY = "waysnames";
		public const string HEADER_IMAGEFILE_KEY = "image.file";

		public const string HEADER_CATEGORIES_COUNT_KEY = "categories.count";
		/// <summary>
		/// Format keys take the category index first, then the file index, e.g.
		/// categories.1.files.0.name.
		/// </summary>
		public const string HEADER_CATEGORY_FILES_COUNT_KEYFORMAT = "categories.{0}.filescount";
		public const string HEADER_CATEGORY_FILE_NAME_KEYFORMAT = "categories.{0}.files.{1}.name";
		public const string HEADER_CATEGORY_FILE_PATH_KEYFORMAT = "categories.{0}.files.{1}.path";

		public const string HEADER_KEYVALUE_SEPARATOR = ";";
		public const string HEADER_KEYVALUEFORMAT = "{0};{1}";

		public const int FILE_VERSION = 1;

		#region Headers properties
		public static readonly HashSet<string> HEADER_PROPERTIES = new HashSet<string>
		{
			FILE_VERSION_KEY,
		};

		public static readonly HashSet<string> OTHER_PROPERTIES = new HashSet<string>();

		#endregion
		#endregion
		/// <summary>
		/// Runs before any static member is first used, so OTHER_PROPERTIES is filled before any
		/// code can read it.
		/// </summary>
		static SpeakerV3Common()
		{
			for (int i = 0; i < 12; i++)
			{
				// keys known by SDK
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.enable");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.type");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.flags");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.frequencya");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.gaina");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.slopea");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.frequencyb");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.gainb");
				OTHER_PROPERTIES.Add($"layers.0.filters.{i}.slopeb");
			}
		}
		public static string ReplaceBadChars(string source,bool isImport)
		{
			//replace java style encoding (unicode) with actual characters
			//replace characters that are "split characters" (forward slash and others) 
			var returnValue = BaseDeviceToAmpliConversionHelper.ReplaceBadChars(SpeakerV2Common.Normalize(source), isImport);
			// The result is always quoted: a normalized value x is returned as "x", and an empty
			// one as "".
			return '"' + returnValue + '"';
		}
    }
}
