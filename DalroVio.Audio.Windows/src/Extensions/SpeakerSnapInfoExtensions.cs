/*
 * Copies a sequence of snap info items into a new list, calling each item's own Clone.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Windows.Status;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class SpeakerSnapInfoExtensions
    {
        public static List<SpeakerSnapInfo> Clone(this IEnumerable<SpeakerSnapInfo> current) => current.Select(x => x.Clone()).ToList();
    }
}
