/*
 * String helpers meant to be called from an XSLT stylesheet as extension functions. They do
 * fixed-width padding or truncation, return a newline, and reformat XML lexical values with .NET
 * format strings. The public Padding overloads take the alignment as a name and the size as a
 * double, as XPath supplies them, and pass everything to the protected Padding.
 */
using System;
using System.Xml.Xsl;
using System.Xml;
using System.Xml.XPath;

namespace it.aldalia.Util.Xml.Xsl
{
    class TypeXslTransformExtensionMethods
    {
        public string Padding(string input, double size)
        {
            return Padding(input, Alignment.Left.ToString(), size, null);
        }

        public string Padding(string input, string align, double size)
        {
            return Padding(input, align, size, null);
        }

        /// <summary>
        /// align is parsed case-insensitively, and an unknown name throws. size is truncated toward
        /// zero. Only the first character of pad is used, and a space is used when pad is null or
        /// empty.
        /// </summary>
        public string Padding(string input, string align, double size, string pad)
        {
            Alignment ALIGN = (Alignment)Enum.Parse(typeof(Alignment), align, true);
            char CHAR = string.IsNullOrEmpty(pad) ? ' ' : pad[0];
            int INT = (int)size;

            return Padding(input, (Alignment)Enum.Parse(typeof(Alignment), align, true), (int)size, string.IsNullOrEmpty(pad) ? ' ' : pad[0]);
        }        

        /// <summary>
        /// Input shorter than size is padded to exactly size characters. Input that is equal or
        /// longer is cut to size. Center padding puts the odd extra character on the right: "ab" at
        /// size 7 gets 2 pad characters before it and 3 after.
        /// </summary>
        protected string Padding(string input, Alignment align, int size, char pad)
        {
            if (input.Length < size)
            {
                switch (align)
                {
                    case Alignment.Left: 
                        return input + new string(pad, size - input.Length);
                    case Alignment.Center: 
                        return new string(pad, (size - input.Length)/2) + input + new string(pad, (size - input.Length)/2 + (size - input.Length) % 2);
                    case Alignment.Right: 
                        return new string(pad, size - input.Length) + input;
                    default:
                        return "";
                }
            }
            else
            {
                switch (align)
                {
                    case Alignment.Left: 
                        return input.Substring(0, size);
                    case Alignment.Center: 
                        // Center truncation keeps the middle: "abcdef" at size 4 starts at (6-4)/2
                        // = 1 and gives "bcde".
                        return input.Substring((input.Length - size) / 2, size);
                    case Alignment.Right: 
                        return input.Substring(input.Length - size);
                    default: 
                        return "";
                }
            }
        }

        public string NewLine()
        {
            return Environment.NewLine;
        }

        #region Formatting

        /// <summary>
        /// RoundtripKind keeps the zone information of the input text, such as a trailing Z or an
        /// offset, on the parsed value before it is formatted.
        /// </summary>
        public string FormatDateTimeString(string input, string format)
        {
            return 
                XmlConvert
                    .ToDateTime(input, XmlDateTimeSerializationMode.RoundtripKind)
                        .ToString(format);
        }

        /// <summary>
        /// The input must be a valid xs:integer lexical form within Int64 range, or XmlConvert
        /// throws.
        /// </summary>
        public string FormatIntegerString(string input, string format)
        {
            return
                XmlConvert
                    .ToInt64(input)
                        .ToString(format);
        }

        public string FormatDoubleString(string input, string format)
        {
            return
                XmlConvert
                    .ToDouble(input)
                        .ToString(format);
        }

        public string FormatDecimalString(string input, string format)
        {
            return
                XmlConvert
                    .ToDecimal(input)
                        .ToString(format);
        }

        public string FormatGuidString(string input, string format)
        {
            return
                XmlConvert
                    .ToGuid(input)
                        .ToString(format);
        }

        #endregion
    }
}
