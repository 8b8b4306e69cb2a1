using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace DalroVio.Audio
{
	/// <summary>
	/// Reader of FilterShop(TM) tap files (*.txt), the FIR designer's text export that the custom FIR import takes
	/// beside CSV files. The sources do not give the format; it is read in the plainest form the import implies:
	/// - an optional header of text lines before the first tap; a header line whose name speaks of the sampling
	///   ("Sampling frequency: 48000", "Fs = 96 kHz") gives the sampling frequency, in Hz unless a kHz unit follows;
	/// - then one tap a line, a number in the invariant culture (exponent allowed);
	/// - blank lines, and lines starting with '#', ';' or "//", are skipped anywhere.
	/// A text line among the taps, a tap that is not finite, a sampling frequency that is no positive number, or a
	/// file without taps is refused.
	/// </summary>
	public static class FilterShop
	{
		#region Public Methods

		/// <summary>
		/// Reads the taps from <paramref name="reader"/>; <paramref name="samplingFrequency"/> is null when the file
		/// states none. With <paramref name="maxTaps"/> above 0, reading stops after that many taps (-1: no limit).
		/// </summary>
		public static bool TryExtract(TextReader reader, out double? samplingFrequency, out double[] taps, int maxTaps = -1)
		{
			samplingFrequency = null;
			taps = null;
			if (reader == null)
				return false;

			List<double> read = new List<double>();
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#") || line.StartsWith(";") || line.StartsWith("//"))
					continue;

				if (double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out double tap))
				{
					if (double.IsNaN(tap) || double.IsInfinity(tap))
						return false;
					read.Add(tap);
					if (maxTaps > 0 && read.Count >= maxTaps)
						break;
					continue;
				}

				// Text is a header only before the first tap; among the taps the file is damaged.
				if (read.Count > 0)
					return false;

				if (isSamplingFrequencyLine(line, out string value))
				{
					if (!tryParseFrequency(value, out double frequency))
						return false;
					samplingFrequency = frequency;
				}
			}

			if (read.Count == 0)
				return false;

			taps = read.ToArray();
			return true;
		}

		#endregion

		#region Private Methods

		private static bool isSamplingFrequencyLine(string line, out string value)
		{
			value = null;
			int separator = line.IndexOfAny(new[] { ':', '=' });
			if (separator < 0)
				return false;

			string name = line.Substring(0, separator).Trim();
			if (name.IndexOf("sampl", StringComparison.OrdinalIgnoreCase) < 0 && !name.Equals("fs", StringComparison.OrdinalIgnoreCase))
				return false;

			value = line.Substring(separator + 1).Trim();
			return true;
		}

		private static bool tryParseFrequency(string value, out double frequency)
		{
			double scale = 1d;
			if (value.EndsWith("khz", StringComparison.OrdinalIgnoreCase))
			{
				scale = 1000d;
				value = value.Substring(0, value.Length - 3);
			}
			else if (value.EndsWith("hz", StringComparison.OrdinalIgnoreCase))
				value = value.Substring(0, value.Length - 2);

			if (!double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out frequency) || !(frequency > 0) || double.IsInfinity(frequency))
				return false;

			frequency *= scale;
			return true;
		}

		#endregion
	}
}
