namespace DalroVio.Controls.Designer
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Routes a connection as horizontal and vertical segments from its start point through its break
    /// points; the corners are chosen outside the bounds of the two connected items where possible.
    /// </summary>
    public static class ConnectionPathFinder
    {
        /// <summary>
        /// The corner points of the route, starting with <paramref name="start"/> and ending with the
        /// corner before <paramref name="end"/> (the end point itself is not included).
        /// </summary>
        public static List<Point> GeneratePoints(Point start, List<Point> breakPoints, Point end, Rect sourceBounds, Rect targetBounds)
        {
            var result = new List<Point> { start };
            var previous = start;

            foreach (var point in breakPoints ?? new List<Point>())
            {
                AddCorner(result, previous, point, sourceBounds, targetBounds);
                result.Add(point);
                previous = point;
            }

            AddCorner(result, previous, end, sourceBounds, targetBounds);
            return result;
        }

        private static void AddCorner(List<Point> result, Point from, Point to, Rect sourceBounds, Rect targetBounds)
        {
            if (from.X == to.X || from.Y == to.Y)
            {
                return;
            }

            // Horizontal first, unless that corner falls inside one of the items.
            var corner = new Point(to.X, from.Y);
            if (Inside(corner, sourceBounds) || Inside(corner, targetBounds))
            {
                corner = new Point(from.X, to.Y);
            }
            result.Add(corner);
        }

        private static bool Inside(Point point, Rect bounds)
        {
            return !bounds.IsEmpty && point.X > bounds.Left && point.X < bounds.Right && point.Y > bounds.Top && point.Y < bounds.Bottom;
        }
    }
}
