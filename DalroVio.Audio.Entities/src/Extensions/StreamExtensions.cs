/*
 * Lazily yields each text line of a stream, decoding UTF-8 unless another encoding is given; the
 * reader, and with it the stream, is disposed when enumeration finishes or the enumerator is
 * disposed.
 */
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Extensions
{
	public static class StreamExtensions
	{
		public static IEnumerable<string> ReadStreamAllLines(this Stream stream, Encoding encoding = null)
		{
			if (encoding == null)
				encoding = Encoding.UTF8;
			using (StreamReader reader = new StreamReader(stream, encoding))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					yield return line;
				}
			}
		}
	}
}
