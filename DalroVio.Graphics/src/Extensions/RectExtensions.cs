/*
 * Builds a size that reaches from the origin to a rectangle's right and bottom edges.
 */
using System.Windows;
using DalroVio.Extensions;

namespace DalroVio.Graphics.Extensions
{
	public static class RectExtensions
	{
		public static Size GetExtent(this Rect bounds) => new Size(
			bounds.Right.ClampMin(0),
			bounds.Bottom.ClampMin(0)
		);
		
	}
}
