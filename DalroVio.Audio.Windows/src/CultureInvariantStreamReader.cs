/*
 * A StreamReader over the caller's stream that uses the base reader's default UTF-8 decoding. It
 * also keeps CultureInfo.InvariantCulture as a readonly format provider.
 */
using System;
using System.IO;
using System.Globalization;

namespace DalroVio.Audio.Windows
{
    public class CultureInvariantStreamReader : StreamReader
    {
        public CultureInvariantStreamReader(Stream stream) : base(stream)
        {
            formatProvider = CultureInfo.InvariantCulture;
        }

        private readonly IFormatProvider formatProvider;

    }
}
