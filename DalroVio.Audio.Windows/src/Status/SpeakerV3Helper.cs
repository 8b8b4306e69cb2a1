/*
 * Packs a speaker configuration into a zip archive and reads it back. Export fills a temp folder
 * with the preset file, one folder per EQ category holding numbered .meq curve files, an optional
 * resized image and a Header.cfg of key;value lines, then zips the folder. Import opens the zip,
 * builds the configuration from the preset, reads the header, loads each category's curves through
 * the paths the header lists, and fills each way's rated power from the preset. Header links the
 * two directions: exportCategory fills MeqFiles before Serialize writes it, and Deserialize
 * rebuilds the same map for importCategory.
 */
using Caliburn.Micro;
using ICSharpCode.SharpZipLib.Zip;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.BaseImplementations;
using DalroVio.Controls.Attributes;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.Windows.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Controls;
using Directory = DalroVio.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;
using WayState = DalroVio.Audio.Windows.Enums.WayState;

namespace DalroVio.Audio.Windows.Status
{
    public static class SpeakerV3Helper
    {
        /// <summary>
        /// In-memory form of Header.cfg; every value is kept as text, including the way count.
        /// </summary>
        public class Header
        {
            public string Brand { get; set; }
            public string Family { get; set; }
            public string Model { get; set; }
            public string Application { get; set; }
            public string WaysCount { get; set; }
            public string WaysNames { get; set; }
            public string CustomImageFileName { get; set; }

            /// <summary>
            /// Maps a category folder name, which is the category index as text, to ordered pairs
            /// of curve name (Item1) and archive-relative file path (Item2), for example "1" to
            /// [("Curve", "1\0.meq")].
            /// </summary>
            public Dictionary<string, List<Tuple<string, string>>> MeqFiles { get; private set; }

            public Header()
            {
                MeqFiles = new Dictionary<string, List<Tuple<string, string>>>();
            }

            /// <summary>
            /// Required keys such as brand, model or categories.count throw KeyNotFoundException
            /// when missing, and Import turns that into a false result; only the image key is
            /// optional.
            /// </summary>
            public static Header Deserialize(Stream stream)
            {
                var dictionary = HeaderReader.Read(stream);
                var header = new Header()
                {
                    Brand = dictionary[SpeakerV3Common.HEADER_BRAND_KEY],
                    Family = dictionary[SpeakerV3Common.HEADER_FAMILY_KEY],
                    Model = dictionary[SpeakerV3Common.HEADER_MODEL_KEY],
                    Application = dictionary[SpeakerV3Common.HEADER_APPLICATION_KEY],
                    WaysCount = dictionary[SpeakerV3Common.HEADER_WAYSCOUNT_KEY],
                    WaysNames = dictionary[SpeakerV3Common.HEADER_WAYSNAMES_KEY],
                };
                if (dictionary.ContainsKey(SpeakerV3Common.HEADER_IMAGEFILE_KEY))
                {
                    header.CustomImageFileName = dictionary[SpeakerV3Common.HEADER_IMAGEFILE_KEY];
                }

                // Categories are read back as keys 0 to count-1, so the written category keys must
                // be contiguous from 0; for example, count 2 with categories.0.filescount 1 reads
                // categories.0.files.0.name and categories.0.files.0.path.
                int categories = int.Parse(dictionary[SpeakerV3Common.HEADER_CATEGORIES_COUNT_KEY]);
                for (int index = 0; index < categories; index++)
                {
                    var files = new List<Tuple<string, string>>();
                    header.MeqFiles.Add(index.ToString(), files);

                    int filesCount = int.Parse(dictionary[string.Format(SpeakerV3Common.HEADER_CATEGORY_FILES_COUNT_KEYFORMAT, index)]);
                    for (int subIndex = 0; subIndex < filesCount; subIndex++)
                    {
                        var name = dictionary[string.Format(SpeakerV3Common.HEADER_CATEGORY_FILE_NAME_KEYFORMAT, index, subIndex)];
                        var filePath = dictionary[string.Format(SpeakerV3Common.HEADER_CATEGORY_FILE_PATH_KEYFORMAT, index, subIndex)];
                        files.Add(new Tuple<string, string>(name, filePath));
                    }
                }
                return header;
            }

