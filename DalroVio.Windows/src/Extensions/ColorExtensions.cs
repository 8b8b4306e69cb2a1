/*
 * Converts WPF colors to HSVA and shifts a color's red, green and blue channels down or up by a
 * fixed amount. Each channel is clamped to 0–255 and alpha is left unchanged.
 */
using System;
using System.Windows.Media;
using DalroVio.Extensions;
using DalroVio.Graphics.Media;
using Color = System.Windows.Media.Color;

namespace DalroVio.Windows.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Converts a <see cref="Color"/> to it <see cref="HsvaColor"/> representation.
        /// </summary>
        /// <param name="color"> The <see cref="Color"/> to convert. </param>
        /// <returns> The <see cref="HsvaColor"/> representation. </returns>
        public static HsvaColor ToHsva(this Color color)
        {
            // Channels are scaled to 0..1 so that saturation, value and alpha come out in that
            // range.
            double r = color.R / 255.0;
            double g = color.G / 255.0;
            double b = color.B / 255.0;

            double chroma, min, max;
            double hue = 0;

            min = Math.Min(Math.Min(r, g), b);
            max = Math.Max(Math.Max(r, g), b);
            // Chroma is the spread between the strongest and weakest channel. For example, (200,
            // 100, 0) gives max 0.784, min 0 and chroma 0.784, so saturation is 1 and value is
            // 0.784.
            chroma = max - min;

            // Saturation
            double saturation;
            // Black has max 0, so saturation is set to 0 here instead of dividing by zero.
            if (max == 0) { saturation = 0; }
            else { saturation = chroma / max; }

            // Value
            double value = max;

            // Hue
            if (chroma == 0) { hue = 0; }
            else if (max == r) { hue = ((60 * (g - b) / chroma)).Wrap(0, 360, false); }
            else if (max == g) { hue = (60 * (b - r) / chroma + 120).Wrap(0, 360, false); }
            else { hue = (60 * (r - g) / chroma + 240).Wrap(0, 360, false); }

            // Hue is in degrees, while saturation, value and alpha are fractions of 1.
            return new HsvaColor(hue, saturation, value, color.A / 255.0);
        }

        public static Color LowerColor(this Color color, int threshold)
        {
            int red = color.R - threshold;
            int green = color.G - threshold;
            int blue = color.B - threshold;

            // Clamping before the byte cast stops wraparound: R 10 with threshold 30 becomes 0,
            // not 236.
            red = red < 0 ? 0 : red;
            green = green < 0 ? 0 : green;
            blue = blue < 0 ? 0 : blue;

            return Color.FromArgb(color.A, (byte)red, (byte)green, (byte)blue);
        }

        public static Color HigherColor(this Color color, int threshold)
        {
            int red = color.R + threshold;
            int green = color.G + threshold;
            int blue = color.B + threshold;

            // Clamping before the cast stops overflow: R 250 plus 10 becomes 255, not 4.
            red = red > 255 ? 255 : red;
            green = green > 255 ? 255 : green;
            blue = blue > 255 ? 255 : blue;

            return Color.FromArgb(color.A, (byte)red, (byte)green, (byte)blue);
        }
    }
}
