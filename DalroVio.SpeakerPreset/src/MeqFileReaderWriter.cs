using DalroVio.Diagnostics.Logging;
using DalroVio.Globalization;
using DalroVio.SpeakerPreset.Enums;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// Contains some common things between MEQ filter preset file handling classes.
    /// </summary>
    public static class MeqCommon
    {
        /// <summary>
        /// The meq extension string
        /// </summary>
        public const string FILE_EXTENSION = ".meq";

        /// <summary>
        /// The meq file version.
        /// </summary>
        public const int FILE_VERSION = 1;

        /// <summary>
        /// The file version key
        /// </summary>
        public const string FILE_VERSION_KEY = "FILE_VERSION";

        /// <summary>
        /// The name key
        /// </summary>
        public const string NAME_KEY = "name";

        /// <summary>
        /// The default values of the preset, by key.
        /// </summary>
        public static readonly Dictionary<string, SpeakerV2Common.PresetValue> NATIVE_PRESET = new Dictionary<string, SpeakerV2Common.PresetValue>();

        /// <summary>
        /// The properties that need to be read from the first section of the file header. Please note that the order in which the properties are written matter.
        /// </summary>
        public static readonly HashSet<string> HEADER_PROPERTIES = new() { Register(FILE_VERSION_KEY, SpeakerPresetNativeValueType.Int32, FILE_VERSION) };

        /// <summary>
        /// Only the name holds free text, so it is the only key passed through the bad-char
        /// replacement.
        /// </summary>
        private static readonly List<string> m_badCharKeys = new() { NAME_KEY };

        /// <summary>
        /// The properties that need to be read after the file header. Please note that the order in which the properties are written doesn't matter.
        /// </summary>
        public static readonly HashSet<string> OTHER_PROPERTIES = new() { Register(NAME_KEY, SpeakerPresetNativeValueType.String, string.Empty) };


        /// <summary>
        /// Registers twelve filters, numbered 0 to 11, for layer 0. Each filter has nine keys,
        /// giving 108 filter keys plus the name in OTHER_PROPERTIES.
        /// </summary>
        static MeqCommon()
        {
            for (int i = 0; i < 12; i++)
            {
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.enable", SpeakerPresetNativeValueType.Boolean, false));
                // The unsigned default type 0x80000000 must be boxed as uint, because Register
                // unboxes it with a uint cast.
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.type", SpeakerPresetNativeValueType.UInt32, 0x80000000));
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.flags", SpeakerPresetNativeValueType.Int32, 0));
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.frequencya", SpeakerPresetNativeValueType.Double, 1000.0, UnitMeasure.Hertz));
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.gaina", SpeakerPresetNativeValueType.Double, 0.0, UnitMeasure.Decibel));
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.slopea", SpeakerPresetNativeValueType.Double, 1.0, UnitMeasure.DecibelPerOctave));
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.frequencyb", SpeakerPresetNativeValueType.Double, 1000.0, UnitMeasure.Hertz));
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.gainb", SpeakerPresetNativeValueType.Double, 0.0, UnitMeasure.Decibel));
                OTHER_PROPERTIES.Add(Register($"layers.0.filters.{i}.slopeb", SpeakerPresetNativeValueType.Double, 1.0, UnitMeasure.DecibelPerOctave));
            }
        }

        /// <summary>
        /// Records the typed default value in NATIVE_PRESET and returns the key so it can be added
        /// to the property sets. The boxed default must match valueType exactly, or the unboxing
        /// cast throws.
        /// </summary>
        private static string Register(string key, SpeakerPresetNativeValueType valueType, object defaultValue, UnitMeasure? unitMeasure = null)
        {
            object castedDefaultValue = valueType switch
            {
                SpeakerPresetNativeValueType.String => (string)defaultValue,
                SpeakerPresetNativeValueType.Int32 => (int)(defaultValue ?? throw new InvalidOperationException($"Can't a {valueType} with a null value")),
                SpeakerPresetNativeValueType.Boolean => (bool)(defaultValue ?? throw new InvalidOperationException($"Can't a {valueType} with a null value")),
                SpeakerPresetNativeValueType.Double => (double)(defaultValue ?? throw new InvalidOperationException($"Can't a {valueType} with a null value")),
                SpeakerPresetNativeValueType.Byte => (byte)(defaultValue ?? throw new InvalidOperationException($"Can't a {valueType} with a null value")),
                SpeakerPresetNativeValueType.UInt32 => (uint)(defaultValue ?? throw new InvalidOperationException($"Can't a {valueType} with a null value")),
                SpeakerPresetNativeValueType.DoubleList => (IList<double>)(defaultValue ?? throw new InvalidOperationException($"Can't a {valueType} with a null value")),
                SpeakerPresetNativeValueType.Int16 => (short)(defaultValue ?? throw new InvalidOperationException($"Can't a {valueType} with a null value")),
                _ => throw new ArgumentOutOfRangeException(nameof(valueType), valueType, null)
            };
            // A key that is registered again replaces its earlier default.
            NATIVE_PRESET[key] = new SpeakerV2Common.PresetValue(valueType, castedDefaultValue, unitMeasure ?? UnitMeasure.None);

            return key;
        }

        /// <summary>
        /// Replaces the bad chars in the status dictionary.
        /// </summary>
        /// <param name="isImport">Specify if this text must be passed through import or export replace list.</param>
        /// <param name="statusDictionary">The status dictionary to modify</param>
        public static void ReplaceBadCharsInStatusDictionary(bool isImport, IDictionary<string, string> statusDictionary)
        {
            SpeakerV2Common.ReplaceBadCharsInStatusDictionary(m_badCharKeys, isImport, statusDictionary);
        }
    }

    /// <summary>
    /// Manages the read of data from a meq file providing the dictionary containing the device settings.
    /// </summary>
    public sealed class MeqReader : BaseSpkFileReader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeqReader"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="isPlainText">if set to <see langword="true"/> [is plain text].</param>
        public MeqReader(Stream stream, bool isPlainText) : base(stream, true, isPlainText, MeqCommon.HEADER_PROPERTIES, MeqCommon.OTHER_PROPERTIES)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeqReader"/> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isPlainText">if set to <see langword="true" /> [is plain text].</param>
        public MeqReader(string filePath, bool isPlainText) : base(filePath, isPlainText, MeqCommon.HEADER_PROPERTIES, MeqCommon.OTHER_PROPERTIES)
        {
        }

        /// <inheritdoc />
        /// <returns><see langword="true" /> if the value 'FILE_VERSION’ or a previous one is inside the read preset; otherwise <see langword="false" />.</returns>
        protected override bool ValidateData(Dictionary<string, string> data)
        {
            // Rejects a missing or non-numeric version and any version above FILE_VERSION.
            // Versions at or below FILE_VERSION, so 1 or lower, are accepted.
            if (!data.TryGetValue(MeqCommon.FILE_VERSION_KEY, out var versionString) || !int.TryParse(versionString, out var version) || version > MeqCommon.FILE_VERSION)
            {
                LogManager.WriteWarning("Manufacturer eq preset is invalid due to missing file version or a too new file version");
                return false;
            }

            // The import replacement is applied to the dictionary returned by TryRead.
            MeqCommon.ReplaceBadCharsInStatusDictionary(true, data);

            return true;
        }
    }

    /// <summary>
    /// Manages the write of data into a meq file providing an interface for writing presets.
    /// </summary>
    /// <seealso cref="BaseSpkFileWriter" />
    public sealed class MeqWriter : BaseSpkFileWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeqWriter"/> class.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        public MeqWriter(string path) : base(path, MeqCommon.HEADER_PROPERTIES, MeqCommon.OTHER_PROPERTIES)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeqWriter"/> class.
        /// </summary>
        /// <param name="destination">The destination.</param>
        public MeqWriter(Stream destination) : base(destination, false, MeqCommon.HEADER_PROPERTIES, MeqCommon.OTHER_PROPERTIES)
        {
        }

        /// <inheritdoc />
        protected override void PrepareToWrite(Dictionary<string, string> preset)
        {
            // The writer passes false, which applies the export replacement.
            MeqCommon.ReplaceBadCharsInStatusDictionary(false, preset);
        }
    }
}
