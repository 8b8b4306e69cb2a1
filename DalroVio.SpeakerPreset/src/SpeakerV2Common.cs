using DalroVio.Globalization;
using DalroVio.SpeakerPreset.Enums;
using System.Collections.Generic;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// Things shared by the speaker preset (.spk) file handling: typed preset values and the
    /// handling of values stored in double quotes.
    /// </summary>
    public static class SpeakerV2Common
    {
        /// <summary>
        /// A preset value with its native type and unit measure.
        /// </summary>
        public sealed record PresetValue(SpeakerPresetNativeValueType ValueType, object Value, UnitMeasure UnitMeasure);

        /// <summary>
        /// A status string both starts and ends with a double quote, e.g. "\"abc\"". A null input
        /// gives false.
        /// </summary>
        public static bool IsStatusString(string str) => str != null && str.StartsWith("\"") && str.EndsWith("\"");

        /// <summary>
        /// Strips one quote from each end of a status string: "\"abc\"" gives abc. Other strings,
        /// and null, come back unchanged.
        /// </summary>
        public static string Normalize(string str) => IsStatusString(str) ? str.Substring(1, str.Length - 2) : str;

        /// <summary>
        /// The most ways a speaker preset describes.
        /// </summary>
        public const int MAX_SPK_WAYS = 16;

        /// <summary>
        /// The default speaker configuration: every way index, space separated ("0 1 ... 15").
        /// </summary>
        public static readonly string MAX_DEFAULT_SPK_CONFIG = string.Join(" ", System.Linq.Enumerable.Range(0, MAX_SPK_WAYS));

        /// <summary>
        /// The file version key of a speaker preset.
        /// </summary>
        public const string FILE_VERSION_KEY = "FILE_VERSION";

        /// <summary>
        /// The newest speaker preset file version this code reads.
        /// </summary>
        public const int FILE_VERSION = 7;

        /// <summary>
        /// The template of a speaker preset: every key with its native type, default value and unit.
        /// </summary>
        public static readonly Dictionary<string, PresetValue> NATIVE_PRESET = new Dictionary<string, PresetValue>();

        /// <summary>
        /// The keys read from the header of the file.
        /// </summary>
        public static readonly HashSet<string> HEADER_PROPERTIES = new HashSet<string>();

        /// <summary>
        /// The keys read after the header.
        /// </summary>
        public static readonly HashSet<string> OTHER_PROPERTIES = new HashSet<string>();

        /// <summary>
        /// The keys holding free text, passed through the bad-char replacement.
        /// </summary>
        private static readonly List<string> m_badCharKeys = new List<string>();

        /// <summary>
        /// Registers the preset layout: the header, the image, the three manufacturer EQ layers, the
        /// 32 raised cosine filters, the harmonics, the pre-output line and the keys of each of the
        /// MAX_SPK_WAYS ways. Gains that the device takes in dB after a linear-to-dB conversion are
        /// linear here (neutral 1); other gains are dB (neutral 0).
        /// </summary>
        static SpeakerV2Common()
        {
            const SpeakerPresetNativeValueType S = SpeakerPresetNativeValueType.String, I = SpeakerPresetNativeValueType.Int32,
                B = SpeakerPresetNativeValueType.Boolean, D = SpeakerPresetNativeValueType.Double, U = SpeakerPresetNativeValueType.UInt32;
            void header(string key, SpeakerPresetNativeValueType type, object defaultValue) => HEADER_PROPERTIES.Add(Register(key, type, defaultValue));
            void other(string key, SpeakerPresetNativeValueType type, object defaultValue, UnitMeasure unitMeasure = null) => OTHER_PROPERTIES.Add(Register(key, type, defaultValue, unitMeasure));
            void text(HashSet<string> set, string key) { set.Add(Register(key, S, string.Empty)); m_badCharKeys.Add(key); }
            void locking(string root) { other(root + "lockingstateLocking", I, 0); other(root + "lockingstateCode", S, string.Empty); }
            // A shelving filter pair: the manufacturer EQ and raised cosine filters.
            void shelfFilter(string root)
            {
                other(root + "enable", B, false);
                other(root + "type", U, 0x80000000);
                other(root + "flags", I, 0);
                foreach (var side in new[] { "a", "b" })
                {
                    other(root + "frequency" + side, D, 1000.0, UnitMeasure.Hertz);
                    other(root + "gain" + side, D, 1.0, UnitMeasure.Linear);
                    other(root + "slope" + side, D, 1.0, UnitMeasure.DecibelPerOctave);
                }
            }
            // A parametric filter; its gain is linear (the helpers convert it to dB).
            void parametricFilter(string root)
            {
                other(root + "enable", B, false);
                other(root + "type", I, 0);
                other(root + "frequency", D, 1000.0, UnitMeasure.Hertz);
                other(root + "gain", D, 1.0, UnitMeasure.Linear);
                other(root + "q", D, 1.0);
                other(root + "slope", D, 1.0, UnitMeasure.DecibelPerOctave);
            }
            void crossover(string root)
            {
                other(root + "enable", B, false);
                other(root + "kind", I, 0);
                other(root + "alignment", I, 0);
                other(root + "frequency", D, 1000.0, UnitMeasure.Hertz);
                other(root + "slope", I, 0);
            }
            // An EQ block: FIR filter 0, crossovers 1 and lastFilter, parametric filters between.
            void eq(string root, int lastFilter)
            {
                locking(root);
                other(root + "gain", D, 0.0, UnitMeasure.Decibel);
                other(root + "delay", D, 0.0, UnitMeasure.Second);
                other(root + "polarity", B, false);
                other(root + "layers.0.enable", B, false);
                other(root + "layers.0.mode", I, 0);
                other(root + "layers.0.filters.0.enable", B, false);
                other(root + "layers.0.filters.0.samplingrate", I, 0);
                other(root + "layers.0.filters.0.taps", SpeakerPresetNativeValueType.DoubleList, System.Array.Empty<double>());
                other(root + "layers.0.filters.0.tapsnumber", I, 0);
                crossover(root + "layers.0.filters.1.");
                for (int i = 2; i < lastFilter; i++)
                {
                    parametricFilter($"{root}layers.0.filters.{i}.");
                }

                crossover($"{root}layers.0.filters.{lastFilter}.");
            }
            void dynamics(string root, UnitMeasure thresholdUnit, bool hasLocking = true)
            {
                if (hasLocking)
                {
                    locking(root);
                }

                other(root + "gain", D, 0.0, UnitMeasure.Decibel);
                other(root + "enable", B, false);
                other(root + "threshold", D, 0.0, thresholdUnit);
                other(root + "attacktime", D, 0.0, UnitMeasure.Second);
                other(root + "releasetime", D, 0.0, UnitMeasure.Second);
                other(root + "hold", D, 0.0, UnitMeasure.Second);
            }
            void monitor(string root, bool hasFrequency)
            {
                other(root + "enable", B, false);
                other(root + "lowth", D, 0.0);
                other(root + "highth", D, 0.0);
                if (hasFrequency)
                {
                    other(root + "frequency", D, 1000.0, UnitMeasure.Hertz);
                }
            }

            header(FILE_VERSION_KEY, I, FILE_VERSION);
            text(HEADER_PROPERTIES, "CREATED_BY");
            foreach (var key in new[] { "brandname", "familyname", "modelname", "speakerdescription", "applicationname", "WaysNames" })
            {
                text(HEADER_PROPERTIES, "speaker.0." + key);
            }

            header("speaker.0.WaysCount", I, 0);
            header("speaker.0.IsSnappable", B, false);
            header("speaker.0.SnapInfos", S, string.Empty);
            header("speaker.0.SpkVersion", S, string.Empty);
            // 1 is the preset type a preset without this key has.
            header("PresetType", I, 1);
            header("speaker.0.Manufacter", S, string.Empty);
            header("speaker.0.speakertype", I, 0);

            other("speaker.0.hizcapable", B, false);
            other("speaker.0.hpfilter", D, 0.0, UnitMeasure.Hertz);
            other("speaker.0.supportsdynamiccutoff", B, false);
            other("speaker.0.cutofffrequency", D, 0.0, UnitMeasure.Hertz);
            other("speaker.0.allowongarsalin", B, false);
            other("speaker.0.image.customimagename", S, string.Empty);
            other("speaker.0.image.customimagesize", I, 0);
            other("speaker.0.image.division", I, 0);
            other("speaker.0.image.improvetextreadability", B, false);
            other("speaker.0.image.opacity", D, 1.0);
            other("speaker.0.pilottoneblink.issupported", B, false);
            other("speaker.0.pilottoneblink.frequency", D, 1000.0, UnitMeasure.Hertz);
            other("speaker.0.pilottoneblink.gain", D, 0.0, UnitMeasure.Decibel);

            for (int layer = 0; layer < 3; layer++)
            {
                other($"speaker.0.meq.layers.{layer}.activecurve", S, string.Empty);
                other($"speaker.0.meq.layers.{layer}.defaultcurve", S, string.Empty);
                other($"speaker.0.meq.layers.{layer}.flatcurveavailable", B, false);
                for (int filter = 0; filter < 12; filter++)
                {
                    shelfFilter($"speaker.0.meq.layers.{layer}.filters.{filter}.");
                }
            }

            for (int filter = 0; filter < 32; filter++)
            {
                shelfFilter($"speaker.0.raisedcosineeq.layers.0.filters.{filter}.");
            }

            other("speaker.0.harmonics.dryoutenable", B, false);
            other("speaker.0.harmonics.drygain", D, 0.0, UnitMeasure.Decibel);
            foreach (var generator in new[] { "subharmonicgen", "harmonicgen" })
            {
                var root = $"speaker.0.harmonics.{generator}.";
                other(root + "enable", B, false);
                other(root + "gain", D, 0.0, UnitMeasure.Decibel);
                other(root + "lopassslope", I, 0);
                other(root + "frequencylopass", D, 1000.0, UnitMeasure.Hertz);
                other(root + "frequencyhighpass", D, 1000.0, UnitMeasure.Hertz);
                other(root + (generator == "harmonicgen" ? "mode" : "hipassslope"), I, 0);
            }

            const string preOut = "speaker.0.PreOut.lines.0.";
            other(preOut + "gain.gain", D, 0.0, UnitMeasure.Decibel);
            other(preOut + "polarity.polarity", B, false);
            other(preOut + "delay.delay", D, 0.0, UnitMeasure.Second);
            other(preOut + "delay.enable", B, false);
            other(preOut + "mute.mute", B, false);
            eq(preOut + "eq.", 10);

            for (int way = 0; way < MAX_SPK_WAYS; way++)
            {
                var root = $"speaker.0.WaysStauses.ways.{way}.";
                text(OTHER_PROPERTIES, root + "name");
                other(root + "state", I, 0);
                other(root + "ratedpower.power", D, 0.0, UnitMeasure.Watt);
                other(root + "ratedpower.impedance", D, 0.0, UnitMeasure.Ohm);
                for (int taps = 0; taps <= 4; taps++)
                {
                    other($"{root}ratedpower.tapses.{taps}.voltage", I, 0);
                    other($"{root}ratedpower.tapses.{taps}.taps", SpeakerPresetNativeValueType.DoubleList, System.Array.Empty<double>());
                }

                other(root + "speakerpresetcustomindex", I, 0);
                other(root + "liveimpedance.RefFrequency", D, 1000.0, UnitMeasure.Hertz);
                other(root + "liveimpedance.RefMagnitude", D, 0.0, UnitMeasure.Ohm);
                other(root + "liveimpedance.RefPhase", D, 0.0, UnitMeasure.Degrees);
                foreach (var alarm in new[] { "pilottonedetectionalarm.alarmthreshold", "pilottonedetectionimpedancealarm.alarmthreshold",
                    "singlefreqimpedencedetectionalarm.warningthreshold", "singlefreqimpedencedetectionalarm.alarmthreshold",
                    "nominalimpedencealarm.warningthreshold", "nominalimpedencealarm.alarmthreshold", "overcurrentalarm.alarmthreshold" })
                {
                    other(root + alarm, D, 0.0);
                }

                dynamics(root + "powerlimiter.", UnitMeasure.Watt);
                dynamics(root + "currentlimiter.", UnitMeasure.Ampere);
                dynamics(root + "currentclamp.", UnitMeasure.Ampere, false);
                dynamics(root + "cliplimiter.", UnitMeasure.Volt);
                other(root + "cliplimiter.flags", I, 0);
                dynamics(root + "thermallimiter.", UnitMeasure.Watt, false);
                foreach (var limiter in new[] { "voltagelimiter.", "peaklimiter." })
                {
                    dynamics(root + limiter, UnitMeasure.Volt);
                    other(root + limiter + "softknee.enable", B, false);
                    other(root + limiter + "softknee.threshold", D, 0.0, UnitMeasure.Volt);
                    parametricFilter(root + limiter + "eq.layers.0.filters.0.");
                    parametricFilter(root + limiter + "eq.layers.0.filters.1.");
                }

                locking(root + "dampingcontrol.");
                other(root + "dampingcontrol.dampingfactor", D, 0.0);
                other(root + "dampingcontrol.enable", B, false);
                other(root + "pilottonegenerator.enable", B, false);
                other(root + "pilottonegenerator.frequency", D, 1000.0, UnitMeasure.Hertz);
                other(root + "pilottonegenerator.amplitude", D, 0.0, UnitMeasure.Volt);
                monitor(root + "pilottone.", true);
                monitor(root + "loadmonitor.", true);
                monitor(root + "loaddetect.", false);
                other(root + "constrainedpredictivelimiter.enable", B, false);
                other(root + "mute.mute", B, false);
                other(root + "gain.gain", D, 0.0, UnitMeasure.Decibel);
                other(root + "polarity.polarity", B, false);
                other(root + "delay.delay", D, 0.0, UnitMeasure.Second);
                other(root + "delay.enable", B, false);
                eq(root + "eq.", 18);
                other(root + "auxgain.gain", D, 0.0, UnitMeasure.Decibel);
                other(root + "auxdelay.delay", D, 0.0, UnitMeasure.Second);
                other(root + "auxdelay.enable", B, false);
                locking(root + "dynamiceq.");
                for (int filter = 0; filter < 3; filter++)
                {
                    var filterRoot = $"{root}dynamiceq.layers.0.filters.{filter}.";
                    other(filterRoot + "enable", B, false);
                    other(filterRoot + "frequency", D, 1000.0, UnitMeasure.Hertz);
                    other(filterRoot + "type", I, 0);
                    other(filterRoot + "behavior", I, 0);
                    other(filterRoot + "gain", D, 1.0, UnitMeasure.Linear);
                    other(filterRoot + "insertpoint", I, 0);
                    other(filterRoot + "q", D, 1.0);
                    other(filterRoot + "ratio", D, 1.0);
                    other(filterRoot + "slope", D, 1.0, UnitMeasure.DecibelPerOctave);
                    other(filterRoot + "order", U, 0u);
                    other(filterRoot + "attacktime", D, 0.0, UnitMeasure.Second);
                    other(filterRoot + "releasetime", D, 0.0, UnitMeasure.Second);
                    other(filterRoot + "threshold", D, 0.0, UnitMeasure.Volt);
                }
            }
        }

        /// <summary>
        /// Records the typed default value in NATIVE_PRESET and returns the key. The boxed default
        /// must be of the native type (a uint for UInt32), or the unboxing cast throws.
        /// </summary>
        private static string Register(string key, SpeakerPresetNativeValueType valueType, object defaultValue, UnitMeasure unitMeasure = null)
        {
            object castedDefaultValue = valueType switch
            {
                SpeakerPresetNativeValueType.String => (string)defaultValue,
                SpeakerPresetNativeValueType.Int32 => (int)defaultValue,
                SpeakerPresetNativeValueType.Boolean => (bool)defaultValue,
                SpeakerPresetNativeValueType.Double => (double)defaultValue,
                SpeakerPresetNativeValueType.UInt32 => (uint)defaultValue,
                SpeakerPresetNativeValueType.DoubleList => (IList<double>)defaultValue,
                _ => throw new System.ArgumentOutOfRangeException(nameof(valueType), valueType, null)
            };
            NATIVE_PRESET[key] = new PresetValue(valueType, castedDefaultValue, unitMeasure ?? UnitMeasure.None);

            return key;
        }

        /// <summary>
        /// Passes the free text keys of a preset through the bad-char replacement.
        /// </summary>
        /// <param name="isImport">Specify if this text must be passed through import or export replace list.</param>
        /// <param name="statusDictionary">The status dictionary to modify</param>
        public static void ReplaceBadCharsInStatusDictionary(bool isImport, IDictionary<string, string> statusDictionary)
        {
            ReplaceBadCharsInStatusDictionary(m_badCharKeys, isImport, statusDictionary);
        }

        /// <summary>
        /// Characters that split the key=value;... text of status files and device names, written as
        /// Java-style unicode escapes.
        /// </summary>
        private static readonly char[] m_splitChars = { ';', '=', '"', '/', '\\', ':', '.', '|', '*', '?', '<', '>' };

        /// <summary>
        /// Writes each splitting character and each character outside printable ASCII as a
        /// Java-style unicode escape (\uXXXX), so the text survives the status format. With
        /// <paramref name="keepIpV4"/> an IPv4 address (its dots) is kept as it is.
        /// </summary>
        public static string ReplaceBadChars(string source, bool keepIpV4)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            if (keepIpV4 && System.Net.IPAddress.TryParse(source, out var address)
                && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                && source.Split('.').Length == 4)
            {
                return source;
            }

            var builder = new System.Text.StringBuilder(source.Length);
            foreach (char c in source)
            {
                if (c < 0x20 || c > 0x7E || System.Array.IndexOf(m_splitChars, c) >= 0)
                {
                    builder.Append("\\u").Append(((int)c).ToString("X4"));
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Passes the value of each present key through the bad-character rule and stores it quoted: an
        /// export escapes it (<see cref="ReplaceBadChars"/>), an import turns "*!" back into quotes and
        /// every \uXXXX escape back into its character.
        /// </summary>
        public static void ReplaceBadCharsInStatusDictionary(IEnumerable<string> keys, bool isImport, IDictionary<string, string> statusDictionary)
        {
            foreach (var key in keys)
            {
                if (!statusDictionary.TryGetValue(key, out var value))
                {
                    continue;
                }

                value = Normalize(isImport ? value.Replace("*!", "\"") : value);
                statusDictionary[key] = "\"" + (isImport ? System.Text.RegularExpressions.Regex.Replace(value, @"\\u([0-9A-Fa-f]{4})",
                    m => ((char)System.Convert.ToInt32(m.Groups[1].Value, 16)).ToString()) : ReplaceBadChars(value, false)) + "\"";
            }
        }

        /// <summary>
        /// Like TryGetValue, but strips one pair of surrounding quotes from a found value. On a
        /// miss, value is null and the result is false.
        /// </summary>
        public static bool TryGetNormalizedValue(this Dictionary<string, string> spk, string key, out string value)
        {
            if (!spk.TryGetValue(key, out value))
            {
                return false;
            }

            value = Normalize(value);
            return true;
        }
    }
}