            /// <summary>
            /// Lines are written in a fixed order and the method returns true once writing
            /// finishes; I/O errors surface as exceptions, which Export catches and logs.
            /// </summary>
            public bool Serialize(string path)
            {
                using (var writer = new HeaderWriter(path))
                {
                    writer.WriteLine(SpeakerV3Common.HEADER_BRAND_KEY, Brand);
                    writer.WriteLine(SpeakerV3Common.HEADER_FAMILY_KEY, Family);
                    writer.WriteLine(SpeakerV3Common.HEADER_MODEL_KEY, Model);
                    writer.WriteLine(SpeakerV3Common.HEADER_APPLICATION_KEY, Application);
                    writer.WriteLine(SpeakerV3Common.HEADER_WAYSCOUNT_KEY, WaysCount);
                    writer.WriteLine(SpeakerV3Common.HEADER_WAYSNAMES_KEY, WaysNames);
                    // The image line is written only for a non-blank name, matching the
                    // ContainsKey check in Deserialize.
                    if (!string.IsNullOrWhiteSpace(CustomImageFileName))
                    {
                        writer.WriteLine(SpeakerV3Common.HEADER_IMAGEFILE_KEY, CustomImageFileName);
                    }

                    // Counts go through the int overload, so unlike string values they are written
                    // without quoting.
                    writer.WriteLine(SpeakerV3Common.HEADER_CATEGORIES_COUNT_KEY, MeqFiles.Count);
                    foreach (var meqs in MeqFiles)
                    {
                        // The category key written is the MeqFiles key itself, which is the
                        // category index text set by exportCategory.
                        writer.WriteLine(string.Format(SpeakerV3Common.HEADER_CATEGORY_FILES_COUNT_KEYFORMAT, meqs.Key), meqs.Value.Count);
                        for (int idxMeq = 0; idxMeq < meqs.Value.Count; idxMeq++)
                        {
                            var meq = meqs.Value[idxMeq];

                            writer.WriteLine(string.Format(SpeakerV3Common.HEADER_CATEGORY_FILE_NAME_KEYFORMAT, meqs.Key, idxMeq), meq.Item1);
                            writer.WriteLine(string.Format(SpeakerV3Common.HEADER_CATEGORY_FILE_PATH_KEYFORMAT, meqs.Key, idxMeq), meq.Item2);
                        }
                    }
                }
                return true;
            }

            #region HeaderReader
            /// <summary>
            /// Parses header lines: each line is split at every ';', the first part is the key and
            /// only the second part is the value, which goes through ReplaceBadChars in import mode
            /// and then Normalize.
            /// </summary>
            private static class HeaderReader
            {
                private static string getKey(string[] parts)
                {
                    return parts[0];
                }

                private static string[] getParts(string line)
                {
                    return line.Split(SpeakerV3Common.HEADER_KEYVALUE_SEPARATOR.ToCharArray());
                }

                private static string getValue(string[] parts)
                {
                    return SpeakerV2Common.Normalize(SpeakerV3Common.ReplaceBadChars(parts[1], true));
                }

                public static Dictionary<string, string> Read(Stream stream)
                {
                    // ToDictionary throws on a repeated key, and a line without ';' makes parts[1]
                    // throw; either case ends Import with false.
                    return Extensions.StreamExtensions.ReadStreamAllLines(stream)
                                 .Select(HeaderReader.getParts)
                                 .ToDictionary(HeaderReader.getKey, HeaderReader.getValue);
                }
            }
            #endregion

            #region HeaderWriter
            /// <summary>
            /// Owns the header file stream; FileMode.Create replaces any existing file at the path.
            /// </summary>
            private class HeaderWriter : DisposableBase
            {
                private readonly FileStream m_fileStream;
                private readonly StreamWriter m_streamWriter;

                public HeaderWriter(string path)
                {
                    m_fileStream = new FileStream(path, FileMode.Create);
                    m_streamWriter = new CultureInvariantStreamWriter(m_fileStream);
                }

