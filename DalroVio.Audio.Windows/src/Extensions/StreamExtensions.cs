/*
 * Reads a stream lazily as text lines, using UTF-8 when no encoding is passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class StreamExtensions
    {
        public static IEnumerable<String> ReadStreamAllLines(this Stream stream, Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            // Nothing is read until enumeration starts, and disposing the reader also closes the
            // stream once enumeration ends or is abandoned early.
            using (var reader = new StreamReader(stream: stream, encoding: encoding))
            {
                String line;
                while ((line = reader.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }
    }
}
