/*
 * Maps between WPF's Orientation and this library's Orientation in both directions; the two
 * orientation type converters use these helpers.
 */
using System;
using DalroVio.Graphics.Enums;
using WpfOrientation = System.Windows.Controls.Orientation;

namespace DalroVio.Graphics.Windows.Extensions
{
    public static class OrientationExtensions
    {
        /// <summary>
        /// Only Horizontal and Vertical are mapped. Any other value, such as an integer cast to the
        /// enum, throws ArgumentOutOfRangeException instead of passing through.
        /// </summary>
        public static Orientation ToGarsalinOrientation(this WpfOrientation orientation)
        {
            switch (orientation)
            {
                case WpfOrientation.Horizontal:
                    return Orientation.Horizontal;
                case WpfOrientation.Vertical:
                    return Orientation.Vertical;
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }

        /// <summary>
        /// The same rule in reverse: unknown values throw rather than falling back to a default.
        /// </summary>
        public static WpfOrientation ToWpfOrientation(this Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return WpfOrientation.Horizontal;
                case Orientation.Vertical:
                    return WpfOrientation.Vertical;
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }
    }
}
