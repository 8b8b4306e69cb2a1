/*
 * Holds two palettes of nine WPF colours each, indexed by channel position. It also converts a
 * primary colour into the DalroVio.Graphics.Media colour type used for plotting.
 */
using System.Windows.Markup;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Common
{
    public static class ChannelColors
    {
        public static readonly System.Windows.Media.Color[] ChannelPrimaryColors = { System.Windows.Media.Colors.CornflowerBlue, System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Chartreuse, System.Windows.Media.Colors.Orange, System.Windows.Media.Color.FromRgb(34, 75, 113), System.Windows.Media.Color.FromRgb(104, 0, 63), System.Windows.Media.Color.FromRgb(147, 172, 49), System.Windows.Media.Color.FromRgb(191, 57, 0), System.Windows.Media.Colors.Purple };
        public static readonly System.Windows.Media.Color[] ChannelSecondaryColors = { System.Windows.Media.Colors.Plum, System.Windows.Media.Colors.DeepPink, System.Windows.Media.Colors.DarkGreen, System.Windows.Media.Colors.DarkGoldenrod, System.Windows.Media.Colors.DarkMagenta, System.Windows.Media.Colors.Goldenrod, System.Windows.Media.Colors.DarkKhaki, System.Windows.Media.Colors.DarkSalmon, System.Windows.Media.Colors.DarkViolet };

        /// <summary>
        /// The primary colour of the channel at this position, as a plot colour.
        /// </summary>
        public static DalroVio.Graphics.Media.Color GetPrimaryColorForChannel(int channelIndex)
        {
            // The index is used directly, so a channelIndex outside 0 to 8 throws
            // IndexOutOfRangeException; there is no wrap-around for further channels.
            var color = ChannelPrimaryColors[channelIndex];
            // Alpha, red, green and blue are copied one by one into the
            // DalroVio.Graphics.Media.Color value.
            return DalroVio.Graphics.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
