using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Status;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa.Base
{
    /// <summary>
    /// Converts a speaker of a Flexa to the key=value dictionary of a speaker preset (.spk2) and
    /// back. The header keys are "speaker.0.&lt;name&gt;"; the pre-output line is under
    /// "speaker.0.preout." and each way under "speaker.0.ways.&lt;n&gt;.", followed by the path of
    /// the value in the block's status (the status of a child block nests under the child's id).
    /// Text values are quoted.
    /// </summary>
    public class FlexaSpeakerV2DictionaryConversionHelper
    {
        public const string PREFIX = "speaker.0.";
        public const string PREOUT_PREFIX = PREFIX + "preout.";
        public const string WAYS_PREFIX = PREFIX + "ways.";
        public const string WAYSCOUNT_KEY = PREFIX + "WaysCount";
        public const string SNAPINFOS_KEY = PREFIX + "SnapInfos";
        public const string MANUFACTURER_KEY = PREFIX + "Manufacter";

        /// <summary>
        /// The header values of a speaker, as the preset loader reads them back.
        /// </summary>
        private static readonly string[] m_headerNames =
            { "brandname", "modelname", "familyname", "applicationname", "speakerdescription", "presettype" };

        public static FlexaSpeakerV2DictionaryConversionHelper Istance { get; } = new FlexaSpeakerV2DictionaryConversionHelper();

        #region Speaker -> dictionary

        public Dictionary<string, string> SpeakerToDictionary(Flexa flexa, int speakerIndex, StatusOperation operation)
        {
            var dictionary = new Dictionary<string, string>();
            var speakers = flexa?.Speakers;
            if (speakers == null || speakerIndex < 0 || speakerIndex >= speakers.Count)
                return dictionary;

            var speaker = speakers[speakerIndex];
            dictionary[MANUFACTURER_KEY] = flexa.Model.ManufacturerId;
            dictionary[PREFIX + "brandname"] = quote(speaker.BrandName.EditableState);
            dictionary[PREFIX + "modelname"] = quote(speaker.ModelName.EditableState);
            dictionary[PREFIX + "familyname"] = quote(speaker.FamilyName.EditableState);
            dictionary[PREFIX + "applicationname"] = quote(speaker.ApplicationName.EditableState);
            dictionary[PREFIX + "speakerdescription"] = quote(speaker.SpeakerDescription.EditableState);
            dictionary[PREFIX + "presettype"] = quote(speaker.PresetType.EditableState);
            dictionary[PREFIX + "speakertype"] = ((int)speaker.SpeakerType.EditableState).ToString(CultureInfo.InvariantCulture);

            var ways = speaker.Ways.ToList();
            dictionary[WAYSCOUNT_KEY] = ways.Count.ToString(CultureInfo.InvariantCulture);
            dictionary[SNAPINFOS_KEY] = string.Join(" ", ways.Select((way, i) =>
                (speaker.SpeakerSnapInfos.FirstOrDefault(x => x.Channel == i)?.IsSnappable ?? false) ? "1" : "0"));

            if (speaker.PreoutProcessing != null)
                addStatus(dictionary, PREOUT_PREFIX, getNestedStatus(speaker.PreoutProcessing, operation));

            for (int i = 0; i < ways.Count; i++)
                addStatus(dictionary, WAYS_PREFIX + i + ".", getNestedStatus(ways[i], operation));

            return dictionary;
        }

        /// <summary>
        /// The status of the container with the status of each child block nested under the child's id.
        /// </summary>
        private static BaseStatus getNestedStatus(IComponentContainer container, StatusOperation operation)
        {
            var status = (container as IStatusAware)?.GetStatus(operation) ?? new BaseStatus();
            foreach (var child in container.Children.OfType<IBlock>())
            {
                if (child is IComponentContainer childContainer && !string.IsNullOrEmpty(child.Id))
                    status.Registry[child.Id.ToLowerInvariant()] = getNestedStatus(childContainer, operation);
            }
            return status;
        }

        private static void addStatus(Dictionary<string, string> dictionary, string prefix, BaseStatus status)
        {
            foreach (var entry in status.Registry)
            {
                if (entry.Value is BaseStatus nested)
                    addStatus(dictionary, prefix + entry.Key + ".", nested);
                else
                    dictionary[prefix + entry.Key] = toText(entry.Value);
            }
        }

        private static string toText(object value)
        {
            switch (value)
            {
                case null:
                    return quote(string.Empty);
                case string text:
                    return quote(text);
                case Enum enumValue:
                    return Convert.ToInt64(enumValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        private static string quote(string text) => "\"" + (text ?? string.Empty) + "\"";

        #endregion

        #region Dictionary -> speaker

        /// <summary>
        /// The status a speaker preset gives: "PreOut" (the pre-output line), "WaysStauses" (one per
        /// way of the preset), the header values, "speakertype" and "SnapInfos".
        /// </summary>
        public AudioSystemStatusEntity DictionaryToSpeaker(Dictionary<string, string> preset, Flexa flexa)
        {
            var entity = new AudioSystemStatusEntity
            {
                ModelId = flexa?.Model?.UniqueId,
                Status = new BaseStatus(),
            };
            var registry = entity.Status.Registry;
            if (preset == null)
                return entity;

            foreach (var name in m_headerNames)
                registry[name] = preset.TryGetNormalizedValue(PREFIX + name, out var value) ? value : null;

            if (preset.TryGetNormalizedValue(PREFIX + "speakertype", out var typeText)
                && Enum.TryParse(typeof(SpeakerModelType), typeText, true, out var type))
                registry["speakertype"] = (SpeakerModelType)type;

            // The device's own statuses give each value its type (the preset holds text).
            var templateSpeaker = flexa?.Speakers?.FirstOrDefault();
            var preoutTemplate = templateSpeaker?.PreoutProcessing != null ? getNestedStatus(templateSpeaker.PreoutProcessing, StatusOperation.None) : null;
            var templateWay = templateSpeaker?.Ways.FirstOrDefault() ?? flexa?.Ways?.FirstOrDefault();
            var wayTemplate = templateWay != null ? getNestedStatus(templateWay, StatusOperation.None) : null;

            var preout = new BaseStatus();
            foreach (var entry in preset.Where(x => x.Key.StartsWith(PREOUT_PREFIX, StringComparison.OrdinalIgnoreCase)))
                setValue(preout, preoutTemplate, entry.Key.Substring(PREOUT_PREFIX.Length), SpeakerV2Common.Normalize(entry.Value));
            registry["PreOut"] = preout;

            int waysCount = preset.TryGetNormalizedValue(WAYSCOUNT_KEY, out var countText) && int.TryParse(countText, out var count) ? count : 0;
            var ways = new List<BaseStatus>();
            for (int i = 0; i < waysCount; i++)
                ways.Add(new BaseStatus());
            foreach (var entry in preset.Where(x => x.Key.StartsWith(WAYS_PREFIX, StringComparison.OrdinalIgnoreCase)))
            {
                var path = entry.Key.Substring(WAYS_PREFIX.Length);
                int dot = path.IndexOf('.');
                if (dot <= 0 || !int.TryParse(path.Substring(0, dot), out var wayIndex) || wayIndex < 0)
                    continue;
                while (ways.Count <= wayIndex)
                    ways.Add(new BaseStatus());
                setValue(ways[wayIndex], wayTemplate, path.Substring(dot + 1), SpeakerV2Common.Normalize(entry.Value));
            }
            registry["WaysStauses"] = ways;

            if (preset.TryGetNormalizedValue(SNAPINFOS_KEY, out var snapText))
            {
                registry["SnapInfos"] = snapText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select((x, i) => new SpeakerSnapInfo(i, x == "1", true))
                    .ToList();
            }

            return entity;
        }

        /// <summary>
        /// Sets the value at the path, nesting a status per block id; where the template (the device's
        /// status) holds a value at the same path, the text is converted to its type, and a text that
        /// does not convert is left out.
        /// </summary>
        private static void setValue(BaseStatus status, BaseStatus template, string path, string value)
        {
            // Block ids of layers and filters hold a dot and an index ("layers.0", "filters.3"):
            // a numeric part belongs to the id before it.
            var parts = new List<string>();
            foreach (var part in path.Split('.'))
            {
                if (parts.Count > 0 && part.Length > 0 && part.All(char.IsDigit))
                    parts[parts.Count - 1] += "." + part;
                else
                    parts.Add(part);
            }
            var current = status;
            for (int i = 0; i < parts.Count - 1; i++)
            {
                if (!(current.Registry.TryGetValue(parts[i], out var child) && child is BaseStatus nested))
                {
                    nested = new BaseStatus();
                    current.Registry[parts[i]] = nested;
                }
                current = nested;
                template = template != null && template.Registry.TryGetValue(parts[i], out var templateChild) ? templateChild as BaseStatus : null;
            }

            var key = parts[parts.Count - 1];
            object typed = value;
            if (template != null && template.Registry.TryGetValue(key, out var existing))
            {
                // An empty text stands for a value the device holds as null.
                if (existing == null && string.IsNullOrEmpty(value))
                    typed = null;
                else if (existing != null && !(existing is string) && !tryFromText(value, existing.GetType(), out typed))
                    return;
            }
            current.Registry[key] = typed;
        }

        /// <summary>
        /// The text of a value (as SpeakerToDictionary writes it) back in the type given.
        /// </summary>
        private static bool tryFromText(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type.IsEnum)
                    value = Enum.ToObject(type, long.Parse(text, CultureInfo.InvariantCulture));
                else if (type == typeof(bool))
                    value = bool.Parse(text);
                else if (typeof(IConvertible).IsAssignableFrom(type))
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                else
                    return false;
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException || e is ArgumentException)
            {
                return false;
            }
        }

        #endregion
    }
}
