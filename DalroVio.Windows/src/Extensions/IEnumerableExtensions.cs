using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Windows.Speakers;

namespace DalroVio.Windows.Extensions
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Returns true at the first item the predicate accepts, so the rest of the source is not
        /// enumerated; an empty source gives false.
        /// </summary>
        public static bool Contains<T>(this IEnumerable<T> source, Predicate<T> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            foreach (T item in source)
            {
                if (predicate(item))
                {
                    return true;
                }
            }

            return false;
        }

        public static IEnumerable<ISpeakerWay> SelectManySpeakerWays(this IEnumerable source)
        {
            // OfType<object> drops null items before they reach the typed overload.
            return source.OfType<object>().SelectManySpeakerWays();
        }

        /// <summary>
        /// Giving an enumerable of <see cref="ISpeaker"/> and <see cref="ISpeakerWay"/> we want each <see cref="ISpeakerWay"/>
        /// </summary>
        public static IEnumerable<ISpeakerWay> SelectManySpeakerWays(this IEnumerable<object> source)
        {
            // A speaker is replaced by its own ways and anything else passes as itself; non-way
            // items are then dropped and Distinct keeps a way listed once even when both it and
            // its speaker were selected.
            return source.SelectMany(x => { var speaker = x as ISpeaker; return speaker != null ? (IEnumerable<object>)speaker.Ways : new[] { x }; }).OfType<ISpeakerWay>().Distinct();
        }

        public static IEnumerable<ISpeaker> SelectSpeakers(this IEnumerable source)
        {
            return source.OfType<object>().SelectSpeakers();
        }

        /// <summary>
        /// Giving an enumerable of <see cref="ISpeaker"/> and <see cref="ISpeakerWay"/> we want each <see cref="ISpeaker"/>.
        /// <see cref="ISpeakerWay"/> is converted into its parent and every object that could not be converted into <see cref="ISpeaker"/>
        /// or has no parent is removed.
        /// </summary>
        public static IEnumerable<ISpeaker> SelectSpeakers(this IEnumerable<object> source)
        {
            // Each way becomes its parent, so a speaker and two of its ways collapse to one
            // speaker after Distinct; a way with a null parent is dropped by OfType.
            return source.Select(x => { var way = x as ISpeakerWay; return way != null ? way.Parent : x; }).OfType<ISpeaker>().Distinct();
        }
    }
}
