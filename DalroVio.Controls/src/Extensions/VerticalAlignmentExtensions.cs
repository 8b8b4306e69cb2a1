/*
 * Turns a vertical alignment into a 0–1 multiplier, with Top in the place of Left. Relative gives
 * Top 1 and Bottom 0, while absolute gives Top 0 and Bottom 1.
 */
using System.Windows;
using DalroVio.Controls.Extensions;

namespace DalroVio.Controls.Extensions;

public static class VerticalAlignmentExtensions
{
    public static double ToRelativeOffsetMultiplier(this VerticalAlignment alignment)
    {
        if (alignment == VerticalAlignment.Top)
        {
            return 1;
        }
        else if (alignment == VerticalAlignment.Bottom)
        {
            return 0;
        }
        else
        {
            // Center and Stretch both get the midpoint, 0.5.
            return 0.5;
        }
    }

    public static double ToAbsoluteOffsetMultiplier(this VerticalAlignment alignment)
    {
        if (alignment == VerticalAlignment.Top)
        {
            return 0;
        }
        else if (alignment == VerticalAlignment.Bottom)
        {
            return 1;
        }
        else
        {
            // Center and Stretch both fall through to 0.5 here as well.
            return 0.5;
        }
    }
}
