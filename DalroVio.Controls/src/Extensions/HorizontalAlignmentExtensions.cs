/*
 * Turns a horizontal alignment into a 0–1 multiplier in two opposite ways. Relative gives Left 1
 * and Right 0, while absolute gives Left 0 and Right 1.
 */
using System.Windows;
using DalroVio.Controls.Extensions;

namespace DalroVio.Controls.Extensions;

public static class HorizontalAlignmentExtensions
{
    public static double ToRelativeOffsetMultiplier(this HorizontalAlignment alignment)
    {
        if (alignment == HorizontalAlignment.Left)
        {
            return 1;
        }

        if (alignment == HorizontalAlignment.Right)
        {
            return 0;
        }

        // Center and Stretch both land here.
        return 0.5;
    }

    public static double ToAbsoluteOffsetMultiplier(this HorizontalAlignment alignment)
    {
        if (alignment == HorizontalAlignment.Left)
        {
            return 0;
        }

        if (alignment == HorizontalAlignment.Right)
        {
            return 1;
        }

        return 0.5;
    }
}
