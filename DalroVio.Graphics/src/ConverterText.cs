using System;
using System.Globalization;

namespace DalroVio.Graphics
{
	/// <summary>
	/// Reads the comma-separated invariant numbers that <see cref="PointConverter"/> and <see cref="RectConverter"/> write.
	/// </summary>
	internal static class ConverterText
	{
		public static double[] ParseNumbers(string text, int count)
		{
			string[] parts = text.Split(',');
			if (parts.Length != count)
				throw new FormatException("'" + text + "' must hold " + count + " comma-separated numbers");

			var values = new double[count];
			for (int i = 0; i < count; i++)
				values[i] = double.Parse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

			return values;
		}
	}
}