                protected override void DisposeManagedResources()
                {
                    // The writer is disposed first so its buffered text reaches the file stream
                    // before that stream closes.
                    m_streamWriter.Dispose();
                    m_fileStream.Dispose();

                    base.DisposeManagedResources();
                }

                /// <summary>
                /// Writes a key and its value as a single line to the header file.
                /// </summary>
                /// <param name="key">The key</param>
                /// <param name="value">The value</param>
                public void WriteLine(string key, string value)
                {
                    // String values are passed through ReplaceBadChars in export mode, which wraps
                    // them in double quotes.
                    m_streamWriter.WriteLine(SpeakerV3Common.HEADER_KEYVALUEFORMAT, key, SpeakerV3Common.ReplaceBadChars(value, false));
                }

                /// <summary>
                /// Writes a key and its value as a single line to the header file.
                /// </summary>
                /// <param name="key">The key</param>
                /// <param name="value">The value</param>
                public void WriteLine(string key, int value)
                {
                    m_streamWriter.WriteLine(SpeakerV3Common.HEADER_KEYVALUEFORMAT, key, value);
                }
            }
            #endregion
        }

        /// <summary>
        /// Entry names inside the archive; Import matches them against the entry file name only,
        /// not against the full path.
        /// </summary>
        public const string SPEAKERPRESET_FILENAME = "SpeakerPreset.spk2";
        public const string HEADER_FILENAME = "Header.cfg";

        /// <summary>
        /// Writes one category into a subfolder named after its index and records each curve's name
        /// and relative path in the header. For example, index 1 with two curves gives 1\0.meq and
        /// 1\1.meq and sets MeqFiles["1"]. The method returns true once all writes finish; write
        /// errors throw.
        /// </summary>
        static bool exportCategory(ManufacturerEqCategory category, string rootPath, Header configHeader)
        {
            string subFolder = category.Index.ToString();
            string path = Path.Combine(rootPath, subFolder);
            Directory.Ensure(path);

            var meqFiles = new List<Tuple<string, string>>();
            // File numbers follow the enumeration order of CurvesFiles.Values, and the curve name
            // itself is kept only in the header.
            var curveFiles = category.CurvesFiles.Values.ToList();
            for (int index = 0; index < curveFiles.Count; index++)
            {
                var curveFile = curveFiles[index];
                string fileName = index.ToString() + ".meq";

                // Only the header and filter property sets are passed, so each .meq file carries
                // just those keys from the curve's preset.
                using (var writer = new SpeakerV2Writer(Path.Combine(path, fileName),
                                                        SpeakerV3Common.HEADER_PROPERTIES, SpeakerV3Common.OTHER_PROPERTIES))
                {
                    writer.WriteEntries(curveFile.StatusPreset);
                }
                meqFiles.Add(new Tuple<string, string>(curveFile.Name, Path.Combine(subFolder, fileName)));
            }
            // The indexer overwrites, so exporting the same category twice keeps only the last
            // list.
            configHeader.MeqFiles[subFolder] = meqFiles;
            return true;
        }

        /// <summary>
        /// Rebuilds one category's curves and its default and flat-curve settings. Each header path
        /// (Item2) must exist as a key in meqsDictionary, or KeyNotFoundException ends the import.
        /// A category without a header entry keeps its existing curves.
        /// </summary>
        static void importCategory(ManufacturerEqCategory category, Dictionary<string, Stream> meqsDictionary, Header configHeader,
                                   Dictionary<string, string> speakerPreset)
        {
            if (configHeader.MeqFiles.TryGetValue(category.Index.ToString(), out List<Tuple<string, string>> filesNames))
            {
                foreach (var meqName in filesNames)
                {
                    var fileName = meqName.Item1;
                    var preset = SpeakerV2Reader.ReadEntries(meqsDictionary[meqName.Item2], SpeakerV3Common.HEADER_PROPERTIES,
                                                             SpeakerV3Common.OTHER_PROPERTIES);
                    var curveFile = new ManufacturerEqCurveFile(fileName, preset);

                    category.CurvesFiles.Add(fileName, curveFile);
                }
            }

            // Missing keys leave DefaultCurve and FlatCurveAvailable unchanged; only the exact
            // text "1" sets the flag to true.
            if (speakerPreset.TryGetValue(string.Format("speaker.0.meq.layers.{0}.defaultcurve", category.Index), out var value))
            {
                category.DefaultCurve = SpeakerV2Common.Normalize(value);
            }
            if (speakerPreset.TryGetValue(string.Format("speaker.0.meq.layers.{0}.flatcurveavailable", category.Index), out value))
            {
                category.FlatCurveAvailable = value == "1";
            }
        }

