/*
 * Assigns speaker ways to free speakerables of a container and undoes such assignments. Assign
 * checks that the container and ways are free, asks the container for as many free speakerables as
 * there are ways using the first way's speaker preset, then assignSpeakerWay pairs way i with
 * speakerable i and loads speaker info for each pair. Every Unassign overload ends in the
 * IEnumerable<ISpeakerWay> form, which clears the ways and then removes the affected containers'
 * groupables from groups and zoneables from zones before splitting their ways.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class ISpeakerExtensions
    {
        private static bool assignSpeakerWay(this ISpeakerableContainer speakerableContainer, IList<ISpeakerable> speakerables, IList<ISpeakerWay> speakerWays, bool isSplitAssign)
        {
            // All pairs are checked with CanBeAssignedBy before any assignment, so a mismatch
            // leaves nothing changed.
            if (speakerWays.Count == 0 || speakerables.Count != speakerWays.Count || speakerableContainer == null)
            {
                return false;
            }

            if (speakerWays.Where((t, i) => !speakerables[i].CanBeAssignedBy(t)).Any())
            {
                return false;
            }

            var supportSpeakerPresetLoad = speakerableContainer as ISupportSpeakerPresetLoad;
            var result = true;

            // Set before the loop so the container knows during each assignment whether the ways
            // go in together or split.
            speakerableContainer.IsAssigningSpeakerWaysJoined = !isSplitAssign;

            for (int i = 0; i < speakerWays.Count; i++)
            {
                var speakerWay = speakerWays[i];

                // A failure stops the loop; ways assigned in earlier passes stay assigned and the
                // method returns false.
                if (!speakerWay.TryAssignSpeakerable(speakerables[i]))
                {
                    result = false;
                    break;
                }

                var speaker = speakerWay.Parent;
                List<ManufacturerEqCurveFile> loadedCurves = null;

                // Curves are read from the speaker for category indexes 0 to 2 before
                // TryLoadSpeakerInfo, and written back to the container afterwards in the same
                // index order.
                if (supportSpeakerPresetLoad != null)
                {
                    if (speaker is ISupportSpeakerPresetLoad loadable)
                    {
                        loadedCurves = new List<ManufacturerEqCurveFile>();

                        for (int c = 0; c < 3; c++)
                        {
                            loadedCurves.Add(loadable.GetLoadedCategoryCurveFile(c));
                        }
                    }
                }

                if (speakerableContainer.TryLoadSpeakerInfo(speaker.SpeakerPreset, speakerables[i].GlobalIndex, speakerWay.Index))
                {
                    // The container's HiZ state follows the speaker, and the speaker's selected
                    // power tap is activated only when HiZ ends up on.
                    speakerableContainer.IsHiZActive.EditableState = speaker.IsHizActive;

                    if (speakerableContainer.IsHiZActive.EditableState)
                    {
                        speakerableContainer.ActivateHiZTap(speaker.TransformerSettings.GlobalSelectedPowerTap as TransformerPowerTap);
                    }

                    if (supportSpeakerPresetLoad != null)
                    {
                        if (loadedCurves != null)
                        {
                            for (int c = 0; c < loadedCurves.Count; c++)
                            {
                                var curveFile = loadedCurves[c];
                                supportSpeakerPresetLoad.LoadCategoryCurveFile(c, curveFile);
                            }
                        }
                    }
                }
                else
                {
                    result = false;
                    // If speaker info cannot be loaded the way just assigned is released again
                    // before stopping.
                    speakerWay.TryAssignSpeakerable(null);
                    break;
                }
            }

            return result;
        }

        public static bool Assign(this ISpeakerableContainer speakerableContainer, ISpeaker speaker)
        {
            return speakerableContainer.Assign(speaker.Ways, false);
        }

        public static bool Assign(this ISpeaker speaker, ISpeakerableContainer speakerableContainer)
        {
            return speakerableContainer.Assign(speaker.Ways, false);
        }

        public static bool Assign(this ISpeakerableContainer speakerableContainer, ISpeakerWay speakerWay, bool isSplitAssign)
        {
            return speakerableContainer.Assign(new List<ISpeakerWay> { speakerWay }, isSplitAssign);
        }

        public static bool Assign(this ISpeakerableContainer speakerableContainer, IList<ISpeakerWay> speakerWays, bool isSplitAssign)
        {
            // A container that already has assigned ways, an empty list, or any way that already
            // has a member is refused.
            if (speakerableContainer == null ||
                speakerableContainer.HasAssignedWays ||
                speakerWays.Any(x => x.Member != null) ||
                speakerWays.Count == 0)
            {
                return false;
            }

            // Only the first way's Parent supplies the preset used to find free speakerables.
            var speaker = speakerWays[0].Parent;

            if (speaker == null)
            {
                return false;
            }

            if (!speakerableContainer.TryGetFreeSpeakerables(
                speaker.SpeakerPreset,
                speakerWays.Count,
                out List<ISpeakerable> freeSpeakerables,
                isSplitAssign)
                )
            {
                return false;
            }

            return speakerableContainer.assignSpeakerWay(freeSpeakerables, speakerWays, isSplitAssign);
        }

        public static void Unassign(this ISpeaker current)
        {
            Unassign(current.Ways);
        }

        public static void Unassign(this ISpeakerWay speakerWay)
        {
            Unassign(new[] { speakerWay });
        }

        public static void Unassign(this ISpeakerableContainer speakerableContainer)
        {
            Unassign(speakerableContainer.Speakerables);
        }

        public static void Unassign(this ISpeakerableEntity speakerableEntity)
        {
            Unassign(speakerableEntity.Speakerables);
        }

        public static void Unassign(this ISpeakerable speakerable)
        {
            // A null LinkedSpeakerWay is harmless: it becomes a one-item array and is filtered out
            // by the null check in the list overload.
            speakerable.LinkedSpeakerWay.Unassign();
        }

        public static void Unassign(this IEnumerable<ISpeakerable> speakerables)
        {
            speakerables.Select(x => x.LinkedSpeakerWay).Unassign();
        }

        public static void Unassign(this IEnumerable<ISpeakerWay> spkWays)
        {
            // Each container is recorded once, before its way is cleared, because Member is read
            // to find it.
            var speakerWays = spkWays.Where(x => x != null).ToList();
            var containers = new List<ISpeakerableContainer>();

            foreach (var speakerWay in speakerWays)
            {
                var currentSpeakerable = speakerWay.Member;
                var currentContainer = currentSpeakerable?.SpeakerableContainer;

                if (currentContainer != null && !containers.Contains(currentContainer))
                {
                    containers.Add(currentContainer);
                }

                speakerWay.TryAssignSpeakerable(null);
            }

            foreach (var ec in containers)
            {
                // Snapshots with ToList are taken because removing members from groups and zones
                // may change the collections being iterated.
                foreach (var group in ec.Groupables.ToList())
                {
                    foreach (var groupablesGroup in group.Groups.ToList())
                    {
                        groupablesGroup.Members.Remove(group);
                    }
                }

                foreach (var zoneable in ec.Zoneables.ToList())
                {
                    foreach (var groupablesGroup in zoneable.Zones.ToList())
                    {
                        groupablesGroup.Zoned.Remove(zoneable);
                    }
                }

                // A failed split is logged with the container's Guid; the method still goes on to
                // the remaining containers and returns nothing.
                if (ec.TrySplitWays() == false)
                {
                    IoC.Get<ILogWriterManager>().Write(LogMessageType.Error, $"SplitWays failed for {ec.Guid}");
                }
            }
        }
    }
}
