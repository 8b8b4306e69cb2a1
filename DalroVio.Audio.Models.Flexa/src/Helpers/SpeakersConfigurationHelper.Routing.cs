using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Helpers
{
    /// <summary>
    /// The routing layout of a Flexa (its speakers, each with the ways the internal routing gives
    /// it) as a <see cref="RoutingConfiguration"/>: read from the entity, edited (join, split,
    /// bridge, merge of a speaker or active-speaker preset) and applied back. The speakers of a
    /// configuration hold consecutive ways in channel order, so a way's index in the
    /// configuration is its channel; the speakers without ways come last.
    /// </summary>
    public static partial class SpeakersConfigurationHelper
    {
        /// <summary>
        /// The registry keys of a speaker status in preset form (as
        /// <see cref="Base.FlexaSpeakerV2DictionaryConversionHelper.DictionaryToSpeaker"/> builds it).
        /// </summary>
        public const string WAY_STATUSES_KEY = "WaysStauses";
        public const string SNAP_INFOS_KEY = "SnapInfos";

        #region Statuses

        /// <summary>
        /// The snap information a speaker status in preset form carries (a copy), null when it has none.
        /// </summary>
        public static List<SpeakerSnapInfo> GetSnapInfos(AudioSystemStatusEntity status)
        {
            if (status?.Status == null || !status.Status.Registry.TryGetValue(SNAP_INFOS_KEY, out var value))
                return null;

            return (value as IEnumerable<SpeakerSnapInfo>)?.Clone();
        }

        /// <summary>
        /// The way statuses a speaker status in preset form carries, one for each way of the preset
        /// that is neither off nor a bridge slave; null for a status without them (a status read
        /// from the device's speaker block).
        /// </summary>
        public static List<BaseStatus> GetWayStatuses(AudioSystemStatusEntity status)
        {
            if (status?.Status == null || !status.Status.Registry.TryGetValue(WAY_STATUSES_KEY, out var value))
                return null;

            return value as List<BaseStatus>;
        }

        #endregion

        #region Reading the layout

        /// <summary>
        /// The routing layout of the Flexa, with configuration, speaker and way objects the callers
        /// create (the screens' editable copies): <paramref name="createConfiguration"/> receives a
        /// plain configuration holding the routing string and the active-speaker preset's name,
        /// application, revision and notes; <paramref name="onWayAdded"/> runs for each way once
        /// its speaker holds it.
        /// </summary>
        public static T GetRoutingConfiguration<T>(Flexa flexa, Func<RoutingConfiguration, T> createConfiguration,
            Func<Speaker, SpeakerConfiguration> createSpeaker, Func<Way, WayConfiguration> createWay,
            Action<Way, WayConfiguration> onWayAdded) where T : RoutingConfiguration
        {
            var routing = flexa?.InternalRouting;
            if (routing == null)
                return null;

            var generic = new RoutingConfiguration
            {
                Configuration = routing.Configuration.EditableState,
                PresetName = routing.ActiveSpeakerPresetName.EditableState,
                Application = routing.ActiveSpeakerApplication.EditableState,
                Revision = routing.ActiveSpeakerRevision.EditableState,
                ApplicationNotes = routing.ActiveSpeakerApplicationNotes.EditableState,
            };

            var configuration = createConfiguration(generic);
            if (configuration == null)
                return null;

            // The speakers follow their first way; those without ways come last.
            var speakers = flexa.Speakers.ToList()
                .OrderBy(x => x.Ways.Count == 0 ? int.MaxValue : x.Ways.Min(w => w.GlobalIndex))
                .ThenBy(x => x.GlobalIndex);

            var speakerConfigurations = new List<SpeakerConfiguration>();
            foreach (var speaker in speakers)
            {
                var speakerConfiguration = createSpeaker(speaker);
                var ways = speaker.Ways.ToList();
                var wayConfigurations = ways.Select(createWay).ToList();
                speakerConfiguration.AddWays(wayConfigurations);

                // Run once the speaker holds the ways, so that an index set here is kept (adding
                // ways renumbers their custom indexes).
                if (onWayAdded != null)
                {
                    for (int i = 0; i < ways.Count; i++)
                        onWayAdded(ways[i], wayConfigurations[i]);
                }

                speakerConfigurations.Add(speakerConfiguration);
            }

            configuration.AddSpeakers(speakerConfigurations);
            return configuration;
        }

        /// <summary>
        /// The routing layout of the Flexa as plain objects, with what each flag asks for: the
        /// speakers' statuses (in preset form), their speaker presets, their snap information and
        /// the ways' own statuses.
        /// </summary>
        public static RoutingConfiguration GetRoutingConfiguration(Flexa flexa, bool includeStatus, bool includeSpeakerPreset,
            bool includeSnapInfos, bool includeWayStatuses)
        {
            return GetRoutingConfiguration(flexa,
                generic => generic,
                speaker => createSpeakerConfiguration(speaker, flexa, includeStatus, includeSpeakerPreset, includeSnapInfos),
                createWayConfiguration,
                (way, wayConfiguration) => afterWayAdded(flexa, way, wayConfiguration, includeWayStatuses));
        }

        /// <summary>
        /// One speaker of the Flexa, with its ways, as a speaker preset's configuration (what the
        /// speaker-preset library saves).
        /// </summary>
        public static SpeakerConfiguration GetSpeakerConfiguration(Speaker speaker, Flexa flexa, bool includeStatus,
            bool includeSpeakerPreset, bool includeSnapInfos, bool includeWayStatuses)
        {
            if (speaker == null)
                return null;

            var configuration = createSpeakerConfiguration(speaker, flexa, includeStatus, includeSpeakerPreset, includeSnapInfos);
            var ways = speaker.Ways.ToList();
            var wayConfigurations = ways.Select(createWayConfiguration).ToList();
            configuration.AddWays(wayConfigurations);
            for (int i = 0; i < ways.Count; i++)
                afterWayAdded(flexa, ways[i], wayConfigurations[i], includeWayStatuses);

            return configuration;
        }

        private static SpeakerConfiguration createSpeakerConfiguration(Speaker speaker, Flexa flexa, bool includeStatus,
            bool includeSpeakerPreset, bool includeSnapInfos)
        {
            var configuration = new SpeakerConfiguration(speaker.GlobalIndex)
            {
                BrandName = speaker.SpeakerPresetBrand,
                ModelName = speaker.SpeakerPresetModel,
                FamilyName = speaker.SpeakerPresetFamily,
                ApplicationName = speaker.SpeakerPresetApplication,
                SpeakerType = speaker.SpeakerType.EditableState,
                PresetType = speaker.PresetType.EditableState,
                Description = speaker.SpeakerDescription.EditableState,
                HiZCapable = speaker.HiZCapable.EditableState,
                HPFilter = speaker.HPFilter.EditableState,
            };

            configuration.Image.GetSettingsFrom(speaker.SpeakerImage);
            configuration.CategoryA.GetSettingsFrom(speaker.ManufacturerEqualizer.CategoryA);
            configuration.CategoryB.GetSettingsFrom(speaker.ManufacturerEqualizer.CategoryB);
            configuration.CategoryC.GetSettingsFrom(speaker.ManufacturerEqualizer.CategoryC);

            if (includeSpeakerPreset || includeStatus)
            {
                var preset = flexa.SpeakerToV2Dictionary(speaker.GlobalIndex);
                if (includeSpeakerPreset)
                    configuration.SpeakerPreset = preset;
                if (includeStatus)
                    configuration.Status = flexa.V2DictionaryToSpeaker(preset);
            }

            if (includeSnapInfos)
            {
                lock (speaker.SpeakerSnapInfos)
                {
                    configuration.SnapInfos = speaker.SpeakerSnapInfos.Clone();
                }
            }

            return configuration;
        }

        private static WayConfiguration createWayConfiguration(Way way)
        {
            var configuration = new WayConfiguration(way.GlobalIndex)
            {
                Name = way.Name.EditableState,
                State = (DalroVio.Audio.Windows.Enums.WayState)way.State.EditableState,
                IsBridged = way.IsBridgeEnabled.EditableState,
                IsBridgeSlave = way.IsBridgeSlave,
            };
            configuration.RatedPower.GetSettingsFrom(way.RatedPower);
            return configuration;
        }

        private static void afterWayAdded(Flexa flexa, Way way, WayConfiguration configuration, bool includeWayStatus)
        {
            configuration.CustomIndex = way.SpeakerPresetCustomIndex.EditableState;
            if (includeWayStatus)
                configuration.Status = way.GetStatusTree(true, StatusOperation.Export)?.Status;
        }

        /// <summary>
        /// A copy of the configuration made of the plain (serializable) routing classes only, with
        /// the speakers that hold ways, as the active-speaker preset library stores it. The speaker
        /// presets, snap information and statuses are copied, so editing the copy leaves the
        /// original as it is.
        /// </summary>
        public static RoutingConfiguration CloneForExport(RoutingConfiguration configuration)
        {
            if (configuration == null)
                return null;

            var export = new RoutingConfiguration { Configuration = configuration.Configuration };
            export.GetSettingsFrom(configuration);

            var speakers = new List<SpeakerConfiguration>();
            foreach (var speaker in configuration.Speakers.Where(x => x.Ways.Count > 0))
            {
                var exported = new SpeakerConfiguration(speaker.Index)
                {
                    MezzoCompatible = speaker.MezzoCompatible,
                    SpeakerPresetId = speaker.SpeakerPresetId,
                    ResetAdvEq = speaker.ResetAdvEq,
                };
                exported.GetSettingsFrom(speaker);
                exported.SpeakerPreset = speaker.SpeakerPreset?.ToDictionary(x => x.Key, x => x.Value);
                exported.SnapInfos = speaker.SnapInfos?.Clone();
                exported.Status = speaker.Status?.ShallowClone();

                var ways = speaker.Ways.Select(way =>
                {
                    var exportedWay = new WayConfiguration(way.Index);
                    exportedWay.GetSettingsFrom(way);
                    return exportedWay;
                }).ToList();
                exported.AddWays(ways);
                // Adding renumbers the custom indexes: they are set back afterwards.
                for (int i = 0; i < ways.Count; i++)
                    ways[i].CustomIndex = speaker.Ways[i].CustomIndex;

                speakers.Add(exported);
            }

            export.AddSpeakers(speakers);
            return export;
        }

        #endregion

        #region Editing the layout

        /// <summary>
        /// Joins the ways from <paramref name="firstIndex"/> to <paramref name="lastIndex"/> into one
        /// speaker; the other ways of the speakers they came from stay in speakers of their own.
        /// </summary>
        public static void JoinConfiguration(RoutingConfiguration configuration, Flexa flexa, int firstIndex, int lastIndex)
        {
            if (configuration == null || lastIndex < firstIndex)
                return;

            var groups = new List<List<WayConfiguration>>();
            List<WayConfiguration> joined = null;
            foreach (var group in getGroups(configuration))
            {
                var before = group.Where(x => x.Index < firstIndex).ToList();
                var inside = group.Where(x => x.Index >= firstIndex && x.Index <= lastIndex).ToList();
                var after = group.Where(x => x.Index > lastIndex).ToList();

                if (before.Count > 0)
                    groups.Add(before);
                if (inside.Count > 0)
                {
                    if (joined == null)
                    {
                        joined = new List<WayConfiguration>();
                        groups.Add(joined);
                    }
                    joined.AddRange(inside);
                }
                if (after.Count > 0)
                    groups.Add(after);
            }

            regroup(configuration, groups);
        }

        /// <summary>
        /// Gives each way from <paramref name="firstIndex"/> to <paramref name="lastIndex"/> a
        /// speaker of its own (a bridge slave stays with its master).
        /// </summary>
        public static void SplitConfiguration(RoutingConfiguration configuration, Flexa flexa, int firstIndex, int lastIndex)
        {
            if (configuration == null || lastIndex < firstIndex)
                return;

            var groups = new List<List<WayConfiguration>>();
            foreach (var group in getGroups(configuration))
            {
                List<WayConfiguration> current = null;
                bool wasInside = false;
                foreach (var way in group)
                {
                    bool inside = way.Index >= firstIndex && way.Index <= lastIndex;
                    // A new speaker starts at each way of the range and where the range ends; a
                    // bridge slave follows the way before it.
                    if (current == null || (!way.IsBridgeSlave && (inside || wasInside)))
                    {
                        current = new List<WayConfiguration>();
                        groups.Add(current);
                    }
                    current.Add(way);
                    wasInside = inside;
                }
            }

            regroup(configuration, groups);
        }

        /// <summary>
        /// Bridges each pair of the range whose first way is on an even channel: the first way
        /// becomes the bridge master, the second its slave, in the master's speaker.
        /// </summary>
        public static bool BridgeConfiguration(RoutingConfiguration configuration, Flexa flexa, int firstIndex, int lastIndex)
        {
            if (configuration == null)
                return false;

            var ways = configuration.Ways.ToList();
            bool bridged = false;
            var slaves = new List<(WayConfiguration master, WayConfiguration slave)>();
            for (int index = firstIndex; index < lastIndex; index++)
            {
                if (index % 2 != 0)
                    continue;

                var master = ways.FirstOrDefault(x => x.Index == index);
                var slave = ways.FirstOrDefault(x => x.Index == index + 1);
                if (master == null || slave == null || master.IsBridged || master.IsBridgeSlave || slave.IsBridged || slave.IsBridgeSlave)
                    continue;

                slaves.Add((master, slave));
            }

            if (slaves.Count == 0)
                return false;

            // The slave must stand in the master's speaker.
            var groups = getGroups(configuration);
            foreach (var (master, slave) in slaves)
            {
                var masterGroup = groups.First(x => x.Contains(master));
                var slaveGroup = groups.First(x => x.Contains(slave));
                if (!ReferenceEquals(masterGroup, slaveGroup))
                {
                    slaveGroup.Remove(slave);
                    masterGroup.Insert(masterGroup.IndexOf(master) + 1, slave);
                    if (slaveGroup.Count == 0)
                        groups.Remove(slaveGroup);
                }
            }
            regroup(configuration, groups);

            foreach (var (master, slave) in slaves)
            {
                master.IsBridged = true;
                slave.IsBridgeSlave = true;
                slave.State = master.State;
                bridged = true;
            }

            return bridged;
        }

        /// <summary>
        /// Unbridges each bridge master of the range (and the slave after it).
        /// </summary>
        public static bool UnbridgeConfiguration(RoutingConfiguration configuration, Flexa flexa, int firstIndex, int lastIndex)
        {
            if (configuration == null)
                return false;

            var ways = configuration.Ways.ToList();
            bool unbridged = false;
            foreach (var master in ways.Where(x => x.Index >= firstIndex && x.Index <= lastIndex && x.IsBridged).ToList())
            {
                master.IsBridged = false;
                var slave = ways.FirstOrDefault(x => x.Index == master.Index + 1);
                if (slave != null)
                    slave.IsBridgeSlave = false;
                unbridged = true;
            }

            return unbridged;
        }

        /// <summary>
        /// On the device: gives each way of the speakers from <paramref name="firstSpeakerIndex"/>
        /// to <paramref name="lastSpeakerIndex"/> a speaker of its own and applies the layout.
        /// </summary>
        public static bool Split(Flexa flexa, int firstSpeakerIndex, int lastSpeakerIndex)
        {
            var speakers = flexa?.Speakers?.ToList();
            if (speakers == null)
                return false;

            var ways = speakers.Where(x => x.GlobalIndex >= firstSpeakerIndex && x.GlobalIndex <= lastSpeakerIndex)
                .SelectMany(x => x.Ways.ToList())
                .ToList();
            if (ways.Count == 0)
                return false;

            int firstIndex = ways.Min(x => x.GlobalIndex);
            int lastIndex = ways.Max(x => x.GlobalIndex);
            if (CheckSpeakerGroups(flexa, firstIndex, lastIndex))
            {
                RiseTriedToChangeConfigWhileGrouped(flexa, EventArgs.Empty);
                return false;
            }

            var configuration = GetRoutingConfiguration(flexa, false, false, false, false);
            SplitConfiguration(configuration, flexa, firstIndex, lastIndex);
            return ActualizeRoutingConfig(flexa, configuration);
        }

        /// <summary>
        /// The ways of each speaker of the configuration that holds ways, in order.
        /// </summary>
        private static List<List<WayConfiguration>> getGroups(RoutingConfiguration configuration)
        {
            return configuration.Speakers
                .Where(x => x.Ways.Count > 0)
                .Select(x => x.Ways.OrderBy(w => w.Index).ToList())
                .ToList();
        }

        /// <summary>
        /// Gives each group of ways (in channel order) a speaker of the configuration: a group keeps
        /// the speaker of its first way while that speaker is free, else it takes a free speaker
        /// (one without ways first), whose information is reset to the defaults. The speakers are
        /// then listed in the groups' order, the unused ones last.
        /// </summary>
        private static void regroup(RoutingConfiguration configuration, List<List<WayConfiguration>> groups)
        {
            var speakers = configuration.Speakers.ToList();
            var owners = new Dictionary<WayConfiguration, SpeakerConfiguration>();
            foreach (var speaker in speakers)
                foreach (var way in speaker.Ways)
                    owners[way] = speaker;

            var used = new List<SpeakerConfiguration>();
            var assigned = new List<(SpeakerConfiguration speaker, List<WayConfiguration> ways, bool isNew)>();
            foreach (var group in groups.Where(x => x.Count > 0))
            {
                owners.TryGetValue(group[0], out var speaker);
                bool isNew = false;
                if (speaker == null || used.Contains(speaker))
                {
                    speaker = speakers.Where(x => !used.Contains(x)).OrderBy(x => x.Ways.Count > 0 ? 1 : 0).FirstOrDefault();
                    isNew = true;
                    if (speaker == null)
                    {
                        // More speakers than the configuration holds: one of the same kind.
                        var template = speakers.FirstOrDefault();
                        speaker = template != null
                            ? (SpeakerConfiguration)Activator.CreateInstance(template.GetType(), speakers.Count)
                            : new SpeakerConfiguration(speakers.Count);
                        speakers.Add(speaker);
                    }
                }
                used.Add(speaker);
                assigned.Add((speaker, group, isNew));
            }

            // Every way leaves its speaker before any is added again, so no way stands twice.
            foreach (var speaker in speakers)
            {
                var ways = speaker.Ways.ToList();
                if (ways.Count > 0)
                    speaker.RemoveWays(ways);
            }

            foreach (var (speaker, ways, isNew) in assigned)
            {
                if (isNew)
                    speaker.ResetInfosToDefault();
                speaker.AddWays(ways);
            }

            foreach (var speaker in speakers)
                configuration.RemoveSpeaker(speaker);
            configuration.AddSpeakers(used.Concat(speakers.Where(x => !used.Contains(x))));
        }

        #endregion

        #region Merging presets

        /// <summary>
        /// An active-speaker preset merges when it routes as many ways as the Flexa has and no
        /// speaker of the Flexa is in a group.
        /// </summary>
        public static bool CanMerge(Flexa flexa, RoutingConfiguration current, RoutingConfiguration configuration)
        {
            if (flexa?.Ways == null || current == null || configuration == null)
                return false;

            int waysCount = configuration.Ways.Count();
            if (waysCount == 0 || waysCount != current.Ways.Count() || waysCount != flexa.Ways.Count)
                return false;

            return !CheckSpeakerGroups(flexa, 0, flexa.Ways.Count - 1);
        }

        /// <summary>
        /// Lays the active-speaker preset over the current configuration: the current ways are
        /// grouped as the preset's speakers group them, each speaker takes the preset speaker's
        /// information, preset and status, each way the preset way's settings, and the
        /// configuration the preset's name, application, revision and notes.
        /// </summary>
        public static bool MergeConfiguration(RoutingConfiguration current, Flexa flexa, RoutingConfiguration configuration)
        {
            if (current == null || configuration == null)
                return false;

            var currentWays = current.Ways.OrderBy(x => x.Index).ToList();
            var presetSpeakers = configuration.Speakers.Where(x => x.Ways.Count > 0).ToList();
            if (presetSpeakers.Sum(x => x.Ways.Count) != currentWays.Count)
                return false;

            var groups = new List<List<WayConfiguration>>();
            int position = 0;
            foreach (var speaker in presetSpeakers)
            {
                groups.Add(currentWays.Skip(position).Take(speaker.Ways.Count).ToList());
                position += speaker.Ways.Count;
            }

            regroup(current, groups);

            for (int i = 0; i < presetSpeakers.Count; i++)
            {
                var target = current.Speakers[i];
                target.GetSettingsFrom(presetSpeakers[i]);
                target.ResetAdvEq = presetSpeakers[i].ResetAdvEq;
                var presetWays = presetSpeakers[i].Ways;
                for (int w = 0; w < presetWays.Count; w++)
                    target.Ways[w].GetSettingsFrom(presetWays[w]);
            }

            current.GetSettingsFrom(configuration);
            return true;
        }

        /// <summary>
        /// Lays a speaker preset on the ways from <paramref name="wayIndex"/>: as many ways as the
        /// preset has (the bridge slaves among them follow their masters) become one speaker that
        /// takes the preset's information, preset and status, and each takes its preset way's
        /// settings (its bridging stays). False when the Flexa has not enough ways from there.
        /// </summary>
        public static bool MergeConfiguration(RoutingConfiguration current, Flexa flexa, SpeakerConfiguration speaker, int wayIndex)
        {
            if (current == null || speaker == null || speaker.Ways.Count == 0)
                return false;

            var ways = current.Ways.OrderBy(x => x.Index).Where(x => x.Index >= wayIndex).ToList();
            var group = new List<WayConfiguration>();
            var targets = new List<WayConfiguration>();
            foreach (var way in ways)
            {
                if (!way.IsBridgeSlave)
                {
                    if (targets.Count == speaker.Ways.Count)
                        break;
                    targets.Add(way);
                }
                else if (group.Count == 0)
                {
                    // The preset cannot start on a bridge slave.
                    return false;
                }
                group.Add(way);
            }

            if (targets.Count < speaker.Ways.Count)
                return false;

            JoinConfiguration(current, flexa, group.First().Index, group.Last().Index);

            var target = current.Speakers.First(x => x.Ways.Contains(group[0]));
            target.GetSettingsFrom(speaker);
            target.ResetAdvEq = speaker.ResetAdvEq;
            for (int w = 0; w < targets.Count; w++)
                targets[w].GetSettingsFrom(speaker.Ways[w], true);

            return true;
        }

        /// <summary>
        /// Reads the speaker preset of each speaker of the configuration that has one (see
        /// <see cref="ReadFromSpeakerPreset"/>).
        /// </summary>
        public static void ReadFromSpeakerPresets(RoutingConfiguration configuration, Flexa flexa)
        {
            if (configuration == null)
                return;

            foreach (var speaker in configuration.Speakers.Where(x => x.SpeakerPreset != null))
                ReadFromSpeakerPreset(speaker, speaker.SpeakerPreset, flexa);
        }

        /// <summary>
        /// Gives the speaker the preset, its status (in preset form, for this Flexa), its snap
        /// information and, for each way that is no bridge slave, the preset way's status.
        /// </summary>
        public static void ReadFromSpeakerPreset(SpeakerConfiguration speaker, Dictionary<string, string> speakerPreset, Flexa flexa)
        {
            if (speaker == null || speakerPreset == null || flexa == null)
                return;

            speaker.SpeakerPreset = speakerPreset;
            speaker.Status = flexa.V2DictionaryToSpeaker(speakerPreset);

            var snapInfos = GetSnapInfos(speaker.Status);
            if (snapInfos != null)
                speaker.SnapInfos = snapInfos;

            var wayStatuses = GetWayStatuses(speaker.Status);
            if (wayStatuses == null)
                return;

            int i = 0;
            foreach (var way in speaker.Ways.Where(x => !x.IsBridgeSlave))
            {
                if (i < wayStatuses.Count)
                    way.Status = wayStatuses[i];
                i++;
            }
        }

        #endregion

        #region Applying the layout

        /// <summary>
        /// Clears the note of every speaker of the Flexa.
        /// </summary>
        public static void ResetSpeakerNote(Flexa flexa)
        {
            var speakers = flexa?.Speakers;
            if (speakers == null)
                return;

            foreach (var speaker in speakers.ToList())
                speaker.SpeakerNote.EditableState = string.Empty;
        }

        /// <summary>
        /// Sets the routing string (one speaker index per way) on the Flexa's internal routing.
        /// </summary>
        public static void ApplyInternalRoutingConfig(Flexa flexa, string configuration)
        {
            var routing = flexa?.InternalRouting;
            if (routing == null || configuration == null)
                return;

            routing.Configuration.EditableState = configuration;
        }

        /// <summary>
        /// The routing string of the configuration: for each way of the Flexa, the number of the
        /// speaker holding it, the speakers with ways numbered from 0 in their order ("0 0 1 2").
        /// Null when the configuration does not route each way of the Flexa once.
        /// </summary>
        public static string GetRoutingString(RoutingConfiguration configuration, int waysCount)
        {
            var indexes = Enumerable.Repeat(-1, waysCount).ToArray();
            int speakerNumber = 0;
            foreach (var speaker in configuration.Speakers.Where(x => x.Ways.Count > 0))
            {
                foreach (var way in speaker.Ways)
                {
                    if (way.Index < 0 || way.Index >= waysCount || indexes[way.Index] != -1)
                        return null;
                    indexes[way.Index] = speakerNumber;
                }
                speakerNumber++;
            }

            if (indexes.Any(x => x == -1))
                return null;

            return string.Join(" ", indexes.Select(x => x.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Applies the configuration to the Flexa: the routing string, the bridges, then for each
        /// speaker (in the routing's order) its preset on each way that has a status, its
        /// information and snap information, and each way's name, state, custom index and rated
        /// power; last the active-speaker preset's name, application, revision and notes. False
        /// (and nothing changed) when the configuration does not route each way of the Flexa once
        /// or holds more speakers than the Flexa; false too when a way's preset is refused.
        /// </summary>
        public static bool ActualizeRoutingConfig(Flexa flexa, RoutingConfiguration configuration)
        {
            var routing = flexa?.InternalRouting;
            var ways = flexa?.Ways;
            if (routing == null || ways == null || configuration == null)
                return false;

            var routingString = GetRoutingString(configuration, ways.Count);
            var speakerConfigurations = configuration.Speakers.Where(x => x.Ways.Count > 0).ToList();
            if (routingString == null || speakerConfigurations.Count > flexa.Speakers.Count)
                return false;

            bool ok = true;
            bool wasPaused = flexa.PauseCommandSend;
            flexa.PauseCommandSend = true;
            try
            {
                routing.Configuration.EditableState = routingString;

                foreach (var wayConfiguration in configuration.Ways.Where(x => !x.IsBridgeSlave))
                {
                    var way = ways[wayConfiguration.Index];
                    if (way.IsBridgeEnabled.EditableState == wayConfiguration.IsBridged)
                        continue;

                    if (wayConfiguration.IsBridged)
                        Bridge(flexa, wayConfiguration.Index, wayConfiguration.Index + 1);
                    else
                        Unbridge(flexa, wayConfiguration.Index, wayConfiguration.Index + 1);
                }

                for (int i = 0; i < speakerConfigurations.Count; i++)
                {
                    var speakerConfiguration = speakerConfigurations[i];
                    var speaker = flexa.Speakers[i];

                    foreach (var wayConfiguration in speakerConfiguration.Ways)
                    {
                        if (wayConfiguration.Status == null || speakerConfiguration.Status == null)
                            continue;

                        ok &= SpeakerPresetHelper.LoadSpeakerPreset(speakerConfiguration.SpeakerPreset ?? new Dictionary<string, string>(),
                            flexa, speakerConfiguration.Status, wayConfiguration.Index, speakerConfiguration.ResetAdvEq,
                            wayConfiguration.Status, speakerConfiguration.SnapInfos);
                    }

                    speaker.BrandName.EditableState = speakerConfiguration.BrandName;
                    speaker.ModelName.EditableState = speakerConfiguration.ModelName;
                    speaker.FamilyName.EditableState = speakerConfiguration.FamilyName;
                    speaker.ApplicationName.EditableState = speakerConfiguration.ApplicationName;
                    speaker.SpeakerDescription.EditableState = speakerConfiguration.Description;
                    speaker.PresetType.EditableState = speakerConfiguration.PresetType;
                    speaker.SpeakerType.EditableState = speakerConfiguration.SpeakerType;
                    speaker.HiZCapable.EditableState = speakerConfiguration.HiZCapable;
                    speaker.HPFilter.EditableState = speakerConfiguration.HPFilter;

                    if (speakerConfiguration.SnapInfos != null)
                    {
                        lock (speaker.SpeakerSnapInfos)
                        {
                            speaker.SpeakerSnapInfos.Clear();
                            speaker.SpeakerSnapInfos.AddRange(speakerConfiguration.SnapInfos.Clone());
                        }
                    }

                    foreach (var wayConfiguration in speakerConfiguration.Ways)
                    {
                        var way = ways[wayConfiguration.Index];
                        way.Name.EditableState = wayConfiguration.Name;
                        way.State.EditableState = (DalroVio.Audio.Entities.RoutingLayout.Enums.WayState)wayConfiguration.State;
                        way.SpeakerPresetCustomIndex.EditableState = wayConfiguration.CustomIndex;

                        var ratedPower = way.RatedPower.GetStatus();
                        Blocks.RatedPower.FillStatusFromConfig(ratedPower, wayConfiguration.RatedPower);
                        way.RatedPower.SetStatus(ratedPower);
                    }
                }

                routing.ActiveSpeakerPresetName.EditableState = configuration.PresetName ?? string.Empty;
                routing.ActiveSpeakerApplication.EditableState = configuration.Application ?? string.Empty;
                routing.ActiveSpeakerRevision.EditableState = configuration.Revision ?? string.Empty;
                routing.ActiveSpeakerApplicationNotes.EditableState = configuration.ApplicationNotes ?? string.Empty;
            }
            finally
            {
                flexa.PauseCommandSend = wasPaused;
            }

            return ok;
        }

        #endregion
    }
}
