/*
 * Geometry helpers on WPF types for plotting. They compute padded bounding boxes of point sets,
 * the matrix that maps a data rectangle onto a view with zoom, pan and axis flips, and grid
 * spacings picked from a set of steps in each power of the base. GetBoundingBox widens degenerate
 * ranges through EnsureNonZeroBounding before it pads them, and GetMiddlePoint builds on
 * GetBoundingBox. The Point, Rect, Matrix and Vector aliases select the WPF types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DalroVio.Graphics.Extensions;
using DalroVio.Graphics.Windows.Extensions;

namespace DalroVio.Graphics.Windows
{
    using Matrix = System.Windows.Media.Matrix;
    using Point = System.Windows.Point;
    using Rect = System.Windows.Rect;
    using Vector = System.Windows.Vector;

    public static class Utilities
    {
        public static Matrix ComputeFillViewTransformMatrix(Rect boundingBox, double width, double height, bool flipX, bool flipY)
        {
            Point min, max;
            // A zoom of -1 on an axis mirrors that axis and pan is zero. This overload discards
            // the computed corners.
            return ComputeViewTransformMatrix(boundingBox, width, height, new Vector(flipX ? -1 : 1, flipY ? -1 : 1), new Vector(0, 0), out min, out max);
        }

        public static Matrix ComputeFillViewTransformMatrix(Rect boundingBox, double width, double height, bool flipX, bool flipY, out Point transformedMin, out Point transformedMax)
        {
            return ComputeViewTransformMatrix(boundingBox, width, height, new Vector(flipX ? -1 : 1, flipY ? -1 : 1), new Vector(0, 0), out transformedMin, out transformedMax);
        }

        public static void ComputeSpacingMultipliers(double startValue, double endValue, double spacing, out int start, out int end)
        {
            // Rounds outward so that the index range covers both values. For example, 3.5 to 17.2
            // with spacing 5 gives 0.7 and 3.44, which become 0 and 4.
            start = (int)Math.Floor(startValue / spacing);
            end = (int)Math.Ceiling(endValue / spacing);
        }

        public static Matrix ComputeViewTransformMatrix(Rect boundingBox, double width, double height, Vector zoom, Vector pan, out Point transformedMin, out Point transformedMax)
        {
            // A zero-sized view has no scale to compute, so the identity matrix is returned and
            // the corners are the box's own.
            if (width == 0 || height == 0)
            {
                transformedMin = boundingBox.TopLeft;
                transformedMax = boundingBox.BottomRight;
                return Matrix.Identity;
            }

            transformedMin = boundingBox.TopLeft;
            // Pan is measured in box widths and heights. A positive pan.X moves the window left,
            // while a positive pan.Y moves it down.
            transformedMin.Offset(-boundingBox.Width * pan.X, boundingBox.Height * pan.Y);
            // Centres the zoom. With zoom 2 and a box width of 100, the visible width is 50 and
            // min moves 25 in. With zoom -1, min moves a full width to the far edge.
            transformedMin.Offset(0.5 * boundingBox.Width * (1 - 1 / zoom.X), 0.5 * boundingBox.Height * (1 - 1 / zoom.Y));

            transformedMax = transformedMin;
            // max sits one visible span past min. A negative zoom puts max before min on that
            // axis.
            transformedMax.Offset(boundingBox.Width / zoom.X, boundingBox.Height / zoom.Y);

            // View pixels per data unit, with the zoom folded in. For example, a box width of 100
            // in a 200-wide view at zoom 1 gives 2, and at zoom -1 it gives -2.
            var scale = new Point {
                X = width / boundingBox.Width * zoom.X,
                Y = height / boundingBox.Height * zoom.Y,
            };
            var t = Matrix.Identity;
            // The translate comes first and the scale second, so a point p maps to (p -
            // transformedMin) * scale. With the zoom -1 example, a data X of 0 lands at 200 and a
            // data X of 100 lands at 0.
            t.Translate(-transformedMin.X, -transformedMin.Y);
            t.Scale(scale.X, scale.Y);

            // A matrix with no inverse, such as one whose scale is zero on an axis, is replaced by
            // the identity so that callers can still invert it.
            if (!t.HasInverse)
            {
                t = Matrix.Identity;
            }
            return t;
        }

        public static void EnsureNonZeroBounding(ref Point min, ref Point max)
        {
            // Uses the default spread of 5 percent.
            EnsureNonZeroBounding(ref min, ref max, 0.05);
        }

        /// <summary>
        /// Widens a degenerate range so later divisions by its size are never zero. A zero value
        /// becomes 0 to 1; any other value is spread by the factor, 10 with factor 0.05 giving 9.5
        /// to 10.5. A negative value is spread the same way, so min stays below max.
        /// </summary>
        public static void EnsureNonZeroBounding(ref Point min, ref Point max, double ensureFactor)
        {
            // The factor is checked before either point changes, and a value outside [0, 1)
            // throws.
            if (ensureFactor < 0 || ensureFactor >= 1)
            {
                throw new ArgumentOutOfRangeException("ensureFactor", "Ensure factor must be greater than or equal to 0 and lower than 1");
            }

            // Only an axis whose range is exactly zero is changed; a range with any width is left
            // as it is. Y and X are handled independently.
            if (max.Y == min.Y)
            {
                if (max.Y == 0)
                {
                    max.Y = 1;
                    min.Y = 0;
                }
                else
                {
                    max.Y += Math.Abs(max.Y) * ensureFactor;
                    min.Y -= Math.Abs(min.Y) * ensureFactor;
                }
            }

            if (max.X == min.X)
            {
                if (max.X == 0)
                {
                    max.X = 1;
                    min.X = 0;
                }
                else
                {
                    max.X += Math.Abs(max.X) * ensureFactor;
                    min.X -= Math.Abs(min.X) * ensureFactor;
                }
            }
        }

        public static Rect GetBoundingBox(double oversizeFactor, double ensureFactor, IEnumerable<Point> points)
        {
            // The padding factor must lie in [0, 1). The exception names the argument
            // oversizePercentage.
            if (oversizeFactor < 0 || oversizeFactor >= 1)
            {
                throw new ArgumentOutOfRangeException("oversizePercentage", "The oversize must be greater or equal to 0 and lower then 1");
            }

            Point min, max;

            // Count() walks the sequence once and the loop walks it again, so the sequence must
            // give the same points both times. A null or empty input becomes a box at the origin,
            // which EnsureNonZeroBounding widens to 0 to 1.
            if (points != null && points.Count() > 0)
            {
                // The starting values are the opposite extremes, so the first point sets both min
                // and max.
                min = new Point(double.MaxValue, double.MaxValue);
                max = new Point(double.MinValue, double.MinValue);
                foreach (var p in points)
                {
                    min.X = Math.Min(p.X, min.X);
                    min.Y = Math.Min(p.Y, min.Y);

                    max.X = Math.Max(p.X, max.X);
                    max.Y = Math.Max(p.Y, max.Y);
                }
            }
            else
            {
                min = new Point(0, 0);
                max = new Point(0, 0);
            }

            // Runs before the padding, because padding a zero-width range would add nothing.
            EnsureNonZeroBounding(ref min, ref max, ensureFactor);

            // max first grows by half the padding factor times the span. For example, a span of 0
            // to 10 with factor 0.2 moves max to 11.
            max.X += (max.X - min.X) * oversizeFactor * 0.5;
            max.Y += (max.Y - min.Y) * oversizeFactor * 0.5;
            min.X -= (max.X - min.X) * oversizeFactor * 0.5;
            min.Y -= (max.Y - min.Y) * oversizeFactor * 0.5;

            // The width and height come out as max minus min, and stay non-negative once the range
            // has been widened.
            return new Rect(min.X, min.Y, max.X - min.X, max.Y - min.Y);
        }

        /// <summary>
        /// The same procedure as the sequence overload, for an array; Length replaces Count(), so
        /// the points are read only by the loop.
        /// </summary>
        public static Rect GetBoundingBox(double oversizeFactor, double ensureFactor, params Point[] points)
        {
            if (oversizeFactor < 0 || oversizeFactor >= 1)
            {
                throw new ArgumentOutOfRangeException("oversizePercentage", "The oversize must be greater or equal to 0 and lower then 1");
            }

            Point min, max;

            if (points != null && points.Length > 0)
            {
                min = new Point(double.MaxValue, double.MaxValue);
                max = new Point(double.MinValue, double.MinValue);
                foreach (var p in points)
                {
                    min.X = Math.Min(p.X, min.X);
                    min.Y = Math.Min(p.Y, min.Y);

                    max.X = Math.Max(p.X, max.X);
                    max.Y = Math.Max(p.Y, max.Y);
                }
            }
            else
            {
                min = new Point(0, 0);
                max = new Point(0, 0);
            }

            EnsureNonZeroBounding(ref min, ref max, ensureFactor);

            max.X += (max.X - min.X) * oversizeFactor * 0.5;
            max.Y += (max.Y - min.Y) * oversizeFactor * 0.5;
            min.X -= (max.X - min.X) * oversizeFactor * 0.5;
            min.Y -= (max.Y - min.Y) * oversizeFactor * 0.5;

            return new Rect(min.X, min.Y, max.X - min.X, max.Y - min.Y);
        }

        public static double GetClosestSpacing(double optimalValue, double[] numbers, double baseValue)
        {
            // A null or empty set of steps defaults to 1, 2 and 5 in each power of the base.
            if (numbers == null || numbers.Length == 0)
            {
                numbers = new double[] { 1, 2, 5 };
            }

            // power is the base raised to the floored logarithm of the target. For example, a
            // target of 37 with base 10 gives 10^1 = 10.
            var power = Math.Pow(baseValue, Math.Floor(Math.Log(optimalValue) / Math.Log(baseValue)));
            // The starting distance is base squared times power, 1000 in the example, so it is
            // larger than any of the default candidates' distances.
            var distance = baseValue * baseValue * power;
            var result = 0.0;

            // Tracks the smallest step, starting from base squared so that any ordinary step
            // replaces it; this step is reused for the next power up.
            var minDivider = baseValue * baseValue;

            foreach (var d in numbers)
            {
                // Candidates for 37 are 10, 20 and 50, at distances 27, 17 and 13, so 50 wins.
                var currentDistance = Math.Abs(optimalValue - d * power);
                if (currentDistance < distance)
                {
                    distance = currentDistance;
                    result = d * power;
                }

                if (d < minDivider)
                {
                    minDivider = d;
                }
            }

            // Also tries the smallest step in the next power up. For a target of 85, the best
            // in-range step is 50 at distance 35, but 100 is only 15 away, so 100 is returned.
            if (Math.Abs(optimalValue - minDivider * baseValue * power) < Math.Abs(optimalValue - result))
            {
                result = minDivider * baseValue * power;
            }

            return result;
        }

        public static double GetClosestSpacing(double optimalValue)
        {
            // Uses the default steps 1, 2 and 5 with base 10.
            return GetClosestSpacing(optimalValue, null, 10.0);
        }

        public static Point GetMiddlePoint(params Point[] points)
        {
            // With both factors at 0, a single point (4,4) stays a zero-sized box and returns
            // (4,4). A point at (0,0), or no points at all, becomes a 0-to-1 box and gives
            // (0.5,0.5).
            return GetMiddlePoint(GetBoundingBox(0, 0, points));
        }

        public static Point GetMiddlePoint(Rect bounding)
        {
            // The average of opposite corners, which is the centre of the rectangle.
            return new Point(0.5 * (bounding.BottomRight.X + bounding.TopLeft.X), 0.5 * (bounding.BottomRight.Y + bounding.TopLeft.Y));
        }

        public static void GetMinimumIntegerExtent(double startValue, double endValue, double spacing, out int start, out int end)
        {
            // Swapping the ends lets callers pass them in either order.
            if (startValue > endValue)
            {
                var tmp = endValue;
                endValue = startValue;
                startValue = tmp;
            }

            // Rounds inward so that only multiples inside the range count. For example, 3.5 to
            // 17.2 with spacing 5 gives 1 and 3.
            start = (int)Math.Ceiling(startValue / spacing);
            end = (int)Math.Floor(endValue / spacing);
        }

        public static double GetRatio(double v1, double v2)
        {
            // A zero divisor gives 0 instead of Infinity or NaN.
            if (v2 != 0)
            {
                return v1 / v2;
            }
            return 0;
        }

        public static void GetSegmentsMultipliers(double startValue, double endValue, double spacing, out double start, out double end)
        {
            // Same division as ComputeSpacingMultipliers, but left unrounded, so 3.5 with spacing
            // 5 gives 0.7.
            start = startValue / spacing;
            end = endValue / spacing;
        }
    }
}