        /// <summary>
        /// Returns false without writing anything when data or its preset is null, or when every
        /// way is Off; All is also true for an empty way list, so a configuration with no ways is
        /// not exported either.
        /// </summary>
        public static bool Export(string path, SpeakerConfiguration data)
        {
            if (data == null ||
                data.SpeakerPreset == null ||
                data.Ways.All(x => x.State == WayState.Off))
            {
                return false;
            }

            // The temp folder is removed in finally whether export succeeds, returns false or
            // throws.
            var rootPath = TempManager.GetUniqueTempFolder();
            try
            {
                using (var writer = new SpeakerV2Writer(Path.Combine(rootPath, SPEAKERPRESET_FILENAME)))
                {
                    writer.WriteEntries(data.SpeakerPreset);
                }

                var header = new Header
                {
                    Brand = data.BrandName,
                    Family = data.FamilyName,
                    Model = data.ModelName,
                    Application = data.ApplicationName,
                    WaysCount = data.Ways.Count(x => x.State != WayState.Off).ToString(),
                    WaysNames = string.Join(" | ", data.Ways.Where(x => x.State != WayState.Off).Select(x => x.Name))
                };

                if (!exportCategory(data.CategoryA, rootPath, header)) { return false; }
                if (!exportCategory(data.CategoryB, rootPath, header)) { return false; }
                if (!exportCategory(data.CategoryC, rootPath, header)) { return false; }

                // The image is placed in the archive only by resizing it; its name is recorded in
                // the header only when the chosen size has a WidthHeightAttribute and ResizeImage
                // returns true.
                var imagePath = data.Image.TempFilePath;
                if (imagePath != null)
                {
                    var fileName = Path.GetFileName(imagePath);
                    var newImagePath = Path.Combine(rootPath, fileName);
                    var widthHeight = data.Image.CustomImageSize.GetAttributeOfType<WidthHeightAttribute>();
                    if (widthHeight != null && ImagesHelper.ResizeImage(imagePath, newImagePath, (int)widthHeight.Width, (int)widthHeight.Height))
                    {
                        header.CustomImageFileName = fileName;
                    }
                }

                if (!header.Serialize(Path.Combine(rootPath, SpeakerV3Helper.HEADER_FILENAME)))
                {
                    return false;
                }

                FastZip fastZip = new FastZip();
                // Recursively zips everything under the temp folder, including the category
                // subfolders, with the empty string as file filter; Import finds category entries
                // by a "<index>/" prefix on their full names.
                fastZip.CreateZip(path, rootPath, true, "");

                return true;
            }
            catch (Exception ex)
            {
                IoC.Get<ILogService>().WriteError(ex.GetLogMessage());
                return false;
            }
            finally
            {
                Directory.TryDelete(rootPath, true);
            }
        }

        /// <summary>
        /// Pulls only the preset file out of an archive into its own file. It extracts into one
        /// temp folder, which finally deletes, and copies the file into a second unique temp folder
        /// that is left for the caller, so "Room.spk3" yields "...\Room.spk2". On any failure, the
        /// output path is null and the method returns false.
        /// </summary>
        public static bool ExtractSpk2(string spk3Source, out string spk2FilePath)
        {
            var rootPath = TempManager.GetUniqueTempFolder();
            try
            {
                var filename = Path.GetFileNameWithoutExtension(spk3Source);
                // GetFileNameWithoutExtension returns null for a null path, so a null source ends
                // here with false.
                if (filename == null)
                {
                    spk2FilePath = null;
                    return false;
                }

                FastZip fastZip = new FastZip();
                // The third argument is FastZip's file filter, which limits extraction to the
                // preset entry.
                fastZip.ExtractZip(spk3Source, rootPath, SpeakerV3Helper.SPEAKERPRESET_FILENAME);

                spk2FilePath = Path.Combine(TempManager.GetUniqueTempFolder(), filename + ".spk2");
                File.Copy(Path.Combine(rootPath, SPEAKERPRESET_FILENAME), spk2FilePath);
                return true;
            }
            catch (Exception ex)
            {
                spk2FilePath = null;
                IoC.Get<ILogService>().WriteError(ex.GetLogMessage());
                return false;
            }
            finally
            {
                Directory.TryDelete(rootPath, true);
            }
        }

