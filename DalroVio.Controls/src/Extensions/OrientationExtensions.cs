/*
 * Swaps Horizontal and Vertical. Any other value, such as an integer cast to Orientation, throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Windows.Controls;

namespace DalroVio.Controls.Extensions;

public static class OrientationExtensions
{
    public static Orientation Not(this Orientation orientation)
    {
        switch (orientation)
        {
            case Orientation.Horizontal:
            {
                return Orientation.Vertical;
            }

            case Orientation.Vertical:
            {
                return Orientation.Horizontal;
            }

            default:
            {
                throw new ArgumentOutOfRangeException(nameof(orientation), orientation, null);
            }
        }
    }
}
