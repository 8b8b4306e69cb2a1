using System;
using System.Windows;

namespace DalroVio.Controls.Charting.PieChart.Util
{
	public static class Utils
	{
        /// <summary>
        /// Computes the point representing the position
        /// of a given angle (0 - 360 degrees)
        /// in Cartesian coordinates.
        /// </summary>
        /// <param name="angle">A double that specifies the angle in 360 degrees.</param>
        /// <param name="radius">A double that specifies the radius.</param>
        /// <returns>Returns a 2D point representing the position.</returns>
        public static Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians, 0 degrees is at the 12 o'clock position
            double angleInRad = ((Math.PI / 180) * (angle - 90));

            // Angle 0 gives (0, -radius), at the top because WPF y grows downward. Angle 90 gives
            // (radius, 0), so angles run clockwise on screen.
            double x = (radius * Math.Cos(angleInRad));
            double y = (radius * Math.Sin(angleInRad));

            return new Point(x, y);
        }
	}
}
