/*
 * Makes a WPF colour lighter or darker, and maps colours between WPF's Color and this library's
 * Media.Color. A mapping copies the alpha, red, green and blue bytes unchanged and works on single
 * colours or on lazy sequences.
 */
using PrivomexColor = DalroVio.Graphics.Media.Color;
using System.Collections.Generic;
using System.Linq;
using WpfColor = System.Windows.Media.Color;

namespace DalroVio.Graphics.Windows.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Adds the same amount to red, green and blue and keeps alpha. Each sum is capped at 255
        /// before the byte cast, so a channel of 250 with threshold 10 gives 255 rather than
        /// wrapping.
        /// </summary>
        public static WpfColor HigherColor(this WpfColor color, int threshold)
        {
            var red = color.R + threshold;
            var green = color.G + threshold;
            var blue = color.B + threshold;
            red = red > 255 ? 255 : red;
            green = green > 255 ? 255 : green;
            blue = blue > 255 ? 255 : blue;

            return WpfColor.FromArgb(color.A, (byte)red, (byte)green, (byte)blue);
        }

        /// <summary>
        /// Subtracts the amount from each colour channel with a floor of 0, so a channel of 5 with
        /// threshold 10 becomes 0; alpha is kept as it is.
        /// </summary>
        public static WpfColor LowerColor(this WpfColor color, int threshold)
        {
            var red = color.R - threshold;
            var green = color.G - threshold;
            var blue = color.B - threshold;
            red = red < 0 ? 0 : red;
            green = green < 0 ? 0 : green;
            blue = blue < 0 ? 0 : blue;

            return WpfColor.FromArgb(color.A, (byte)red, (byte)green, (byte)blue);
        }

        public static PrivomexColor ToGarsalinColor(this WpfColor color)
        {
            return PrivomexColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static IEnumerable<PrivomexColor> ToGarsalinColor(this IEnumerable<WpfColor> colors)
        {
            // Select defers the work, so each enumeration of the result converts the source
            // colours again.
            return colors.Select(ToGarsalinColor);
        }

        public static WpfColor ToWpfColor(this PrivomexColor color)
        {
            return WpfColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static IEnumerable<WpfColor> ToWpfColor(this IEnumerable<PrivomexColor> colors)
        {
            return colors.Select(ToWpfColor);
        }
    }
}
