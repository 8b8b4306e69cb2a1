/*
 * Two-dimensional geometry helpers over Point: distance from a point to the infinite line through
 * two points, linear interpolation of X for a given Y and of Y for a given X, and intersection of
 * infinite lines and of bounded segments. Both intersection routines share the private cross
 * product and the parametric form a + t·(b − a), and the segment version falls back to isOnSegment
 * when the segments are collinear. A tolerance eps loosens every comparison against zero or
 * against segment ends.
 */
using System;
using System.Runtime.CompilerServices;
namespace DalroVio.Graphics;

public static class PointMath
{
    /// <summary>
    /// Returns a + t·(rx, ry); for a = (0,0), r = (4,2) and t = 0.5 it gives (2,1).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static Point addScaled(Point a, double rx, double ry, double t)
    {
        return new Point(a.X + t * rx, a.Y + t * ry);
    }

    /// <summary>
    /// Z component of the 2D cross product: zero when the vectors are parallel, and its sign tells
    /// which side b lies on relative to a.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double cross(double ax, double ay, double bx, double by)
    {
        return ax * by - ay * bx;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static bool isOnSegment(Point a, Point b, Point p, double eps)
    {
        double abX = b.X - a.X;
        double abY = b.Y - a.Y;
        double apX = p.X - a.X;
        double apY = p.Y - a.Y;
        // Collinearity is tested first, then the bounding-box check with eps slack, so a point
        // just past an end by up to eps still counts.
        if (Math.Abs(cross(abX, abY, apX, apY)) > eps)
        {
            return false;
        }

        return p.X >= Math.Min(a.X, b.X) - eps && p.X <= Math.Max(a.X, b.X) + eps &&
               p.Y >= Math.Min(a.Y, b.Y) - eps && p.Y <= Math.Max(a.Y, b.Y) + eps;
    }

    public static double FindPerpendicularDistance(Point p, Point p1, Point p2)
    {
        // A vertical line has no finite slope, so the horizontal gap is the distance; this branch
        // also catches p1 equal to p2.
        if (p1.X == p2.X)
        {
            return Math.Abs(p.X - p1.X);
        }

        double slope = (p2.Y - p1.Y) / (p2.X - p1.X);
        double intercept = p1.Y - slope * p1.X;
        // Point-to-line formula |m·x − y + c| / √(m² + 1); for p1 = (0,0), p2 = (1,1), p = (1,0)
        // it gives 1/√2 ≈ 0.707.
        return Math.Abs(slope * p.X - p.Y + intercept) / Math.Sqrt(Math.Pow(slope, 2.0) + 1.0);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double GetXBetweenPoints(double pointY, Point a, Point b)
    {
        return GetXBetweenPoints(pointY, a.X, a.Y, b.X, b.Y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double GetXBetweenPoints(double pointY, double aPointX, double aPointY, double bPointX, double bPointY)
    {
        // For a = (0,0), b = (4,2), pointY = 1 this gives 1·4/2 + 0 = 2; equal Y values divide by
        // zero, giving an infinity or NaN rather than an exception.
        return (pointY - aPointY) * (bPointX - aPointX) / (bPointY - aPointY) + aPointX;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double GetYBetweenPoints(double pointX, Point a, Point b)
    {
        return GetYBetweenPoints(pointX, a.X, a.Y, b.X, b.Y);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double GetYBetweenPoints(double pointX, double aPointX, double aPointY, double bPointX, double bPointY)
    {
        // Mirror of the X version; equal X values divide by zero the same way.
        return (pointX - aPointX) * (bPointY - aPointY) / (bPointX - aPointX) + aPointY;
    }

    public static bool TryIntersectLines(Point a, Point b, Point c, Point d, out Point intersection, out bool coincident,
        double eps = 1E-12)
    {
        intersection = default(Point);
        coincident = false;
        double x = b.X - a.X;
        double y = b.Y - a.Y;
        double cx = d.X - c.X;
        double cy = d.Y - c.Y;
        double ax = c.X - a.X;
        double ay = c.Y - a.Y;
        // A near-zero cross of the directions means the lines are parallel; they coincide only if
        // c also lies on line ab, and then c is reported.
        double d2 = cross(x, y, cx, cy);
        if (Math.Abs(d2) <= eps)
        {
            if (Math.Abs(cross(ax, ay, x, y)) <= eps)
            {
                coincident = true;
                intersection = c;
                return true;
            }
            return false;
        }

        // Solves a + t·(b − a) = c + u·(d − c) for t; t is unbounded, so the point may lie outside
        // both segments.
        double t = cross(ax, ay, cx, cy) / d2;
        intersection = addScaled(a, x, y, t);
        return true;
    }

    public static bool TryIntersectSegments(Point a, Point b, Point c, Point d, out Point intersection, out bool overlap,
        double eps = 1E-09)
    {
        intersection = default(Point);
        overlap = false;
        double minAbX = Math.Min(a.X, b.X);
        double maxAbX = Math.Max(a.X, b.X);
        double minAbY = Math.Min(a.Y, b.Y);
        double maxAbY = Math.Max(a.Y, b.Y);
        double minCdX = Math.Min(c.X, d.X);
        double maxCdX = Math.Max(c.X, d.X);
        double minCdY = Math.Min(c.Y, d.Y);
        double maxCdY = Math.Max(c.Y, d.Y);
        // Cheap rejection when the eps-widened bounding boxes do not touch.
        if (maxAbX < minCdX - eps || maxCdX < minAbX - eps || maxAbY < minCdY - eps || maxCdY < minAbY - eps)
        {
            return false;
        }

        double x = b.X - a.X;
        double y = b.Y - a.Y;
        double cx = d.X - c.X;
        double cy = d.Y - c.Y;
        double ax = c.X - a.X;
        double ay = c.Y - a.Y;
        double denominator = cross(x, y, cx, cy);
        if (Math.Abs(denominator) <= eps)
        {
            if (Math.Abs(cross(ax, ay, x, y)) > eps)
            {
                return false;
            }

            // For collinear segments, the first endpoint found inside the other segment (checked
            // c, d, a, b) stands for the whole overlap.
            if (isOnSegment(a, b, c, eps))
            {
                intersection = c;
                overlap = true;
                return true;
            }

            if (isOnSegment(a, b, d, eps))
            {
                intersection = d;
                overlap = true;
                return true;
            }

            if (isOnSegment(c, d, a, eps))
            {
                intersection = a;
                overlap = true;
                return true;
            }

            if (isOnSegment(c, d, b, eps))
            {
                intersection = b;
                overlap = true;
                return true;
            }

            return false;
        }

        double t = cross(ax, ay, cx, cy) / denominator;
        double u = cross(ax, ay, x, y) / denominator;
        // Both parameters must lie within [0,1] widened by eps, so the hit is on both segments.
        if (t >= 0.0 - eps && t <= 1.0 + eps && u >= 0.0 - eps && u <= 1.0 + eps)
        {
            intersection = addScaled(a, x, y, t);
            return true;
        }

        return false;
    }
}
