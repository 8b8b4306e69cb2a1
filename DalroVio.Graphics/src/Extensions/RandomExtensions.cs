using System;
using DalroVio.Graphics.Media;

namespace DalroVio.Graphics.Extensions
{
	public static class RandomExtensions
	{
		/// <summary>
		/// A random opaque colour, picked in HSV: any hue, saturation 0.2 to 1 and value 0.4 to 0.9, so
		/// no greys, near-blacks or washed-out colours come out.
		/// </summary>
		public static Color NextColor(this Random random)
		{
			var argb = new HsvaColor(random.NextDouble() * 360, random.NextDouble() * 0.8 + 0.2, random.NextDouble() * 0.5 + 0.4, 1.0).ToARGB();
			return Color.FromArgb(argb.A, argb.R, argb.G, argb.B);
		}
	}
}
