/*
 * Converts mixed selections of speakers and speaker ways into distinct ways or distinct speakers.
 * The non-generic overloads cast through OfType<object>, which also drops null items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Windows.Speakers;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class IEnumerableExtensions
    {
        public static IEnumerable<ISpeakerWay> SelectManySpeakerWays(this IEnumerable source)
        {
            return source.OfType<object>().SelectManySpeakerWays();
        }

        public static IEnumerable<ISpeakerWay> SelectManySpeakerWays(this IEnumerable<object> source)
        {
            // A speaker expands to its Ways; any other item passes through and is kept only if it
            // is an ISpeakerWay, so a way and its own speaker collapse to one set without repeats.
            return source
                .SelectMany(x => (x is ISpeaker speaker) ? (IEnumerable<object>)speaker.Ways : new[] { x })
                .OfType<ISpeakerWay>()
                .Distinct();
        }

        /// <summary>
        /// True when <paramref name="index"/> is a position of the collection (0 to Count - 1).
        /// </summary>
        public static bool ContainsIndex<T>(this ICollection<T> source, int index)
        {
            return index >= 0 && index < source.Count;
        }

        public static IEnumerable<ISpeaker> SelectSpeakers(this IEnumerable source)
        {
            return source.OfType<object>().SelectSpeakers();
        }

        public static IEnumerable<ISpeaker> SelectSpeakers(this IEnumerable<object> source)
        {
            // A way is replaced by its Parent speaker, so picking two ways of one speaker yields
            // that speaker once.
            return source.Select(x => (x is ISpeakerWay way) ? way.Parent : x).OfType<ISpeaker>().Distinct();
        }
    }
}
