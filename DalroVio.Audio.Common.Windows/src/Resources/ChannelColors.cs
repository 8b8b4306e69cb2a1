/*
 * Two colour palettes of nine entries each, intended to be indexed by channel.
 */
using System.Windows.Media;

namespace DalroVio.Audio.Common.Windows.Resources
{
    public static class ChannelColors
    {
        public static readonly Color[] ChannelPrimaryColors = {
            Colors.CornflowerBlue,
            Colors.Red,
            Colors.Chartreuse,
            Colors.Orange,
            Color.FromRgb(0x22, 0x4B, 0x71),
            Color.FromRgb(0x68, 0x00, 0x3F),
            Color.FromRgb(0x93, 0xAC, 0x31),
            Color.FromRgb(0xBF, 0x39, 0x00),
            Colors.Purple,
        };

        /// <summary>
        /// This array has the same length as the primary palette, so one index selects one colour
        /// from each.
        /// </summary>
        public static readonly Color[] ChannelSecondaryColors = {
            Colors.Plum,
            Colors.DeepPink,
            Colors.DarkGreen,
            Colors.DarkGoldenrod,
            Colors.DarkMagenta,
            Colors.Goldenrod,
            Colors.DarkKhaki,
            Colors.DarkSalmon,
            Colors.DarkViolet,
        };
    }
}
