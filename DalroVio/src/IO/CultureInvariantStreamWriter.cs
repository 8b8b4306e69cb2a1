using System;
using System.Globalization;
using System.IO;

namespace DalroVio.IO
{
	/// <summary>
	/// A <see cref="StreamWriter"/> that formats numbers and dates with the invariant culture, whatever the culture of
	/// the running thread, so that the text it writes reads back the same on any machine.
	/// </summary>
	public class CultureInvariantStreamWriter : StreamWriter
	{
		/// <summary>
		/// Writes UTF-8 text to <paramref name="stream"/>; disposing the writer closes the stream.
		/// </summary>
		public CultureInvariantStreamWriter(Stream stream) : base(stream)
		{
		}

		/// <summary>
		/// The format provider of every formatted Write/WriteLine: always the invariant culture.
		/// </summary>
		public override IFormatProvider FormatProvider => CultureInfo.InvariantCulture;
	}
}
