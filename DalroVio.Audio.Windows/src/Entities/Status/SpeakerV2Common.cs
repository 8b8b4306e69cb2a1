/*
 * Defines the key names, file constants and key sets for speaker presets, which are flat
 * string-to-string dictionaries with keys such as "speaker.0.brandname". The static constructor
 * runs once, before the class is first used, and builds three collections: the header keys, every
 * other known key (generated per MEQ layer, per filter and per way), and a private list of
 * free-text keys. DictionaryToSpeakerConfiguration reads the header keys of such a dictionary into
 * a SpeakerConfiguration and rebuilds its ways when their count differs. Normalize strips the
 * surrounding double quotes that mark a status string, and the bad-char helpers write values back
 * in quoted form. The manufacturer helpers read the manufacturer key to decide whether a preset
 * matches a given maker.
 */
using DalroVio.Audio.Common.Helper;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities.Windows.Speakers;
using Orientation = DalroVio.Graphics.Enums.Orientation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Entities.Status
{
    /// <summary>
    /// Static and made of extension methods, so its helpers can be called on Dictionary&lt;string,
    /// string&gt;, SpeakerConfiguration and RoutingConfiguration values.
    /// </summary>
    public static class SpeakerV2Common
    {
        /// <summary>
        /// Two file extensions and two context tags, one of each for the older format and for the
        /// V2 format.
        /// </summary>
        public const string FILE_EXTENSION = ".spk";
        public const string FILE_EXTENSION_V2 = ".spk2";
        public const string CONTEXT_TAG = "Speaker";
        public const string CONTEXT_TAG_V2 = "SpeakerV2";

        /// <summary>
        /// Header key that holds the file version; FILE_VERSION is the number paired with it.
        /// </summary>
        public const string FILE_VERSION_KEY = "FILE_VERSION";
        public const int FILE_VERSION = 7;
        public const string CREATED_BY_KEY = "CREATED_BY";
        /// <summary>
        /// Key read by GetManufacturerId. An empty or whitespace value there means the preset
        /// belongs to no maker. The spelling is part of the key text and must stay as it is for
        /// existing presets to match.
        /// </summary>
        public const string MANUFACTRER_KEY = "speaker.0.Manufacter";
        public const string BRAND_KEY_NAME = "brandname";
        /// <summary>
        /// Each *_KEY_NAME is the bare field name, and the matching *_KEY adds the "speaker.0."
        /// prefix, so both forms stay in step. Example: BRAND_KEY is "speaker.0.brandname".
        /// </summary>
        public const string BRAND_KEY = "speaker.0." + BRAND_KEY_NAME;
        public const string FAMILY_KEY_NAME = "familyname";
        public const string FAMILY_KEY = "speaker.0." + FAMILY_KEY_NAME;
        public const string MODEL_KEY_NAME = "modelname";
        public const string MODEL_KEY = "speaker.0." + MODEL_KEY_NAME;
        public const string DESCRIPTION_KEY_NAME = "speakerdescription";
        public const string DESCRIPTION_KEY = "speaker.0." + DESCRIPTION_KEY_NAME;
        /// <summary>
        /// WAYSCOUNT_KEY holds the way count as an integer. WAYSNAMES_KEY holds the way names
        /// joined by '|', and DictionaryToSpeakerConfiguration splits them back on that character.
        /// </summary>
        public const string WAYSCOUNT_KEY = "speaker.0.WaysCount";
        public const string WAYSNAMES_KEY = "speaker.0.WaysNames";
        public const string APPLICATION_KEY_NAME = "applicationname";
        public const string APPLICATION_KEY = "speaker.0." + APPLICATION_KEY_NAME;
        public const string SPEAKER_TYPE_KEY_NAME = "speakertype";
        public const string SPEAKER_TYPE_KEY = "speaker.0." + SPEAKER_TYPE_KEY_NAME;
        public const string ISSNAPPABLE_KEY = "speaker.0.IsSnappable";
        public const string SNAPINFOS_KEY = "speaker.0.SnapInfos";
        public const string SPK_VERSION_KEY = "speaker.0.SpkVersion";

        /// <summary>
        /// Optional keys. When HIZ_CAPABLE_KEY is present, only the value "1" counts as true.
        /// HP_FILTER_KEY is parsed as an invariant-culture double.
        /// </summary>
        public const string HIZ_CAPABLE_KEY = "speaker.0.hizcapable";
        public const string HP_FILTER_KEY = "speaker.0.hpfilter";

        /// <summary>
        /// Custom image keys. Of these, only the division key is read in this class; it is parsed
        /// as an int and cast to Orientation.
        /// </summary>
        public const string CUSTOM_IMAGE_NAME_KEY = "speaker.0.image.customimagename";
        public const string CUSTOM_IMAGE_SIZE_KEY = "speaker.0.image.customimagesize";
        public const string CUSTOM_IMAGE_DIVISION_KEY = "speaker.0.image.division";
        public const string CUSTOM_IMAGE_IMPROVETEXT_KEY = "speaker.0.image.improvetextreadability";
        public const string CUSTOM_IMAGE_OPACITY_KEY = "speaker.0.image.opacity";

        /// <summary>
        /// Unlike the other header keys, this one has no "speaker.0." prefix. When it is absent,
        /// DictionaryToSpeakerConfiguration uses "1".
        /// </summary>
        public const string PRESET_TYPE_KEY = "PresetType";
        /// <summary>
        /// {0} is the way index. For example, string.Format(RATEDPOWER_POWER_KEYFORMAT, 2) gives
        /// "speaker.0.WaysStauses.ways.2.ratedpower.power".
        /// </summary>
        public const string RATEDPOWER_KEYFORMAT = "speaker.0.WaysStauses.ways.{0}.ratedpower";
        /// <summary>
        /// Refers to CUSTOMINDEX_NAME, which is declared after it; C# constants may be used in any
        /// order as long as they do not refer to each other in a cycle. With index 3 this gives
        /// "speaker.0.WaysStauses.ways.3.speakerpresetcustomindex".
        /// </summary>
        public const string CUSTOMINDEX_KEYFORMAT = "speaker.0.WaysStauses.ways.{0}." + CUSTOMINDEX_NAME;
        public const string CUSTOMINDEX_NAME = "speakerpresetcustomindex";
        public const string RATEDPOWER_POWER_KEYFORMAT = RATEDPOWER_KEYFORMAT + ".power";
        public const string RATEDPOWER_IMPEDANCE_KEYFORMAT = RATEDPOWER_KEYFORMAT + ".impedance";
        public const string RATEDPOWER_TAPSES_KEYFORMAT_PREFIX = RATEDPOWER_KEYFORMAT + ".tapses";
        /// <summary>
        /// Adds a second placeholder {1} for the taps-set index. For example, format (1, 4) of the
        /// voltage variant gives "speaker.0.WaysStauses.ways.1.ratedpower.tapses.4.voltage".
        /// </summary>
        public const string RATEDPOWER_TAPSES_KEYFORMAT = RATEDPOWER_TAPSES_KEYFORMAT_PREFIX + ".{1}";
        public const string RATEDPOWER_TAPSES_VOLTAGE_KEYFORMAT = RATEDPOWER_TAPSES_KEYFORMAT + ".voltage";
        public const string RATEDPOWER_TAPSES_TAPS_KEYFORMAT = RATEDPOWER_TAPSES_KEYFORMAT + ".taps";

        /// <summary>
        /// {0} is the MEQ layer index. The static constructor fills it for layers 0 to 2.
        /// </summary>
        public const string MEQ_LAYER_KEYFORMAT = "speaker.0.meq.layers.{0}";
        public const string MEQ_LAYER_ACTIVECURVE_KEYFORMAT = MEQ_LAYER_KEYFORMAT + ".activecurve";
        public const string MEQ_LAYER_DEFAULTCURVE_KEYFORMAT = MEQ_LAYER_KEYFORMAT + ".defaultcurve";
        public const string MEQ_LAYER_FLATCURVEAVAILABLE_KEYFORMAT = MEQ_LAYER_KEYFORMAT + ".flatcurveavailable";

        /// <summary>
        /// Upper bound, inclusive, for the way count accepted by DictionaryToSpeakerConfiguration.
        /// It is also the number of ways for which per-way keys are generated (indices 0 to 15).
        /// </summary>
        public const int MAX_SPK_WAYS = 16;
        public const int MAX_AMPLI_OUT_WAYS = 8;

        /// <summary>
        /// Built in the static constructor by joining, with single spaces, whatever
        /// Int32Extensions.Enumerate yields for MAX_SPK_WAYS.
        /// </summary>
        public static readonly string MAX_DEFAULT_SPK_CONFIG;

        /// <summary>
        /// Top-level preset keys: file version, creator, names, way count and names, snapping,
        /// version, preset type, manufacturer, application and speaker type.
        /// </summary>
        public static readonly HashSet<string> HEADER_PROPERTIES;

        /// <summary>
        /// Every other known preset key. It starts with a few fixed keys, and the static
        /// constructor then adds the MEQ, harmonics, PreOut and per-way keys.
        /// </summary>
        public static readonly HashSet<string> OTHER_PROPERTIES;

        /// <summary>
        /// The order matters here: m_badCharKeys must be created before the per-way loop further
        /// down appends the way-name keys to it. Otherwise that Add would run on a null list.
        /// </summary>
        static SpeakerV2Common()
        {

            // Depends only on the MAX_SPK_WAYS constant, so it can be computed before the
            // collections below are built.
            MAX_DEFAULT_SPK_CONFIG = string.Join(" ", DalroVio.Extensions.Int32Extensions.Enumerate(MAX_SPK_WAYS));

            // A HashSet keeps each key once, so lookups in it are by exact string and take
            // constant time.
            HEADER_PROPERTIES = new HashSet<string>()
         {
          FILE_VERSION_KEY,
          FILE_VERSION_KEY,
          CREATED_BY_KEY,
          BRAND_KEY,
          FAMILY_KEY,
          MODEL_KEY,
          DESCRIPTION_KEY,
          WAYSCOUNT_KEY,
          ISSNAPPABLE_KEY,
          SNAPINFOS_KEY,
          SPK_VERSION_KEY,
          WAYSNAMES_KEY,
          PRESET_TYPE_KEY,
          MANUFACTRER_KEY,
          APPLICATION_KEY,
          SPEAKER_TYPE_KEY
         };

            // Keys whose values are free text. ReplaceBadCharsInStatusDictionary rewrites these by
            // default. "speaker.0.name" has no constant of its own, and the per-way name keys are
            // added in the loop below.
            m_badCharKeys = new List<string>()
         {
          CREATED_BY_KEY,
          DESCRIPTION_KEY,
          BRAND_KEY,
          FAMILY_KEY,
          MODEL_KEY,
          APPLICATION_KEY,
          "speaker.0.name",
          WAYSNAMES_KEY
         };

            // Initial members are the high-pass, Hi-Z and custom image keys. All generated keys
            // are appended after this.
            OTHER_PROPERTIES = new HashSet<string>
         {
          HIZ_CAPABLE_KEY,
          HP_FILTER_KEY,

          CUSTOM_IMAGE_NAME_KEY,
          CUSTOM_IMAGE_SIZE_KEY,
          CUSTOM_IMAGE_DIVISION_KEY,
          CUSTOM_IMAGE_IMPROVETEXT_KEY,
          CUSTOM_IMAGE_OPACITY_KEY
         };

            // Three MEQ layers. Each gets three layer keys plus 12 filters of 9 keys each, which
            // is 3 + 108 = 111 keys per layer and 333 in all.
            for (var meqLayer = 0; meqLayer < 3; meqLayer++)
            {
                OTHER_PROPERTIES.Add(string.Format(MEQ_LAYER_ACTIVECURVE_KEYFORMAT, meqLayer));
                OTHER_PROPERTIES.Add(string.Format(MEQ_LAYER_DEFAULTCURVE_KEYFORMAT, meqLayer));
                OTHER_PROPERTIES.Add(string.Format(MEQ_LAYER_FLATCURVEAVAILABLE_KEYFORMAT, meqLayer));
                // Each MEQ filter has an "a" and a "b" set of frequency, gain and slope, besides
                // enable, type and flags.
                for (var meqFilter = 0; meqFilter < 12; meqFilter++)
                {
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.enable", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.type", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.flags", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.frequencya", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.gaina", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.slopea", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.frequencyb", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.gainb", meqLayer, meqFilter));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.meq.layers.{0}.filters.{1}.slopeb", meqLayer, meqFilter));
                }
            }

            // Harmonics keys have no index, so they are added once.
            OTHER_PROPERTIES.Add("speaker.0.harmonics.dryoutenable");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.drygain");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.subharmonicgen.enable");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.subharmonicgen.lopassslope");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.subharmonicgen.gain");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.subharmonicgen.hipassslope");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.subharmonicgen.frequencylopass");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.subharmonicgen.frequencyhighpass");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.harmonicgen.enable");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.harmonicgen.lopassslope");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.harmonicgen.gain");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.harmonicgen.mode");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.harmonicgen.frequencylopass");
            OTHER_PROPERTIES.Add("speaker.0.harmonics.harmonicgen.frequencyhighpass");

            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.gain.gain");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.polarity.polarity");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.delay.delay");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.delay.enable");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.mute.mute");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.lockingstateLocking");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.lockingstateCode");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.gain");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.delay");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.polarity");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.enable");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.mode");
            // Filters 0 and 1 have their own field sets (sampling rate and taps, then kind and
            // alignment). Filters 2 to 9 share one six-field set, and filter 10 repeats the field
            // set of filter 1.
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.0.enable");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.0.samplingrate");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.0.taps");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.0.tapsnumber");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.1.enable");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.1.kind");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.1.alignment");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.1.frequency");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.1.slope");
            // The bounds are inclusive, giving filters 2 through 9: 8 filters with 6 keys each, so
            // 48 keys.
            for (var loop = 2; loop <= 9; loop++)
            {
                OTHER_PROPERTIES.Add($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{loop}.enable");
                OTHER_PROPERTIES.Add($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{loop}.type");
                OTHER_PROPERTIES.Add($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{loop}.frequency");
                OTHER_PROPERTIES.Add($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{loop}.gain");
                OTHER_PROPERTIES.Add($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{loop}.q");
                OTHER_PROPERTIES.Add($"speaker.0.PreOut.lines.0.eq.layers.0.filters.{loop}.slope");
            }
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.10.enable");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.10.kind");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.10.alignment");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.10.frequency");
            OTHER_PROPERTIES.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.10.slope");

            // Generates every per-way key for way indices 0 to 15. The key set therefore covers
            // the largest allowed preset, whatever the actual way count is.
            for (var loop = 0; loop < MAX_SPK_WAYS; loop++)
            {
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.name", loop));
                // Each way name is free text, so its key also joins the bad-char list. This gives
                // 16 extra entries after the 8 listed above.
                m_badCharKeys.Add($"speaker.0.WaysStauses.ways.{loop}.name");
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.state", loop));
                OTHER_PROPERTIES.Add(string.Format(RATEDPOWER_POWER_KEYFORMAT, loop));
                OTHER_PROPERTIES.Add(string.Format(RATEDPOWER_IMPEDANCE_KEYFORMAT, loop));
                // Inclusive bounds: taps sets 0 to 4, five per way, each with a voltage key and a
                // taps key.
                for (var rpt = 0; rpt <= 4; rpt++)
                {
                    OTHER_PROPERTIES.Add(string.Format(RATEDPOWER_TAPSES_VOLTAGE_KEYFORMAT, loop, rpt));
                    OTHER_PROPERTIES.Add(string.Format(RATEDPOWER_TAPSES_TAPS_KEYFORMAT, loop, rpt));
                }
                OTHER_PROPERTIES.Add(string.Format(CUSTOMINDEX_KEYFORMAT, loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.liveimpedance.RefFrequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.liveimpedance.RefMagnitude", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.liveimpedance.RefPhase", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottonedetectionalarm.alarmthreshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottonedetectionimpedancealarm.alarmthreshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.singlefreqimpedencedetectionalarm.warningthreshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.singlefreqimpedencedetectionalarm.alarmthreshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.nominalimpedencealarm.warningthreshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.nominalimpedencealarm.alarmthreshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.overcurrentalarm.alarmthreshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.lockingstateCode", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.attacktime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.releasetime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.powerlimiter.hold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.lockingstateCode", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.attacktime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.releasetime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentlimiter.hold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentclamp.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentclamp.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentclamp.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentclamp.attacktime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentclamp.releasetime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.currentclamp.hold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.lockingstateCode", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.attacktime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.releasetime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.flags", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.cliplimiter.hold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.thermallimiter.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.thermallimiter.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.thermallimiter.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.thermallimiter.attacktime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.thermallimiter.releasetime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.thermallimiter.hold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.lockingstateCode", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.attacktime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.releasetime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.hold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.softknee.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.softknee.threshold", loop));
                // The voltage and peak limiters each carry a small EQ, layer 0 filters 0 and 1,
                // with six fields per filter.
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.0.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.0.type", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.0.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.0.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.0.q", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.0.slope", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.1.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.1.type", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.1.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.1.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.1.q", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.voltagelimiter.eq.layers.0.filters.1.slope", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.lockingstateCode", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.attacktime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.releasetime", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.hold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.softknee.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.softknee.threshold", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.0.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.0.type", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.0.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.0.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.0.q", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.0.slope", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.1.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.1.type", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.1.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.1.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.1.q", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.peaklimiter.eq.layers.0.filters.1.slope", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dampingcontrol.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dampingcontrol.lockingstateCode", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dampingcontrol.dampingfactor", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dampingcontrol.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottonegenerator.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottonegenerator.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottonegenerator.amplitude", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottone.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottone.lowth", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottone.highth", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.pilottone.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.loadmonitor.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.loadmonitor.lowth", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.loadmonitor.highth", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.loadmonitor.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.loaddetect.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.loaddetect.lowth", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.loaddetect.highth", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.mute.mute", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.gain.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.polarity.polarity", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.delay.delay", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.delay.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.lockingstateCode", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.delay", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.polarity", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.mode", loop));
                // The per-way EQ follows the PreOut layout but is longer. Filters 0 and 1 have
                // their special field sets, filters 2 to 17 share the six-field set, and filter 18
                // mirrors filter 1, giving 19 filters.
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.0.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.0.samplingrate", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.0.taps", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.0.tapsnumber", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.1.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.1.kind", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.1.alignment", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.1.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.1.slope", loop));
                // The inclusive range 2 to 17 gives 16 filters times 6 keys, so 96 keys per way.
                for (var filLoop = 2; filLoop <= 17; filLoop++)
                {
                    OTHER_PROPERTIES.Add($"speaker.0.WaysStauses.ways.{loop}.eq.layers.0.filters.{filLoop}.enable");
                    OTHER_PROPERTIES.Add($"speaker.0.WaysStauses.ways.{loop}.eq.layers.0.filters.{filLoop}.type");
                    OTHER_PROPERTIES.Add($"speaker.0.WaysStauses.ways.{loop}.eq.layers.0.filters.{filLoop}.frequency");
                    OTHER_PROPERTIES.Add($"speaker.0.WaysStauses.ways.{loop}.eq.layers.0.filters.{filLoop}.gain");
                    OTHER_PROPERTIES.Add($"speaker.0.WaysStauses.ways.{loop}.eq.layers.0.filters.{filLoop}.q");
                    OTHER_PROPERTIES.Add($"speaker.0.WaysStauses.ways.{loop}.eq.layers.0.filters.{filLoop}.slope");
                }
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.18.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.18.kind", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.18.alignment", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.18.frequency", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.eq.layers.0.filters.18.slope", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.auxgain.gain", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.auxdelay.delay", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.auxdelay.enable", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.lockingstateLocking", loop));
                OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.lockingstateCode", loop));
                // Three dynamic EQ filters per way, each with 13 keys.
                for (var deqLoop = 0; deqLoop < 3; deqLoop++)
                {
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.enable", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.frequency", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.type", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.behavior", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.gain", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.insertpoint", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.q", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.ratio", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.slope", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.order", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.attacktime", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.releasetime", loop, deqLoop));
                    OTHER_PROPERTIES.Add(string.Format("speaker.0.WaysStauses.ways.{0}.dynamiceq.layers.0.filters.{1}.threshold", loop, deqLoop));
                }
            }
        }

        /// <summary>
        /// Builds a SpeakerConfiguration from a preset dictionary. A null dictionary gives null.
        /// The brand, family, model, application, description, speaker type, way count and way
        /// names keys are read with the indexer, so a missing one throws KeyNotFoundException. A
        /// non-numeric value in an int.Parse field throws FormatException. The preset type, image
        /// division, Hi-Z, high-pass and custom index keys are optional.
        /// </summary>
        public static SpeakerConfiguration DictionaryToSpeakerConfiguration(this Dictionary<string, string> speakerPreset)
        {

            if (speakerPreset == null)
            {
                return null;
            }

            // Each text value goes through Normalize, so a stored "\"Acme\"" becomes Acme. The
            // speaker type is parsed with int.Parse and cast, so any integer is accepted even if
            // the enum has no such member.
            SpeakerConfiguration speakerConfig = new SpeakerConfiguration(0)
            {
                SpeakerPreset = speakerPreset,
                BrandName = Normalize(speakerPreset[BRAND_KEY]),
                FamilyName = Normalize(speakerPreset[FAMILY_KEY]),
                ModelName = Normalize(speakerPreset[MODEL_KEY]),
                ApplicationName = Normalize(speakerPreset[APPLICATION_KEY]),
                Description = Normalize(speakerPreset[DESCRIPTION_KEY]),
                PresetType = speakerPreset.ContainsKey(PRESET_TYPE_KEY) ? Normalize(speakerPreset[PRESET_TYPE_KEY]) : "1",
                SpeakerType = (SpeakerModelType)int.Parse(Normalize(speakerPreset[SPEAKER_TYPE_KEY]))
            };

            // Without this key, the image division keeps whatever value the SpeakerConfiguration
            // constructor set.
            if (speakerPreset.ContainsKey(CUSTOM_IMAGE_DIVISION_KEY))
            {
                speakerConfig.Image.Division = (Orientation)int.Parse(Normalize(speakerPreset[CUSTOM_IMAGE_DIVISION_KEY]));
            }

            if (speakerPreset.ContainsKey(HIZ_CAPABLE_KEY))
            {
                // Only the exact normalized text "1" sets true. "0", "true" or any other value
                // gives false.
                speakerConfig.HiZCapable = Normalize(speakerPreset[HIZ_CAPABLE_KEY]) == "1";
            }

            if (speakerPreset.ContainsKey(HP_FILTER_KEY))
            {
                // Invariant culture makes "80.5" parse the same on every machine locale; a comma
                // decimal such as "80,5" would not parse as 80.5.
                speakerConfig.HPFilter = double.Parse(Normalize(speakerPreset[HP_FILTER_KEY]), System.Globalization.CultureInfo.InvariantCulture);
            }

            // The check allows 0 to 16 inclusive. For example, 17 or -1 throws a FormatException
            // that names the range.
            var waysCount = int.Parse(Normalize(speakerPreset[WAYSCOUNT_KEY]));
            if (waysCount < 0 || waysCount > MAX_SPK_WAYS)
            {
                throw new FormatException($"Ways count {waysCount} is outside the range 0..{MAX_SPK_WAYS}.");
            }

            // Example: "\"Low|High\"" normalizes to "Low|High" and splits into ["Low", "High"].
            // Extra names beyond the way count are ignored, and too few throw. An empty value
            // splits into one empty entry, so counts 0 and 1 pass this check.
            var waysNames = Normalize(speakerPreset[WAYSNAMES_KEY]).Split('|');
            if (waysNames.Length < waysCount)
            {
                throw new FormatException($"Ways names hold {waysNames.Length} entries, {waysCount} expected.");
            }

            // Ways are rebuilt only when the count differs. When it already matches, the existing
            // way objects are kept and only renamed below.
            if (speakerConfig.Ways.Count != waysCount)
            {
                var maxWayIndex = 0;

                // The property pattern matches only a non-null Parent. Without a parent, way
                // indices start at 0.
                if (speakerConfig.Parent is { } config)
                {
                    // New way indices continue after the highest way index among the parent's
                    // speakers with a lower Index. Example: if earlier speakers use way indices 0
                    // to 3, maxWayIndex is 4 and two new ways get 4 and 5.
                    var speakers = config.Speakers.Where(x => x.Index < speakerConfig.Index).ToList();
                    maxWayIndex = speakers.Any() ? speakers.Max(x => x.Ways.Max(y => y.Index)) + 1 : 0;
                }

                var newWays = new List<WayConfiguration>();

                for (int i = 0; i < waysCount; i++)
                {
                    newWays.Add(speakerConfig.InitValidWay(i + maxWayIndex));
                }

                // ToList passes a separate list, so RemoveWays is not handed the same collection
                // it changes.
                speakerConfig.RemoveWays(speakerConfig.Ways.ToList()); // this is to avoid dictionary keys collision in AddWays output
                speakerConfig.AddWays(newWays);
            }

            // Ways are matched by list position. Way i gets the i-th name, trimmed, and reads its
            // custom index from the key built with i, not with the way's own Index.
            for (var i = 0; i < waysCount; ++i)
            {
                var way = speakerConfig.Ways[i];

                way.Name = waysNames[i].Trim();

                // The custom index is optional per way. When present, it is unquoted and parsed
                // with int.Parse.
                if (speakerPreset.TryGetValue(string.Format(CUSTOMINDEX_KEYFORMAT, i), out string customIndex))
                {
                    way.CustomIndex = int.Parse(Normalize(customIndex));
                }
            }

            return speakerConfig;
        }

        /// <summary>
        /// Returns the first non-empty manufacturer id among the speakers, in their order. When
        /// there is none, FirstOrDefault yields null and ?? turns it into "".
        /// </summary>
        public static string GetManufacturerId(this RoutingConfiguration config)
        {
            return config.Speakers
                .Select(s => s.GetManufacturerId())
                .FirstOrDefault(x => x != "") ?? "";
        }

        /// <summary>
        /// Returns the manufacturer id stored in this speaker's preset, or "" when there is no
        /// preset, no key, or a blank value. The value is returned as stored, without Normalize.
        /// </summary>
        public static string GetManufacturerId(this SpeakerConfiguration config)
        {
            var preset = config.SpeakerPreset;

            if (preset == null)
            {
                return "";
            }

            if (preset.TryGetValue(MANUFACTRER_KEY, out string manufacturerId) && !string.IsNullOrWhiteSpace(manufacturerId))
            {
                return manufacturerId;
            }

            return "";
        }

        /// <summary>
        /// True when the preset may be loaded on speakers of the maker <paramref name="manufacturerId"/>: a preset
        /// with no maker id is valid for every maker, one with a maker id only for that maker.
        /// </summary>
        public static bool IsValidForManufacturer(this RoutingConfiguration config, string manufacturerId)
        {
            // A null manufacturerId is compared as "". Example: with preset id "" any maker
            // passes, and with preset id "X" only "X" passes.
            var presetManufacturerId = config.GetManufacturerId();
            return presetManufacturerId == "" || presetManufacturerId == (manufacturerId ?? "");
        }

        /// <summary>
        /// The same rule as the RoutingConfiguration overload, applied to one speaker's preset
        /// alone.
        /// </summary>
        public static bool IsValidForManufacturer(this SpeakerConfiguration config, string manufacturerId)
        {
            var presetManufacturerId = config.GetManufacturerId();
            return presetManufacturerId == "" || presetManufacturerId == (manufacturerId ?? "");
        }

        /// <summary>
        /// Never throws on bad input: a null dictionary, a missing key or non-numeric text all give
        /// Unknown. Unlike DictionaryToSpeakerConfiguration, it parses the raw value without
        /// Normalize, so a quoted "\"3\"" fails TryParse and gives Unknown.
        /// </summary>
        public static SpeakerModelType GetSpeakerModelType(Dictionary<string, string> speakerPreset)
        {
            if (speakerPreset == null ||
             !speakerPreset.ContainsKey(SPEAKER_TYPE_KEY))
            {
                return SpeakerModelType.Unknown;
            }
            if (int.TryParse(speakerPreset[SPEAKER_TYPE_KEY], out int result))
            {
                return (SpeakerModelType)result;
            }
            return SpeakerModelType.Unknown;
        }

        /// <summary>
        /// A status string is a non-null value that both starts and ends with a double quote. For
        /// example, "\"abc\"" is true, while "abc" and null are false.
        /// </summary>
        public static bool IsStatusString(string str) => str != null && str.StartsWith("\"") && str.EndsWith("\"");

        /// <summary>
        /// Removes exactly one outer pair of quotes: "\"abc\"" becomes abc, and "\"\"x\"\"" becomes
        /// "\"x\"". Unquoted values and null are returned unchanged.
        /// </summary>
        public static string Normalize(string str) => IsStatusString(str) ? str.Substring(1, str.Length - 2) : str;

        /// <summary>
        /// Free-text keys filled by the static constructor: eight fixed keys plus one name key for
        /// each of the 16 ways.
        /// </summary>
        private static readonly List<string> m_badCharKeys;

        /// <summary>
        /// Default entry point that runs the replacement over the built-in free-text key list.
        /// </summary>
        public static void ReplaceBadCharsInStatusDictionary(bool isImport, IDictionary<string, string> statusDictionary) => ReplaceBadCharsInStatusDictionary(m_badCharKeys, isImport, statusDictionary);

        /// <summary>
        /// Applies the single-key overload to each key in turn. Keys absent from the dictionary are
        /// skipped there.
        /// </summary>
        public static void ReplaceBadCharsInStatusDictionary(IEnumerable<string> keys, bool isImport, IDictionary<string, string> statusDictionary)
        {
            foreach (var key in keys)
            {
                ReplaceBadCharsInStatusDictionary(key, isImport, statusDictionary);
            }
        }

        /// <summary>
        /// Rewrites one value in place and does nothing if the key is missing. On import, each "*!"
        /// first becomes a double quote, so "*!Low*!" turns into "\"Low\"". Normalize then strips
        /// the outer quotes, and BaseDeviceToAmpliConversionHelper.ReplaceBadChars converts the
        /// text in the direction set by isImport.
        /// </summary>
        public static void ReplaceBadCharsInStatusDictionary(string key, bool isImport, IDictionary<string, string> statusDictionary)
        {
            if (!statusDictionary.TryGetValue(key, out var value))
            {
                return;
            }

            if (isImport)
            {
                value = value.Replace("*!", "\"");
            }
            value = Normalize(value);
            var replaced = BaseDeviceToAmpliConversionHelper.ReplaceBadChars(value, isImport);
            // The result is always written back wrapped in quotes, whether or not the input was
            // quoted. Later reads therefore need Normalize.
            statusDictionary[key] = "\"" + replaced + "\"";
        }

        /// <summary>
        /// Like TryGetValue, but a found value is unquoted with Normalize. When the key is absent,
        /// it returns false and value is null.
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
