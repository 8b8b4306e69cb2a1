/*
 * Every Unassign overload ends up in the IEnumerable<ISpeakerWay> overload, turning speakers,
 * containers, entities and speakerables into their linked ways. That overload drops null ways and
 * detaches each remaining way by assigning it null. It also collects each distinct container of
 * the ways' former members. For those containers, every groupable is removed from all its groups,
 * and the container is asked to split its ways; failures are logged through the IoC-resolved log
 * manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Diagnostics.Logging;
using DalroVio.Windows.Grouping;
using DalroVio.Windows.Speakers;

namespace DalroVio.Windows.Extensions
{
    public static class ISpeakerExtensions
    {
        public static void Unassign(this ISpeaker current)
        {
            Unassign(current.Ways);
        }

        public static void Unassign(this ISpeakerWay speakerWay)
        {
            Unassign(new ISpeakerWay[] { speakerWay });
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
            // A speakerable with no linked way passes a null here, which the final overload
            // filters out, so nothing happens.
            Unassign(speakerable.LinkedSpeakerWay);
        }

        public static void Unassign(this IEnumerable<ISpeakerable> speakerables)
        {
            Unassign(speakerables.Select(x => x.LinkedSpeakerWay));
        }

        public static void Unassign(this IEnumerable<ISpeakerWay> spkWays)
        {
            // ToList takes a snapshot of the ways before any of them is detached, so a lazy input
            // such as the Select above is read only once.
            var ways = spkWays.Where(x => x != null).ToList();

            // Get affected speakerable containers (channels)
            var allAffectedContainers = new List<ISpeakerableContainer>();

            // Unassign the speaker ways from the channels
            foreach (var way in ways)
            {
                // Get affected speakerable containers (channels)
                var speakerable = way.Member;
                if (speakerable != null)
                {
                    // The member and its container are read before TryAssignSpeakerable(null)
                    // detaches the way further down.
                    var affectedSpeakerableContainer = speakerable.SpeakerableContainer;
                    if (affectedSpeakerableContainer != null && !allAffectedContainers.Contains(affectedSpeakerableContainer))
                        allAffectedContainers.Add(affectedSpeakerableContainer);
                }

                // Unassign speaker way
                way.TryAssignSpeakerable(null);
            }

            // Maintain affected containers' groups
            foreach (var container in allAffectedContainers)
            {
                // Both loops work on copied lists in case removing a member updates the
                // collections being iterated.
                foreach (var groupable in container.Groupables.ToList())
                {
                    foreach (var group in groupable.Groups.ToList())
                    {
                        group.Members.Remove(groupable);
                    }
                }
                if (!container.TrySplitWays())
                {
                    // A failed split is only logged, and the remaining containers are still
                    // processed.
                    IoC.Get<ILogWriterManager>().Write(LogMessageType.Error, String.Format("SplitWays failed for {0}", container.Guid));
                }
            }

        }
    }
}
