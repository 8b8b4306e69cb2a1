/*
 * Attribute that stores a color as one packed integer; the byte, Color and string constructors all
 * chain down to the integer one.
 */
using System;
using System.Windows.Media;

namespace DalroVio.ArmoniaProMan.Common.CustomAttribute
{
    public class ColorAttribute : Attribute
    {
        public Int32 DecimalColor { get; private set; }

        public ColorAttribute(Int32 decimalColor)
        {
            DecimalColor = decimalColor;
        }

        /// <summary>
        /// Red goes in the highest byte: R=1, G=2, B=3 packs to 65536 + 512 + 3 = 66051.
        /// </summary>
        public ColorAttribute(byte R, byte G, byte B)
            : this(65536 * R + 256 * G + B)
        { }

        /// <summary>
        /// The alpha channel is dropped.
        /// </summary>
        public ColorAttribute(Color color)
            : this(color.R, color.G, color.B)
        { }

        public ColorAttribute(String color)
            : this((Color)ColorConverter.ConvertFromString(color))
        { }
    }
}
