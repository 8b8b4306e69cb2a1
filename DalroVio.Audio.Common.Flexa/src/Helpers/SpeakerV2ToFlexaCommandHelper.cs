/*
 * Turns a speaker preset, given as text key/value pairs, into one command tree that writes those
 * values to a device under its own key naming. GenerateCommandForSpeakerPreset first types each
 * value against the native preset template, trimmed to the preset's way count. It then drops the
 * ignored preset keys, purges features the target does not support, and hands the result to
 * generateCommand. That method renames each key with presetKeyToFlexaKey, shifts speaker and way
 * indices for a later speaker slot or for bridged ways, converts the values listed in the
 * converter table, and builds one typed set command per key. Lock keys are diverted to
 * getLockingSpecialAction, and those commands follow the batch of value commands; the static
 * tables are filled once and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common._Amplifier.Commands;
using DalroVio.Audio.Common.Commands;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.SpeakerPreset;
using DalroVio.SpeakerPreset.Enums;
using System.Globalization;

namespace DalroVio.Audio.Common.Flexa.Helpers
{
    public static class SpeakerV2ToFlexaCommandHelper
    {
        /// <summary>
        /// dict containig key:firmware values that need to be converted
        /// </summary>
        private static readonly Dictionary<string, Func<object, object>> m_firmwareValueConverters;

        /// <summary>
        /// un-mappable keys that need to be ignored
        /// </summary>
        private static readonly HashSet<string> m_ignoreFlexaKeys;

        /// <summary>
        /// Some debug flexa keys are present in the preset. Keys are unmappable and need to be removed.
        /// </summary>
        private static readonly HashSet<string> m_ignorePresetKeys;

        /// <summary>
        /// custom functions to be invoked for certain keys when creating the flexa command
        /// </summary>
        private delegate Command getSpecialAction(
            Dictionary<string, SpeakerV2Common.PresetValue> flexaValues,
            string flexaKey,
            SpeakerV2Common.PresetValue value);

        /// <summary>
        /// keys/object are custom actions for specified keys
        /// </summary>
        private static readonly Dictionary<string, getSpecialAction> m_specialActions;

        /// <summary>
        /// Fills all four lookup tables for way and line indices 0 to 15. Keys are exact strings,
        /// so an index outside that range or any other spelling matches nothing.
        /// </summary>
        static SpeakerV2ToFlexaCommandHelper()
        {
            // Keys here are flexa keys as they look after renaming and index remapping in
            // generateCommand, so they are matched on the target slot, not on the preset's own
            // indices. Each index gets 238 entries: 4 limiter gains, 6 dynamic EQ entries, 8
            // output line gains, 108 MEQ entries, 96 raised cosine entries and 16 way EQ gains.
            m_firmwareValueConverters = new Dictionary<string, Func<object, object>>();
            for (var i = 0; i < 16;i++)
            {
                m_firmwareValueConverters.Add($"flexa.ways.{i}.peaklimiter.eq.layers.0.filters.0.gain", convertLinearToDb);
                m_firmwareValueConverters.Add($"flexa.ways.{i}.peaklimiter.eq.layers.0.filters.1.gain", convertLinearToDb);

                m_firmwareValueConverters.Add($"flexa.ways.{i}.voltagelimiter.eq.layers.0.filters.0.gain", convertLinearToDb);
                m_firmwareValueConverters.Add($"flexa.ways.{i}.voltagelimiter.eq.layers.0.filters.1.gain", convertLinearToDb);

                // Dynamic EQ filters 0 to 2: gain goes through the dB conversion and order through
                // the unsigned-to-signed reinterpretation.
                for (var j = 0; j < 3; j++)
                {
                    m_firmwareValueConverters.Add($"flexa.ways.{i}.dynamiceq.layers.0.filters.{j}.gain", convertLinearToDb);
                    m_firmwareValueConverters.Add($"flexa.ways.{i}.dynamiceq.layers.0.filters.{j}.order", convertUInt32ToInt32);
                }

                // Filters 2 to 9 only; filters 0 and 1 of these lines get no gain conversion.
                for (var j = 2; j <= 9; j++)
                {
                    m_firmwareValueConverters.Add($"flexa.preoutputprocess.lines.{i}.eq.layers.0.filters.{j}.gain", convertLinearToDb);
                }

                // Per-speaker MEQ: 3 layers of 12 filters, each with a type and two gains.
                for(var j = 0; j < 3; j++)
                {
                    for(var k = 0; k < 12; k++)
                    {
                        m_firmwareValueConverters.Add($"flexa.internalrouting.speaker.{i}.meq.layers.{j}.filters.{k}.type", convertUInt32ToInt32);
                        m_firmwareValueConverters.Add($"flexa.internalrouting.speaker.{i}.meq.layers.{j}.filters.{k}.gaina", convertLinearToDb);
                        m_firmwareValueConverters.Add($"flexa.internalrouting.speaker.{i}.meq.layers.{j}.filters.{k}.gainb", convertLinearToDb);
                    }
                }

                for (var j = 0; j < 32; j++)
                {
                    m_firmwareValueConverters.Add($"flexa.internalrouting.speaker.{i}.raisedcosineeq.layers.0.filters.{j}.type", convertUInt32ToInt32);
                    m_firmwareValueConverters.Add($"flexa.internalrouting.speaker.{i}.raisedcosineeq.layers.0.filters.{j}.gaina", convertLinearToDb);
                    m_firmwareValueConverters.Add($"flexa.internalrouting.speaker.{i}.raisedcosineeq.layers.0.filters.{j}.gainb", convertLinearToDb);
                }

                // Way EQ filters 2 through 17, again leaving filters 0 and 1 without conversion.
                for (var j = 2; j <= 17; j++)
                {
                    m_firmwareValueConverters.Add($"flexa.ways.{i}.eq.layers.0.filters.{j}.gain", convertLinearToDb);
                }
            }

            // These keys are in preset format, before presetKeyToFlexaKey renames them.
            // GenerateCommandForSpeakerPreset checks them both for keys present in the input and
            // for keys that only came from the native template.
            m_ignorePresetKeys = new HashSet<string>
            {
                "FILE_VERSION",
                "CREATED_BY",
                "speaker.0.IsSnappable",
                "speaker.0.SnapInfos",
                "speaker.0.SpkVersion",
                "speaker.0.WaysNames",
                "speaker.0.Manufacter",
                "speaker.0.hizcapable",
                "speaker.0.hpfilter",
                "speaker.0.supportsdynamiccutoff",
                "speaker.0.cutofffrequency",
                "speaker.0.allowongarsalin",
                "speaker.0.image.customimagename",
                "speaker.0.image.customimagesize",
                "speaker.0.image.division",
                "speaker.0.image.improvetextreadability",
                "speaker.0.image.opacity",
                "speaker.0.pilottoneblink.frequency",
                "speaker.0.pilottoneblink.issupported",
                "speaker.0.pilottoneblink.gain",
            };

            // Three MEQ layers, the same three that get converters above.
            for (var i = 0; i < 3; i++)
            {
                m_ignorePresetKeys.Add($"speaker.0.meq.layers.{i}.defaultcurve");
                m_ignorePresetKeys.Add($"speaker.0.meq.layers.{i}.flatcurveavailable");
            }

            m_ignorePresetKeys.Add("speaker.0.PreOut.lines.0.eq.layers.0.mode");
            m_ignorePresetKeys.Add("speaker.0.PreOut.lines.0.eq.layers.0.filters.0.samplingrate");

            // Per-way status entries for ways 0 to 15, including five ratedpower taps per way.
            for (var i = 0; i < 16;i++)
            {
                for (var j = 0; j < 5; j++)
                {
                    m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.ratedpower.tapses.{j}.voltage");
                    m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.ratedpower.tapses.{j}.taps");
                }

                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.speakerpresetcustomindex");

                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.liveimpedance.RefFrequency");
                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.liveimpedance.RefMagnitude");
                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.liveimpedance.RefPhase");
                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.ratedpower.power");
                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.ratedpower.impedance");

                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.eq.layers.0.mode");
                m_ignorePresetKeys.Add($"speaker.0.WaysStauses.ways.{i}.eq.layers.0.filters.0.samplingrate");
            }

            // Lock code keys get no command of their own; getLockingSpecialAction reads them from
            // the full value map and folds them into the lock command of the matching
            // lockingstateLocking key.
            m_ignoreFlexaKeys = new HashSet<string>();
            for (var i = 0; i < 16;i++)
            {
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.powerlimiter.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.currentlimiter.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.cliplimiter.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.voltagelimiter.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.peaklimiter.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.dampingcontrol.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.dynamiceq.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.ways.{i}.eq.lockingstateCode");
                m_ignoreFlexaKeys.Add($"flexa.preoutputprocess.lines.{i}.eq.lockingstateCode");
            }

            // Each lockingstateLocking key here pairs with a lockingstateCode key in
            // m_ignoreFlexaKeys, covering the same nine sections per index.
            m_specialActions = new Dictionary<string, getSpecialAction>();
            for (var i = 0; i < 16;i++)
            {
                m_specialActions.Add($"flexa.ways.{i}.powerlimiter.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.ways.{i}.currentlimiter.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.ways.{i}.cliplimiter.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.ways.{i}.voltagelimiter.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.ways.{i}.peaklimiter.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.ways.{i}.dampingcontrol.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.ways.{i}.dynamiceq.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.ways.{i}.eq.lockingstateLocking", getLockingSpecialAction);
                m_specialActions.Add($"flexa.preoutputprocess.lines.{i}.eq.lockingstateLocking", getLockingSpecialAction);
            }
        }

        /// <summary>
        /// converts the preset linear gain to the flexa value
        /// </summary>
        /// <param name="linear"></param>
        private static object convertLinearToDb(object linear) => ConversionHelper.LinearToDB(linear.ConvertTo<double>());

        /// <summary>
        /// Unboxes, so the boxed value must be exactly a uint, or an InvalidCastException follows.
        /// The cast keeps the bits: in an unchecked context 4294967295 becomes -1, while 7 stays 7.
        /// </summary>
        private static object convertUInt32ToInt32(object uintValue) => (int)(uint)uintValue;

        /// <summary>
        /// create the command able to write the preset to the speaker
        /// </summary>
        private static Command generateCommand(Dictionary<string, SpeakerV2Common.PresetValue> presetValues,
            int speakerIdx,
            bool[] bridge)
        {
            // Values keyed by final flexa key; Add below throws ArgumentException if two preset
            // keys end up on the same flexa key.
            var flexaValues = new Dictionary<string, SpeakerV2Common.PresetValue>();
            // Substring rewrites applied in list order to every key. The list stays empty for
            // speaker 0 with no bridged ways, so keys are then only renamed.
            var replaces = new List<(string presetKeyPart, string flexaKeyPart)>();

            // The bridge count both triggers remapping and offsets way indices, and the loop below
            // decrements it as bridged slots are passed.
            var bridgeCounter = bridge.Count(x => x);

            MultiCommand cmdForValues;
            List<Command> cmdsAfterMultiCommand;
            if (speakerIdx > 0 || bridgeCounter > 0)
            {
                // this preset is not for the first speaker, think a 3 ways in the 2nd speaker. It is the same as a 3 ways for the 1st speaker
                // but with this if path, you must create a new preset content remapping the keys to the new speaker index
                // there are also bridges options. In your instance, the second speaker could have the first way bridged, now you need to map the keys to the third way
                if (speakerIdx > 0)
                {
                    replaces.Add(("flexa.internalrouting.speaker.0.",$"flexa.internalrouting.speaker.{speakerIdx}."));
                    replaces.Add(("flexa.preoutputprocess.lines.0.", $"flexa.preoutputprocess.lines.{speakerIdx}."));
                }

                // Walks from way 15 down to 0. A way first targets i + speakerIdx + the bridges
                // not yet passed; if that slot is bridged, one bridge is used up and the way moves
                // back by one. With speakerIdx 0 and bridge [false,false,true], way 2 goes to 3.
                // Way 1 first gets 2, which is bridged, so it lands on 1 and the count drops to 0,
                // and way 0 stays on 0.
                for (var i = 15; i >= 0; i--)
                {
                    var flexaIdx = i + speakerIdx + bridgeCounter;

                    // ElementAtOrDefault yields false past the end of the array, so targets beyond
                    // it count as not bridged.
                    if (bridge.ElementAtOrDefault(flexaIdx))
                    {
                        bridgeCounter--;
                        flexaIdx--;
                    }

                    // The trailing dot keeps "flexa.ways.1." from matching "flexa.ways.10.".
                    // Because rules run from the highest index down, a key moved to a higher way
                    // is not hit again by that way's rule, which came earlier in the list.
                    replaces.Add(($"flexa.ways.{i}.", $"flexa.ways.{flexaIdx}."));
                }
            }

            foreach (var (presetKey, presetObj) in presetValues)
            {
                // Rename first, because the replace rules are written in flexa form.
                var flexaKey = presetKeyToFlexaKey(presetKey);

                if(replaces.Count > 0)
                {
                    foreach(var (presetKeyPart, flexaKeyPart) in replaces)
                    {
                        flexaKey = flexaKey.Replace(presetKeyPart, flexaKeyPart);
                    }
                }

                flexaValues.Add(flexaKey, presetObj);
            }

            // One MultiCommand collects every plain value write; its name is "mc-" plus the local
            // time to the millisecond.
            cmdForValues = new MultiCommand("mc-" + DateTime.Now.ToString("yyyyMMddHHmmss.fff"));
            cmdsAfterMultiCommand = new List<Command>();
            foreach (var (flexaKey, value) in flexaValues)
            {
                if(m_ignoreFlexaKeys.Contains(flexaKey))
                {
                    continue;
                }

                // Lock state keys become separate commands queued after the MultiCommand. The
                // action gets the whole map so it can read the sibling code key.
                if(m_specialActions.TryGetValue(flexaKey, out var action))
                {
                    cmdsAfterMultiCommand.Add(action(flexaValues, flexaKey, value));
                    continue;
                }

                var flexaValue = value.Value;
                // The lookup uses the remapped key, so a way shifted beyond index 15 matches no
                // converter and is sent as typed.
                if (m_firmwareValueConverters.TryGetValue(flexaKey, out var convertFunc))
                {
                    // Runs outside the try below, so an exception from a converter, such as a
                    // non-uint value for an order key, leaves generateCommand instead of being
                    // logged.
                    flexaValue = convertFunc(flexaValue);
                }

                Command cmd = null;
                try
                {
                    // The value's runtime type chooses the command. Byte and short widen into
                    // SetIntValue, and null becomes a SetStringValue carrying null. The
                    // List<double> built for DOUBLE_ARRAY matches IEnumerable<double>, and any
                    // other type throws into the catch.
                    cmd = flexaValue switch
                    {
                        string strValue => new SetStringValue(strValue, flexaKey),
                        null => new SetStringValue(null, flexaKey),
                        int intValue => new SetIntValue(intValue, flexaKey),
                        bool boolValue => new SetEnable(boolValue, flexaKey),
                        double doubleValue => new SetDoubleValue(doubleValue, flexaKey),
                        byte byteValue => new SetIntValue(byteValue, flexaKey),
                        uint uintValue => new SetUIntValue(uintValue, flexaKey),
                        IEnumerable<double> doubleValues => new SetDoubleArrayValue(doubleValues, flexaKey),
                        short shortValue => new SetIntValue(shortValue, flexaKey),
                        _ => throw new ArgumentOutOfRangeException($"ValueType {flexaValue?.GetType()} not valid")
                    };
                }
                catch (Exception ex)
                {
                    // Logged and not rethrown, so the loop carries on with the remaining keys.
                    ex.LogAsError($"Exception while converting key '{flexaKey}' to a command");
                }

                cmdForValues.AddCommand(cmd);
            }

            // Prepend puts the value batch first in the array, ahead of every lock command.
            var cmds = cmdsAfterMultiCommand.Prepend(cmdForValues).ToArray();

            return new AggregatedCommand(cmds);
        }

        /// <summary>
        /// Builds a typed template from SpeakerV2Common.NATIVE_PRESET, leaving out ways from
        /// wayCount upward, plus two extra entries.
        /// </summary>
        private static Dictionary<string, SpeakerV2Common.PresetValue> getEmptyPresetValues(int wayCount = 16)
        {
            var waysKeyStart = "speaker.0.WaysStauses.ways.";
            // Range(wayCount, 16) yields wayCount to wayCount+15, so with wayCount 3 the excluded
            // prefixes are ways.3 through ways.18. The default of 16 excludes nothing in 0 to 15,
            // and the prefix test ignores case.
            var waysKeyEcceptions = Enumerable.Range(wayCount, 16)
                .Select(i => $"{waysKeyStart}{i}")
                .ToArray();
            var presetValues = new Dictionary<string, SpeakerV2Common.PresetValue>();
            foreach (var (key, presetValue) in SpeakerV2Common.NATIVE_PRESET)
            {
                if (!key.StartsWithAny(StringComparison.OrdinalIgnoreCase, waysKeyEcceptions))
                {
                    presetValues.Add(key, presetValue);
                }
            }

            var speakerName = string.Empty;
            // Looked up under "modelname" without the speaker prefix. If the key is absent the
            // name stays empty, and a null value gives null.
            if (SpeakerV2Common.NATIVE_PRESET.TryGetValue("modelname", out var sourceName))
            {
                speakerName = sourceName.Value?.ToString();
            }

            // Dictionary.Add throws if the template already has either key.
            presetValues.Add("speaker.0.speakernameuser",
                new SpeakerV2Common.PresetValue(SpeakerPresetNativeValueType.STRING, speakerName, UnitMeasure.None));
            // Stored as integer 0 under the BOOL type. It becomes a bool only if the input carries
            // this key; otherwise the int reaches generateCommand and becomes a SetIntValue.
            presetValues.Add("speaker.0.ishizactive", new SpeakerV2Common.PresetValue(SpeakerPresetNativeValueType.BOOL, 0, UnitMeasure.None));

            return presetValues;
        }

        /// <summary>
        /// Builds one SetLockConfigCommand for a lockingstateLocking key, addressed to the section
        /// path and optionally carrying the matching lock code.
        /// </summary>
        private static Command getLockingSpecialAction(
            Dictionary<string, SpeakerV2Common.PresetValue> items,
            string key,
            SpeakerV2Common.PresetValue value)
        {
            var lockingFreqKey = key.Replace(".lockingstateLocking", ".lockingstateCode");
            // Drops the last dot segment: "flexa.ways.2.eq.lockingstateLocking" gives
            // "flexa.ways.2.eq".
            var lockingCommandPathPWWay = string.Join('.', key.Split('.')[..^1]);

            var lockType = value.Value.ConvertTo<LockingType>();

            // The code is passed only when the sibling key exists and holds a non-blank string;
            // the cast throws InvalidCastException for any other non-null type. A missing or blank
            // code gives the form without one.
            if (items.TryGetValue(lockingFreqKey, out var lockingFreq) && !string.IsNullOrWhiteSpace((string)lockingFreq.Value))
            {
                return new SetLockConfigCommand(LockingOperation.Set, lockingCommandPathPWWay, lockType, lockingFreq.Value.ToString());
            }

            return new SetLockConfigCommand(LockingOperation.Set, lockingCommandPathPWWay, lockType);
        }

        /// <summary>
        /// The specific renames must run before the catch-all "speaker.0." one. "PresetType"
        /// becomes "speaker.0.presettype" and then "flexa.internalrouting.speaker.0.presettype".
        /// "speaker.0.WaysStauses.ways.2.x" becomes "flexa.ways.2.x" and the last step leaves it
        /// alone. Replace is ordinal and case-sensitive, and it matches anywhere in the key.
        /// </summary>
        private static string presetKeyToFlexaKey(string presetKey) => presetKey
            .Replace("PresetType", "speaker.0.presettype")
            .Replace("speaker.0.WaysCount", "speaker.0.presetoriginalwayscount")
            .Replace("speaker.0.WaysStauses.ways.", "flexa.ways.")
            .Replace("speaker.0.PreOut.", "flexa.preoutputprocess.")
            .Replace("speaker.0.", "flexa.internalrouting.speaker.0.");

        /// <summary>
        /// generates a command that can write the preset content to a given speaker on the powerup (multiple powerups can be involved)
        /// </summary>
        /// <param name="presetValues">the raw preset file converted in a dict where key is the parameter name and the value is a string representation to be parsed</param>
        /// <param name="speakerIdx">used when loading this preset to a speaker which is not the #1</param>
        /// <param name="bridge">used when the speaker you're loading this preset onto is bridged</param>
        /// <param name="features">the speaker presets features</param>
        public static Command GenerateCommandForSpeakerPreset(Dictionary<string, string> presetValues,
            int speakerIdx,
            bool[] bridge,
            SpeakerPresetFeatures features)
        {
            // The way count must be present and parse as an int, or KeyNotFoundException or
            // FormatException is thrown. It decides which way keys the template keeps.
            var presetWayCount = int.Parse(presetValues["speaker.0.WaysCount"]);

            Dictionary<string, SpeakerV2Common.PresetValue> presetValuesWithType = getEmptyPresetValues(presetWayCount);
            foreach (var (keyPresetFormat, value) in presetValues)
            {
                // Runs before the ignore check, so every input key, ignored or not, must exist in
                // the trimmed template. A value for a way at or beyond WaysCount aborts the whole
                // conversion.
                if(!presetValuesWithType.TryGetValue(keyPresetFormat, out var presetValue))
                {
                    //if this key is not present in the native preset there must be a reason.
                    throw new KeyNotFoundException($"Key {keyPresetFormat} not found in the empty preset");
                }

                // The template entry is dropped even though the input gave it a value.
                if(m_ignorePresetKeys.Contains(keyPresetFormat))
                {
                    presetValuesWithType.Remove(keyPresetFormat);
                    continue;
                }

                // The template's type decides parsing. BOOL is true only for exactly "1". DOUBLE
                // and DOUBLE_ARRAY use the invariant culture ("0.5" gives 0.5, "1 2.5" gives [1,
                // 2.5]). INT, BYTE, UINT and SHORT use the current culture and throw on overflow,
                // such as "300" as BYTE. Splitting on single spaces means a doubled space yields
                // an empty element that fails to parse.
                object convertedValue = presetValue.ValueType switch
                {
                    SpeakerPresetNativeValueType.STRING => SpeakerV2Common.Normalize(value),
                    SpeakerPresetNativeValueType.INT => Convert.ToInt32(value),
                    SpeakerPresetNativeValueType.BOOL => value == "1",
                    SpeakerPresetNativeValueType.DOUBLE => Convert.ToDouble(value, CultureInfo.InvariantCulture),
                    SpeakerPresetNativeValueType.BYTE => Convert.ToByte(value),
                    SpeakerPresetNativeValueType.UINT => Convert.ToUInt32(value),
                    SpeakerPresetNativeValueType.DOUBLE_ARRAY => value.Split(" ").Select(e => Convert.ToDouble(e, CultureInfo.InvariantCulture)).ToList(),
                    SpeakerPresetNativeValueType.SHORT => Convert.ToInt16(value),
                    _ => throw new ArgumentOutOfRangeException($"ValueType {presetValue.ValueType} not valid"),
                };

                // The with copy keeps the template's value type and unit and swaps in the parsed
                // value.
                presetValuesWithType[keyPresetFormat] = presetValuesWithType[keyPresetFormat] with { Value = convertedValue };
            }

            // Removes ignored keys that came only from the template because the input did not set
            // them.
            foreach (var presetKeyToRemove in presetValuesWithType.Keys.Where(presetKey => m_ignorePresetKeys.Contains(presetKey)))
            {
                presetValuesWithType.Remove(presetKeyToRemove);
            }

            // Resets the user name from speaker.0.modelname, overriding any input value; the entry
            // on the right always exists because getEmptyPresetValues adds it.
            if (presetValuesWithType.TryGetValue("speaker.0.modelname", out var sourceName))
            {
                presetValuesWithType["speaker.0.speakernameuser"] =
                    presetValuesWithType["speaker.0.speakernameuser"] with { Value = sourceName.Value?.ToString() };
            }

            // The purge runs before renaming, so it sees preset-format keys.
            presetValuesWithType = SpeakerPresetCompatibilityHelper.PurgeNotSupportedFeatures(presetValuesWithType, features);

            return generateCommand(presetValuesWithType, speakerIdx, bridge);
        }
    }
}
