/*
 * Builds the grid geometry behind a plot area and formats plot coordinates into text. The grid
 * code turns a wished pixel spacing into a data spacing and keeps the multiples of it that lie
 * strictly inside the data range. It maps each of those multiples to a pixel line and draws the
 * border around them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DalroVio.Graphics.Windows;

namespace DalroVio.Controls.Charting
{
	public static class Utilities
	{
		public static Geometry CreateCoordinatesGrid(
			Size size,
			Point min, Point max,
			Vector optimalSpacing,
			bool flipX,
			bool flipY)
		{
			// One figure holds the whole grid. Segments with isStroked false act as moves, so each
			// border or grid line is a move followed by a drawn segment.
			PathFigure coordinatesFigure = new PathFigure();

			// Lowercase names hold the larger bound and uppercase names the smaller, so swapped
			// min and max give the same grid. x and y are later reused as pixel positions.
			double x = Math.Max(max.X, min.X);
			double X = Math.Min(max.X, min.X);
			double y = Math.Max(max.Y, min.Y);
			double Y = Math.Min(max.Y, min.Y);

			double widthRatio = DalroVio.Graphics.Windows.Utilities.GetRatio(size.Width, x - X);
			double heightRatio = DalroVio.Graphics.Windows.Utilities.GetRatio(size.Height, y - Y);

			// widthRatio is used below as pixels per data unit, so dividing the pixel spacing by
			// it gives a data spacing.
			double xSpacing = DalroVio.Graphics.Windows.Utilities.GetClosestSpacing(optimalSpacing.X / widthRatio);
			double ySpacing = DalroVio.Graphics.Windows.Utilities.GetClosestSpacing(optimalSpacing.Y / heightRatio);

			// Example: with X 0, x 10 and spacing 2 the indices run 0 to 5. Multiples lying on the
			// border are dropped below, leaving lines at 2, 4, 6 and 8.
			int minXLine = (int)Math.Ceiling(X / xSpacing);
			int maxXLine = (int)Math.Floor(x / xSpacing);
			int minYLine = (int)Math.Ceiling(Y / ySpacing);
			int maxYLine = (int)Math.Floor(y / ySpacing);

			coordinatesFigure.Segments.Add(new LineSegment(new Point(0, size.Height), false));
			coordinatesFigure.Segments.Add(new LineSegment(new Point(0, 0), true));

			if (size.Width > 0)
			{
				coordinatesFigure.Segments.Add(new LineSegment(new Point(size.Width, size.Height), false));
				coordinatesFigure.Segments.Add(new LineSegment(new Point(size.Width, 0), true));
				if (xSpacing > 0)
				{
					if (minXLine * xSpacing == X) minXLine++;
					if (maxXLine * xSpacing == x) maxXLine--;

					double currentX;
					double xOffset;
					// Without flip, a value v lands at (v - X) * widthRatio. With flip it lands at
					// (x - v) * widthRatio, so the larger bound sits at the left edge.
					if (flipX)
					{
						currentX = -widthRatio * xSpacing;
						xOffset = x * -widthRatio;
					}
					else
					{
						currentX = widthRatio * xSpacing;
						xOffset = X * widthRatio;
					}
					for (int i = minXLine; i <= maxXLine; i++)
					{
						x = i * currentX - xOffset;
						coordinatesFigure.Segments.Add(new LineSegment(new Point(x, size.Height), false));
						coordinatesFigure.Segments.Add(new LineSegment(new Point(x, 0), true));
					}
				}
			}
			coordinatesFigure.Segments.Add(new LineSegment(new Point(size.Width, 0), false));
			coordinatesFigure.Segments.Add(new LineSegment(new Point(0, 0), true));
			if (size.Height > 0)
			{
				coordinatesFigure.Segments.Add(new LineSegment(new Point(size.Width, size.Height), false));
				coordinatesFigure.Segments.Add(new LineSegment(new Point(0, size.Height), true));
				if (ySpacing > 0)
				{
					if (minYLine * ySpacing == Y) minYLine++;
					if (maxYLine * ySpacing == y) maxYLine--;

					double currentY;
					double yOffset;
					if (flipY)
					{
						currentY = -heightRatio * ySpacing;
						yOffset = y * -heightRatio;
					}
					else
					{
						currentY = heightRatio * ySpacing;
						yOffset = Y * heightRatio;
					}
					for (int i = minYLine; i <= maxYLine; i++)
					{
						y = i * currentY - yOffset;
						coordinatesFigure.Segments.Add(new LineSegment(new Point(size.Width, y), false));
						coordinatesFigure.Segments.Add(new LineSegment(new Point(0, y), true));
					}
				}
			}

			return new PathGeometry(new PathFigure[] { coordinatesFigure });
		}

		public static class ChartInfo
		{
			public const String X_FORMAT_PLACEHOLDER = "{{X}}";
			public const String Y_FORMAT_PLACEHOLDER = "{{Y}}";

			public static String FillFormat(String format, Point plotPoint, Int32 decimalDigits = 0)
			{
				return FillFormat(format, plotPoint, null, decimalDigits);
			}
			public static String FillFormat(String format, Point plotPoint, IFormatProvider valueFormatProvider, Int32 decimalDigits = 0)
			{
				// Replace matches the placeholders literally, braces included. Math.Round rounds
				// midpoints to even and throws when decimalDigits is outside 0 to 15. Example:
				// "({{X}}, {{Y}})" with (1.256, 3) and 2 digits gives "(1.26, 3)".
				Double x = Math.Round(plotPoint.X, decimalDigits);
				Double y = Math.Round(plotPoint.Y, decimalDigits);
				String stringX = valueFormatProvider != null ? String.Format(valueFormatProvider, "{0}", x) : x.ToString();
				String stringY = valueFormatProvider != null ? String.Format(valueFormatProvider, "{0}", y) : y.ToString();
				return format.Replace(X_FORMAT_PLACEHOLDER, stringX).Replace(Y_FORMAT_PLACEHOLDER, stringY);
			}
		}
	}
}
