/*
 * Represents a scene as an id, index and name plus four lists of per-speaker, per-source, per-zone
 * and per-subzone settings. Clone deep-copies every list. ToMergedScene folds several scenes into
 * one by keeping the first entry for each id, with a special rule that lets a zone without an
 * active source take one from a later scene. IsEqual compares the identity fields first and then
 * each list keyed by its id.
 */
using DalroVio.Extensions;
using DalroVio.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class SceneStatus : ICloneable<SceneStatus>, IValuesEquatable<SceneStatus>
    {
        #region Public Properties

        public uint Id { get; set; }

        public uint Index { get; set; }

        public string Name { get; set; }

        public List<SpeakerSceneStatus> Speakers { get; set; }

        public List<SourceSceneStatus> Sources { get; set; }

        public List<ZoneSceneStatus> Zones { get; set; }

        public List<SubZoneSceneStatus> SubZones { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// All four lists must be non-null, since Select throws on null; each item is cloned, so
        /// edits to the copy never reach this scene.
        /// </summary>
        public SceneStatus Clone()
        {
            var scene = new SceneStatus()
            {
                Id = Id,
                Name = Name,
                Index = Index,
                Zones = Zones.Select(x => x.Clone()).ToList(),
                Sources = Sources.Select(x => x.Clone()).ToList(),
                Speakers = Speakers.Select(x => x.Clone()).ToList(),
                SubZones = SubZones.Select(x => x.Clone()).ToList(),
            };

            return scene;
        }

        /// <summary>
        /// Walks the scenes in order and keeps the first entry seen for each speaker, source, zone
        /// and subzone id; later duplicates are dropped. Merged entries are clones, so the input
        /// scenes are not modified. An empty list gets through the loop but then throws
        /// ArgumentOutOfRangeException at scenes[0].
        /// </summary>
        public static SceneStatus ToMergedScene(List<SceneStatus> scenes)
        {
            var mergedSpeakers = new List<SpeakerSceneStatus>();
            var mergedSources = new List<SourceSceneStatus>();
            var mergedZones = new List<ZoneSceneStatus>();
            var mergedSubZones = new List<SubZoneSceneStatus>();

            foreach (var scene in scenes)
            {
                foreach (var speaker in scene.Speakers)
                {
                    // Each item triggers a linear scan of the merged list, so the cost grows with
                    // the square of the entry count.
                    var x = mergedSpeakers.FirstOrDefault(x => x.SpeakerId == speaker.SpeakerId);
                    if (x == null)
                    {
                        mergedSpeakers.Add(speaker.Clone());
                    }
                }

                foreach (var source in scene.Sources)
                {
                    var x = mergedSources.FirstOrDefault(x => x.SourceId == source.SourceId);
                    if (x == null)
                    {
                        mergedSources.Add(source.Clone());
                    }
                }

                foreach (var zone in scene.Zones)
                {
                    var x = mergedZones.FirstOrDefault(x => x.ZoneId == zone.ZoneId);
                    if (x == null)
                    {
                        mergedZones.Add(zone.Clone());
                    }
                    else if (x.ActiveSource == 0 && zone.ActiveSource != 0)
                    {
                        // A zone first seen with ActiveSource 0 takes its source, mute, gain,
                        // filters and priority source from the first later scene with a nonzero
                        // source: zone 3 with source 0 and gain -10 in scene A, and source 5 with
                        // gain -20 in scene B, merges to source 5 and gain -20. Once set, the
                        // source is nonzero, so further scenes no longer override it.
                        x.ActiveSource = zone.ActiveSource;
                        x.Mute = zone.Mute;
                        x.Gain = zone.Gain;
                        // The filters are cloned so the merged zone shares no filter objects with
                        // the input scene.
                        x.Filters = zone.Filters.Select(x => x.Clone()).ToList();
                        x.ActiveSourceByPriority = zone.GetActiveSourceByPriorityCloneOrDefault();
                    }
                }

                foreach (var subZone in scene.SubZones)
                {
                    var x = mergedSubZones.FirstOrDefault(x => x.SubZoneId == subZone.SubZoneId);
                    if (x == null)
                    {
                        mergedSubZones.Add(subZone.Clone());
                    }
                }
            }


            // Identity comes from the first scene only; the ids and names of the other scenes are
            // discarded.
            var mergedScene = new SceneStatus()
            {
                Id = scenes[0].Id,
                Name = scenes[0].Name,
                Index = scenes[0].Index,
                Sources = mergedSources,
                Speakers = mergedSpeakers,
                Zones = mergedZones,
                SubZones = mergedSubZones,
            };

            return mergedScene;
        }

        /// <summary>
        /// Checks the cheap identity fields before the lists and stops at the first difference;
        /// each list goes through the list extension with its id selector.
        /// </summary>
        public bool IsEqual(SceneStatus status)
        {
            if (Id == status.Id &&
                Name == status.Name &&
                Index == status.Index)
            {
                if (Speakers.IsEqual(status.Speakers, x => x.SpeakerId))
                {
                    if (Sources.IsEqual(status.Sources, x => x.SourceId))
                    {
                        if (Zones.IsEqual(status.Zones, x => x.ZoneId))
                        {
                            if (SubZones.IsEqual(status.SubZones, x => x.SubZoneId))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