        /// <summary>
        /// Opens the file read-only and always asks for the custom image to be extracted.
        /// </summary>
        public static bool Import(string path, out SpeakerConfiguration data)
        {
            using (var file = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return Import(file, out data, true);
            }
        }

        /// <summary>
        /// Builds a configuration from an archive stream. With loadImage left false, image settings
        /// are still read but no image file is written. Any exception is logged and gives false
        /// with data set to null.
        /// </summary>
        public static bool Import(Stream file, out SpeakerConfiguration data, bool loadImage = false)
        {
            try
            {
                using (ZipArchive archive = new ZipArchive(file, ZipArchiveMode.Read))
                {
                    Stream headerStream = null;
                    Stream speakerPresetStream = null;
                    foreach (var entry in archive.Entries)
                    {
                        // Entries are matched by file name alone, so if several entries share a
                        // name, the last one found wins.
                        switch (entry.Name)
                        {
                            case SpeakerV3Helper.SPEAKERPRESET_FILENAME: speakerPresetStream = entry.Open(); break;
                            case SpeakerV3Helper.HEADER_FILENAME: headerStream = entry.Open(); break;
                        }
                    }

                    // This raw preset dictionary is later passed to importCategory and to each
                    // way's rated-power reader.
                    var dictionary = SpeakerV2Reader.ReadEntries(speakerPresetStream);
                    if (dictionary == null)
                    {
                        data = null;
                        return false;
                    }

                    var header = Header.Deserialize(headerStream);

                    data = dictionary.DictionaryToSpeakerConfiguration();
                    if (!string.IsNullOrWhiteSpace(header.CustomImageFileName))
                    {
                        // When the header names an image, the preset must contain the image size
                        // and division keys, or KeyNotFoundException makes Import return false;
                        // readability and opacity are optional.
                        data.Image.CustomImageSize = (SpeakerImageSize)int.Parse(SpeakerV2Common.Normalize(data.SpeakerPreset["speaker.0.image.customimagesize"]));
                        data.Image.Division = (DalroVio.Graphics.Enums.Orientation)int.Parse(SpeakerV2Common.Normalize(data.SpeakerPreset["speaker.0.image.division"]));
                        if (data.SpeakerPreset.TryGetNormalizedValue("speaker.0.image.improvetextreadability", out var improve))
                        {
                            data.Image.ImproveTextReadability = improve == "1";
                        }
                        if (data.SpeakerPreset.TryGetNormalizedValue("speaker.0.image.opacity", out var opacity))
                        {
                            // Opacity is parsed with the invariant culture, so "0.5" reads as one
                            // half whatever the machine's locale.
                            data.Image.Opacity = double.Parse(opacity, CultureInfo.InvariantCulture);
                        }

                        if (loadImage)
                        {
                            // A temp name is taken even when no matching entry exists, and
                            // SetCustomImage is given that path in either case.
                            var tempPath = TempManager.GetUniqueTempFileName(".tmp");
                            var entry = archive.GetEntry(header.CustomImageFileName)?.Open();
                            if (entry != null)
                            {
                                using (var fileImg = File.OpenWrite(tempPath))
                                {
                                    entry.CopyTo(fileImg);
                                }
                            }

                            string imageName = SpeakerV2Common.Normalize(data.SpeakerPreset["speaker.0.image.customimagename"]);
                            data.Image.SetCustomImage(tempPath, imageName);
                        }
                    }

                    var indexCategoryA = data.CategoryA.Index.ToString();
                    var indexCategoryB = data.CategoryB.Index.ToString();
                    var indexCategoryC = data.CategoryC.Index.ToString();

                    // Entries under "<index>/" have their slashes turned into backslashes so the
                    // keys match the paths exportCategory recorded with Path.Combine; for example
                    // "1/0.meq" becomes "1\0.meq".
                    var catA = archive.Entries.Where(x => x.FullName.StartsWith(indexCategoryA + "/")).ToDictionary(item => item.FullName.Replace("/", "\\"), item => item.Open());
                    importCategory(data.CategoryA, catA, header, dictionary);
                    var catB = archive.Entries.Where(x => x.FullName.StartsWith(indexCategoryB + "/")).ToDictionary(item => item.FullName.Replace("/", "\\"), item => item.Open());
                    importCategory(data.CategoryB, catB, header, dictionary);
                    var catC = archive.Entries.Where(x => x.FullName.StartsWith(indexCategoryC + "/")).ToDictionary(item => item.FullName.Replace("/", "\\"), item => item.Open());
                    importCategory(data.CategoryC, catC, header, dictionary);

                    // Rated power is filled after the categories, from the same raw preset
                    // dictionary.
                    foreach (var way in data.Ways)
                    {
                        way.RatedPower.ReadFromSpeakerPreset(dictionary);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                data = null;
                IoC.Get<ILogService>().WriteError(ex.GetLogMessage());
                return false;
            }
        }

        /// <summary>
        /// Fills one way's rated power from the preset keys for that way's index. Power and
        /// impedance fall back to 0 when absent and are parsed with the invariant culture. Existing
        /// taps are removed first, working over a ToList copy so removal does not change the
        /// collection being enumerated, and then one taps entry is added per index found under the
        /// prefix.
        /// </summary>
        public static void ReadFromSpeakerPreset(this RatedPowerConfiguration ratedPower, Dictionary<string, string> speakerPreset)
        {
            var index = ratedPower.Parent.Index;
            ratedPower.Power = speakerPreset.TryGetValue(string.Format("speaker.0.WaysStauses.ways.{0}.ratedpower.power", index), out var value) ? double.Parse(value, CultureInfo.InvariantCulture) : 0;
            ratedPower.Impedance = speakerPreset.TryGetValue(string.Format("speaker.0.WaysStauses.ways.{0}.ratedpower.impedance", index), out value) ? double.Parse(value, CultureInfo.InvariantCulture) : 0;

            if (ratedPower.Tapses.Count > 0)
            {
                foreach (var tap in ratedPower.Tapses.ToList())
                {
                    ratedPower.RemoveTaps(tap);
                }
            }

            string tapsPrefix = string.Format("speaker.0.WaysStauses.ways.{0}.ratedpower.tapses", index);

            List<int> indexes = new List<int>();
            var tapsKeys = speakerPreset.Where(x => x.Key.StartsWith(tapsPrefix)).Select(x => x.Key);
            foreach (var tapsKey in tapsKeys)
            {
                // The tap index is the single character after the prefix and its dot;
                // "...ratedpower.tapses.2.voltage" gives 2, so indexes are read as one digit from
                // 0 to 9.
                var idxTap = int.Parse(tapsKey.Substring(tapsPrefix.Length + 1, 1));
                // Each index produces several matching keys, such as voltage and taps, so the list
                // makes sure it is handled only once.
                if (!indexes.Contains(idxTap))
                {
                    indexes.Add(idxTap);
                    var taps = ratedPower.AddTaps();

                    // Both the voltage key and the taps key are required for every index found.
                    taps.Voltage = (RatedPowerTapsVoltage)int.Parse(speakerPreset[string.Format("{0}.{1}.voltage", tapsPrefix, idxTap)]);
                    var values = speakerPreset[string.Format("{0}.{1}.taps", tapsPrefix, idxTap)].Trim();
                    if (!string.IsNullOrWhiteSpace(values))
                    {
                        // Taps are space-separated invariant numbers; "2.5 5 10" becomes [2.5, 5,
                        // 10], and a blank value leaves Taps as AddTaps created it.
                        taps.Taps = values.Split(' ').Select(part => double.Parse(part, CultureInfo.InvariantCulture)).ToList();
                    }
                }
            }
        }
    }
}
