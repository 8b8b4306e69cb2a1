/*
 * Holds the keys, key formats and separator shared by the archive header reader and writer, plus
 * the two property-name sets that limit which preset entries go into each curve file. The static
 * constructor fills both sets once, and ReplaceBadChars turns a value into the quoted form used in
 * header lines.
 */
using DalroVio.Audio.Common.Helper;
using DalroVio.Extensions;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.Status
{
    public static class SpeakerV3Common
    {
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
        /// {0} is the category index and {1} the file position within it; for example, category 1,
        /// file 0 gives "categories.1.files.0.name".
        /// </summary>
        public const string HEADER_CATEGORY_FILES_COUNT_KEYFORMAT = "categories.{0}.filescount";
        public const string HEADER_CATEGORY_FILE_NAME_KEYFORMAT = "categories.{0}.files.{1}.name";
        public const string HEADER_CATEGORY_FILE_PATH_KEYFORMAT = "categories.{0}.files.{1}.path";

        public const string HEADER_KEYVALUE_SEPARATOR = ";";
        /// <summary>
        /// The reader splits on the separator and keeps only the text between the first and second
        /// ';'.
        /// </summary>
        public const string HEADER_KEYVALUEFORMAT = "{0};{1}";

        public const int FILE_VERSION = 1;

        public static readonly HashSet<string> HEADER_PROPERTIES;
        public static readonly HashSet<string> OTHER_PROPERTIES;

        static SpeakerV3Common()
        {
            HEADER_PROPERTIES = new HashSet<string>
            {
                FILE_VERSION_KEY
            };

            OTHER_PROPERTIES = new HashSet<string>();
            // Adds nine keys for each filter index from 0 to 11, all on layer 0, so the set ends
            // with 108 names, the last being "layers.0.filters.11.slopeb".
            for (int i = 0; i < 12; i++)
            {
                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.enable", i));
                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.type", i));
                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.flags", i));

                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.frequencya", i));
                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.gaina", i));
                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.slopea", i));

                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.frequencyb", i));
                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.gainb", i));
                OTHER_PROPERTIES.Add(string.Format("layers.0.filters.{0}.slopeb", i));
            }
        }

        public static string ReplaceBadChars(string source, bool isImport)
        {
            // The source is normalized first, then its characters are replaced, then the result is
            // wrapped in double quotes; the header reader passes this result through Normalize
            // again.
            return "\"" + BaseDeviceToAmpliConversionHelper.ReplaceBadChars(SpeakerV2Common.Normalize(source), isImport) + "\"";
        }
    }
}
