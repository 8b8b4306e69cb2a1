/*
 * Maps data-space points to visual coordinates by scaling X and scaling Y before subtracting it
 * from the visual height, so larger Y values sit higher on screen.
 */
using System.Windows;
using DalroVio.Extensions;

namespace DalroVio.Controls.Extensions;

public static class PointExtensions
{
    public static Point ToVisualSpace(this Point point, double xScale, double yScale, double maxHeight)
    {
        // Example: xScale 2, yScale 3, maxHeight 100 and point (5, 10) give (10, 70).
        return new Point(point.X * xScale, maxHeight - point.Y * yScale);
    }
}

public static class PointArrayExtensions
{
    public static Point[] ToVisualSpace(this Point[] points, double xScale, double yScale, double maxHeight)
    {
        // Results go into a new array of the same length, and the input array is not changed.
        Point[] visualSpacePoints = new Point[points.Length];
        for (var index = 0; index < points.Length; index++)
        {
            visualSpacePoints[index] = points[index].ToVisualSpace(xScale, yScale, maxHeight);
        }

        return visualSpacePoints;
    }

    public static Point[] ToVisualSpace(this Point[] points, double visualWidth, double visualHeight, Point min, Point max)
    {
        // Example: width 200 over an X range of 10 to 60 gives an xScale of 4. Equal min and max
        // give an infinite or NaN scale.
        var xScale = visualWidth / (max.X - min.X);
        var yScale = visualHeight / (max.Y - min.Y);
        return points.ToVisualSpace(xScale, yScale, visualHeight);
    }
}
