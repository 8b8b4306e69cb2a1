using System;
using System.Globalization;

namespace DalroVio.Graphics;

/// <summary>
/// A point of a plane (for example a curve's frequency and value), free of any UI library.
/// </summary>
[Serializable]
public struct Point : IEquatable<Point>
{
    public double X { get; set; }
    public double Y { get; set; }

    public Point(double x, double y)
    {
        X = x;
        Y = y;
    }

    public bool Equals(Point other) => X.Equals(other.X) && Y.Equals(other.Y);

    public override bool Equals(object obj) => obj is Point other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(X, Y);

    public static bool operator ==(Point a, Point b) => a.Equals(b);

    public static bool operator !=(Point a, Point b) => !a.Equals(b);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
}
