/*
 * Orders groupable items for sorted display, first by amplifier name with ordinal comparison and
 * then by channel index within the same amplifier. Default is one shared instance, created lazily
 * through a nested static class.
 */
using System.Collections;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Features.GroupOverview.Comparers
{
    public class ChannelComparer : IComparer
    {
        public static ChannelComparer Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly ChannelComparer _Instance = new ChannelComparer();
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            if (x != null && y != null && x is IGroupable && y is IGroupable)
            {
                var channel1 = x as IGroupable;
                var channel2 = y as IGroupable;

                // Example: two channels on the same amplifier with Index 3 and 1 give 2, so index
                // 1 sorts first. A null argument or one that is not IGroupable compares as equal
                // (0).
                if (channel1.AmplifierName == channel2.AmplifierName)
                    return (channel1.Index - channel2.Index);
                return string.CompareOrdinal(channel1.AmplifierName, channel2.AmplifierName);
            }
            return 0;
        }

        #endregion
    }
}
