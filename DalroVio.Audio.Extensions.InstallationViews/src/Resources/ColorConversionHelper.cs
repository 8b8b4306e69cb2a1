/*
 * Converts between WPF Color values and hex strings with the channels in R, G, B, A order.
 * FromRGBAHex parses a string that may carry a '#', and ToRGBAHex writes one back with alpha last.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

/*===========================================================================*/
namespace DalroVio.Audio.Extensions.InstallationViews.Resources
{
    /*================================================================*/
    public static class ColorConversionHelper
    {
        /*================================================================*/
        public static Color FromRGBAHex(string color)
        {
            // Every '#' is removed, not only a leading one, so the digit positions below count
            // from the first hex digit.
            color = color.Replace("#", "");
            // Fewer than six digits gives opaque black instead of an exception.
            if (color.Length < 6)
                return Colors.Black;
            // Pairs are read left to right, for example "#10203040" gives R=0x10, G=0x20, B=0x30,
            // A=0x40. With six or seven digits, alpha is 255, and any digits past the eighth are
            // ignored.
            return new Color
            {
                R = byte.Parse(color.Substring(0, 2), NumberStyles.AllowHexSpecifier),
                G = byte.Parse(color.Substring(2, 2), NumberStyles.AllowHexSpecifier),
                B = byte.Parse(color.Substring(4, 2), NumberStyles.AllowHexSpecifier),
                A = color.Length >= 8 ? byte.Parse(color.Substring(6, 2), NumberStyles.AllowHexSpecifier) : (byte)255,
            };
        }

        /*================================================================*/
        public static string ToRGBAHex(this Color color)
        {
            // Always writes eight uppercase digits with alpha last, so a color with A=255 becomes
            // "#RRGGBBFF", which FromRGBAHex reads back to the same color.
            return $"#{color.R:X2}{color.G:X2}{color.B:X2}{color.A:X2}";
        }
        /*================================================================*/
    }
    /*================================================================*/
}
/*===========================================================================*/
