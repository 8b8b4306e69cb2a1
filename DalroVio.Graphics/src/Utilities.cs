using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Graphics
{
	/// <summary>
	/// Miscellaneous graphic utilities methods
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// Compute the smallest bounding box that can contain the provided set of points
		/// </summary>
		/// <param name="oversizeFactor">How much the bounding box must be larger then the computed points' bounding box (0 means no oversize)</param>
		/// <param name="ensureFactor">Ensure provided factor when degenrated bounding is computed</param>
		/// <param name="points">The set of points</param>
		/// <returns>The computed bounding box</returns>
		public static Rect GetBoundingBox(double oversizeFactor, double ensureFactor, IEnumerable<Point> points)
		{
			// Both GetBoundingBox overloads accept an oversize factor from 0 up to but not
			// including 1, and the factor is split across the two sides of each axis.
			if (oversizeFactor < 0 || oversizeFactor >= 1)
				throw new ArgumentOutOfRangeException("oversizePercentage", "The oversize must be greater or equal to 0 and lower then 1");

			Point min, max;
			// Null or empty input gives a zero box at the origin, which EnsureNonZeroBounding
			// widens to the unit box from (0,0) to (1,1).
			if (points is object && points.Count() > 0)
			{
				// Seeding with the extreme doubles lets the first point replace both corners.
				min = new Point(double.MaxValue, double.MaxValue);
				max = new Point(double.MinValue, double.MinValue);

				foreach (var point in points)
				{
					min.X = Math.Min(point.X, min.X);
					min.Y = Math.Min(point.Y, min.Y);
					max.X = Math.Max(point.X, max.X);
					max.Y = Math.Max(point.Y, max.Y);
				}
			}
			else
			{
				min = new Point(0, 0);
				max = new Point(0, 0);
			}

			//Ensure not empty bounding
			EnsureNonZeroBounding(ref min, ref max, ensureFactor);

			//Account for oversize factor
			max.X = max.X + (max.X - min.X) * oversizeFactor * 0.5;
			max.Y = max.Y + (max.Y - min.Y) * oversizeFactor * 0.5;
			min.X = min.X - (max.X - min.X) * oversizeFactor * 0.5;
			min.Y = min.Y - (max.Y - min.Y) * oversizeFactor * 0.5;

			return new Rect(min.X, min.Y, max.X - min.X, max.Y - min.Y);
		}

		/// <summary>
		/// Compute the smallest bounding box that can contain the provided set of points
		/// </summary>
		/// <param name="oversizeFactor">How much the bounding box must be larger then the computed points' bounding box (0 means no oversize)</param>
		/// <param name="ensureFactor">Ensure provided factor when degenrated bounding is computed</param>
		/// <param name="points">The set of points</param>
		/// <returns>The computed bounding box</returns>
		public static Rect GetBoundingBox(double oversizeFactor, double ensureFactor, params Point[] points)
		{
			if (oversizeFactor < 0 || oversizeFactor >= 1)
				throw new ArgumentOutOfRangeException("oversizePercentage", "The oversize must be greater or equal to 0 and lower then 1");

			Point min, max;
			if (points is object && points.Length > 0)
			{
				min = new Point(double.MaxValue, double.MaxValue);
				max = new Point(double.MinValue, double.MinValue);

				foreach (var point in points)
				{
					min.X = Math.Min(point.X, min.X);
					min.Y = Math.Min(point.Y, min.Y);
					max.X = Math.Max(point.X, max.X);
					max.Y = Math.Max(point.Y, max.Y);
				}
			}
			else
			{
				min = new Point(0, 0);
				max = new Point(0, 0);
			}

			//Ensure not empty bounding
			EnsureNonZeroBounding(ref min, ref max, ensureFactor);

			//Account for oversize factor
			max.X = max.X + (max.X - min.X) * oversizeFactor * 0.5;
			max.Y = max.Y + (max.Y - min.Y) * oversizeFactor * 0.5;
			min.X = min.X - (max.X - min.X) * oversizeFactor * 0.5;
			min.Y = min.Y - (max.Y - min.Y) * oversizeFactor * 0.5;

			return new Rect(min.X, min.Y, max.X - min.X, max.Y - min.Y);
		}

		/// <summary>
		/// Gets the middle point of given set of points
		/// </summary>
		/// <param name="points">The set of point</param>
		/// <returns>The middle point</returns>
		public static Point GetMiddlePoint(params Point[] points)
		{
			// With ensureFactor 0, a non-zero collapsed coordinate is left as is, so a single
			// point such as (3,4) returns itself; a coordinate at zero is still widened to 0..1,
			// so no points or a point at the origin give (0.5, 0.5).
			return GetMiddlePoint(GetBoundingBox(0, 0, points));
		}

		/// <summary>
		/// Gets the middle point of given boudning box
		/// </summary>
		/// <param name="bounding">The boudning box</param>
		/// <returns>The middle point</returns>
		public static Point GetMiddlePoint(Rect bounding)
		{
			return new Point(0.5 * (bounding.BottomRight.X + bounding.TopLeft.X), 0.5 * (bounding.BottomRight.Y + bounding.TopLeft.Y));
		}

		/// <summary>
		/// For any degenerate bounding box, pad either one or both dimension
		/// </summary>
		/// <param name="min">The min point</param>
		/// <param name="max">The max point</param>
		public static void EnsureNonZeroBounding(ref Point min, ref Point max)
		{
			// Uses a 5% pad by default.
			EnsureNonZeroBounding(ref min, ref max, 0.05);
		}

		/// <summary>
		/// For any degenerate bounding box, pad either one or both dimension
		/// </summary>
		/// <param name="min">The min point</param>
		/// <param name="max">The max point</param>
		/// <param name="ensureFactor">The factor to use to adjust degenerated bounding box</param>
		public static void EnsureNonZeroBounding(ref Point min, ref Point max, double ensureFactor)
		{
			if (ensureFactor < 0 || ensureFactor >= 1)
				throw new ArgumentOutOfRangeException("ensureFactor", "Ensure factor must be greater than or equal to 0 and lower than 1");

			// Check y coordinate for degeneracy,
			// padding it by the ensure factor.
			if (max.Y == min.Y)
			{
				// A span collapsed at zero cannot be grown by multiplying, so it gets the fixed
				// span 0..1 instead.
				if (max.Y == 0)
				{
					max.Y = 1;
					min.Y = 0;
				}
				else
				{
					// Pads in proportion to the coordinate: both at 10 with factor 0.05 become min
					// 9.5 and max 10.5. A factor of 0 leaves the span unchanged.
					max.Y += Math.Abs(max.Y) * ensureFactor;
					min.Y -= Math.Abs(min.Y) * ensureFactor;
				}
			}

			// Check x coordinate for degeneracy,
			// padding it by the ensure factor.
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

		/// <summary>
		/// Compute the transformation matrix needed to fill the available aea with the given bouding
		/// </summary>
		/// <param name="boundingBox">The original boudning to transform</param>
		/// <param name="width">The available width</param>
		/// <param name="height">The available height</param>
		/// <param name="flipX">Whether the boudning must be flipped on the X axis or not</param>
		/// <param name="flipY">Whether the boudning must be flipped on the Y axis or not</param>
		/// <returns>The computed transformation matrix</returns>
		public static Matrix ComputeFillViewTransformMatrix(Rect boundingBox, double width, double height, bool flipX, bool flipY)
		{
			// A zoom of -1 mirrors an axis without scaling it, and a zero pan keeps the box
			// centred. The transformed corners are discarded.
			return ComputeViewTransformMatrix(boundingBox, width, height, new Vector(flipX ? -1 : 1, flipY ? -1 : 1), new Vector(0, 0), out var min, out var max);
		}

		/// <summary>
		/// Compute the transformation matrix needed to fill the available aea with the given bouding
		/// </summary>
		/// <param name="boundingBox">The original boudning to transform</param>
		/// <param name="width">The available width</param>
		/// <param name="height">The available height</param>
		/// <param name="flipX">Whether the boudning must be flipped on the X axis or not</param>
		/// <param name="flipY">Whether the boudning must be flipped on the Y axis or not</param>
		/// <param name="transformedMin">The transfomed starting point of the original bounding box</param>
		/// <param name="transformedMax">The transformed ending vector of the original boudning box</param>
		/// <returns>The computed transformation matrix</returns>
		public static Matrix ComputeFillViewTransformMatrix(Rect boundingBox, double width, double height, bool flipX, bool flipY, out Point transformedMin, out Point transformedMax)
		{
			return ComputeViewTransformMatrix(boundingBox, width, height, new Vector(flipX ? -1 : 1, flipY ? -1 : 1), new Vector(0, 0), out transformedMin, out transformedMax);
		}

		/// <summary>
		/// Compute the transformation matrix needed to fill the available aea with the given bouding
		/// </summary>
		/// <param name="boundingBox">The original boudning to transform</param>
		/// <param name="width">The available width</param>
		/// <param name="height">The available height</param>
		/// <param name="zoom">The zoom value to appy in the X and Y axis</param>
		/// <param name="pan">The panning value of the X and Y axis</param>
		/// <param name="transformedMin">The transfomed starting point of the original bounding box</param>
		/// <param name="transformedMax">The transformed ending vector of the original boudning box</param>
		/// <returns>The computed transformation matrix</returns>
		public static Matrix ComputeViewTransformMatrix(Rect boundingBox, double width, double height, Vector zoom, Vector pan, out Point transformedMin, out Point transformedMax)
		{
			// With no drawing area there is nothing to scale to, so the identity matrix is
			// returned and the corners are the box's own.
			if (width == 0 || height == 0)
			{
				transformedMin = boundingBox.TopLeft;
				transformedMax = boundingBox.BottomRight;

				return Matrix.Identity;
			}
			else
			{
				transformedMin = boundingBox.TopLeft;
				// Pan is a fraction of the box size, so pan.X 0.1 on a box 200 wide moves the
				// window start 20 to the left. Y is offset in the opposite sense to X.
				transformedMin.Offset(-boundingBox.Width * pan.X, +boundingBox.Height * pan.Y);		//The pan must be done first
				// Centres the zoomed window: zoom 2 on a width of 100 moves the start in by 25 and
				// leaves a window 50 wide. Zoom -1 moves the start to the far edge, and the max
				// offset below then runs back.
				transformedMin.Offset(0.5 * boundingBox.Width * (1 - 1 / zoom.X), 0.5 * boundingBox.Height * (1 - 1 / zoom.Y));
				transformedMax = transformedMin;
				transformedMax.Offset(boundingBox.Width / zoom.X, boundingBox.Height / zoom.Y);     //Convert max point and not vector since if we negate a vector we change direction and thus computation is wrong				

				Vector scaling = new Vector();
				// Maps the zoomed window onto the available size: width 400, box 100 and zoom 2
				// give 8 units per box unit. A negative zoom gives a negative scale, which flips
				// the axis.
				scaling.X = width / boundingBox.Width * zoom.X;
				scaling.Y = height / boundingBox.Height * zoom.Y;

				Matrix matrix = Matrix.Identity;
				// The translation is applied before the scale, so the window start lands on the
				// origin and a point maps to (p - transformedMin) * scaling.
				matrix.Translate(-transformedMin.X, -transformedMin.Y);
				matrix.Scale(scaling.X, scaling.Y);

				// A matrix without an inverse cannot map screen positions back to data
				// coordinates, so the identity matrix is used instead.
				if (!matrix.HasInverse)
					matrix = Matrix.Identity;

				return matrix;
			}
		}

		/// <summary>
		/// Given a segment identified by its extremes, get its minimum value based on a specified spacing
		/// </summary>
		/// <param name="startValue">The starting value of the segment</param>
		/// <param name="endValue">The ending value of the segment</param>
		/// <param name="spacing">The spacing</param>
		/// <param name="start">The computed starting value</param>
		/// <param name="end">The computed ending value</param>
		public static void GetMinimumIntegerExtent(double startValue, double endValue, double spacing, out int start, out int end)
		{
			// The order of the ends does not matter here.
			if (startValue > endValue)
			{
				double temp = endValue;
				endValue = startValue;
				startValue = temp;
			}

			// Rounds inward to whole multiples inside the segment: 0.3..2.7 with spacing 1 gives 1
			// and 2.
			start = (int)Math.Ceiling(startValue / spacing);
			end = (int)Math.Floor(endValue / spacing);
		}

		/// <summary>
		/// For a segment identified by its starting and ending values, compute spacing multipliers
		/// </summary>
		/// <param name="startValue">The starting value of the segment</param>
		/// <param name="endValue">The ending value of the segment</param>
		/// <param name="spacing">The spacing</param>
		/// <param name="start">The computed starting spacing multiplier</param>
		/// <param name="end">The computed ending spacing multiplier</param>
		public static void ComputeSpacingMultipliers(double startValue, double endValue, double spacing, out int start, out int end)
		{
			// Rounds outward so the multiples cover the segment: 0.3..2.7 with spacing 1 gives 0
			// and 3. The ends are not reordered here.
			start = (int)(Math.Floor(startValue / spacing));
			end = (int)(Math.Ceiling(endValue / spacing));
		}

		/// <summary>
		/// Computes the multiplier of spacing value that are needed to identify a segment
		/// </summary>
		/// <param name="startValue">The starting value of the segment</param>
		/// <param name="endValue">The ending value of the segment</param>
		/// <param name="spacing">The spacing</param>
		/// <param name="start">The computed spacing multiplier that identifies the starting value</param>
		/// <param name="end">The concomputedmputed spacing multiplier that identifies the ending value</param>
		public static void GetSegmentsMultipliers(double startValue, double endValue, double spacing, out double start, out double end)
		{
			// Multipliers are left unrounded.
			start = startValue / spacing;
			end = endValue / spacing;
		}

		/// <summary>
		/// Ger a ratio between two values (if second value is zero returns 0)
		/// </summary>
		/// <param name="v1">The first value</param>
		/// <param name="v2">The second value</param>
		/// <returns>The ratio between first and second values</returns>
		public static double GetRatio(double v1, double v2)
		{
			//Avoid division by zero
			if (v2 == 0)
				return 0;
			return v1 / v2;
		}

		/// <summary>
		/// Given an optimal spacing value get the closest possible multiple of the nearset power value of the requested base 
		/// </summary>
		/// <param name="optimalValue">The optimal value </param>
		/// <param name="numbers">base list to use to identity closest value</param>
		/// <param name="baseValue">The base to use to compute powers</param>
		/// <returns>The closest value</returns>
		public static double GetClosestSpacing(double optimalValue, double[] numbers, double baseValue)
		{
			// With no candidates given, the 1-2-5 series is used.
			if (numbers == null || numbers.Length == 0)
				numbers = new double[] { 1, 2, 5 };

			// Largest power of the base not above the optimal value: 37 with base 10 gives 10. A
			// zero or negative optimal value makes this 0 or NaN, nothing compares closer below,
			// and 0 is returned.
			double power = Math.Pow(baseValue, Math.Floor(Math.Log(optimalValue) / Math.Log(baseValue)));   //Nearest power of requested base
			// Seeded with a distance larger than any in-range candidate can have, so the first
			// candidate always wins the first comparison.
			double closestSpacing = baseValue * baseValue * power;
			double closestValue = 0;
			// Seeded with base squared so that the smallest candidate number is found.
			double minSpacing = baseValue * baseValue;
			foreach (var number in numbers)
			{
				//Is closer to optimal value?
				var distance = Math.Abs(optimalValue - number * power);
				if (distance < closestSpacing)
				{
					closestSpacing = distance;
					closestValue = number * power;
				}

				//Do keep track of minimum allowed spacing
				if (number < minSpacing)
				{
					minSpacing = number;
				}
			}

			//Check for closeness with next base
			if (Math.Abs(optimalValue - minSpacing * baseValue * power) < Math.Abs(optimalValue - closestValue))
			{
				closestValue = minSpacing * baseValue * power;
			}

			return closestValue;
		}

		/// <summary>
		/// Given an optimal spacing value get the closest possible multiple of the nearest power of 10
		/// </summary>
		/// <param name="optimalValue">The optimal value</param>
		/// <returns>The closest value</returns>
		public static double GetClosestSpacing(double optimalValue)
		{
			return GetClosestSpacing(optimalValue, null, 10);
		}
	}
}
