using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// The header of a speaker preset package (.spk3): one "key;value" line each, the text values quoted with their bad
    /// chars escaped. It lists the manufacturer EQ curves of each category.
    /// </summary>
    public sealed class SpeakerV3Header
    {
        /// <summary>
        /// The name of the header entry in the package.
        /// </summary>
        public const string FILE_NAME = "Header.cfg";

        public const string CATEGORIES_COUNT_KEY = "categories.count";
        public const string CATEGORY_FILES_COUNT_KEYFORMAT = "categories.{0}.filescount";
        public const string CATEGORY_FILE_NAME_KEYFORMAT = "categories.{0}.files.{1}.name";
        public const string CATEGORY_FILE_PATH_KEYFORMAT = "categories.{0}.files.{1}.path";

        /// <summary>
        /// The manufacturer EQ curves, by category index ("0", "1", "2"): each one a (curve name, path of its .meq
        /// entry in the package) pair.
        /// </summary>
        public Dictionary<string, List<Tuple<string, string>>> MeqFiles { get; } = new Dictionary<string, List<Tuple<string, string>>>();

        /// <summary>
        /// Reads a header. A missing count or file key, a line without separator or a key written twice throws.
        /// </summary>
        /// <param name="stream">The header stream.</param>
        public static SpeakerV3Header Read(Stream stream)
        {
            var values = new Dictionary<string, string>();
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(';');
                    values.Add(parts[0], parts[1]);
                }
            }

            SpeakerV2Common.ReplaceBadCharsInStatusDictionary(values.Keys.ToList(), true, values);
            string valueOf(string key) => SpeakerV2Common.Normalize(values[key]);

            var header = new SpeakerV3Header();
            int categories = int.Parse(valueOf(CATEGORIES_COUNT_KEY));
            for (int index = 0; index < categories; index++)
            {
                var files = new List<Tuple<string, string>>();
                header.MeqFiles.Add(index.ToString(), files);

                int filesCount = int.Parse(valueOf(string.Format(CATEGORY_FILES_COUNT_KEYFORMAT, index)));
                for (int subIndex = 0; subIndex < filesCount; subIndex++)
                {
                    files.Add(new Tuple<string, string>(valueOf(string.Format(CATEGORY_FILE_NAME_KEYFORMAT, index, subIndex)),
                        valueOf(string.Format(CATEGORY_FILE_PATH_KEYFORMAT, index, subIndex))));
                }
            }

            return header;
        }
    }
}
