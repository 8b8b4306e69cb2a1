/*
 * Attribute holding a width and height that are scaled by a multiplier when constructed, with
 * Ratio derived from the stored values.
 */
using System;

namespace DalroVio.ArmoniaProMan.Common.CustomAttribute
{
    public class WidthHeightAttribute : Attribute
    {
        public double Width { get; set; }

        public double Height { get; set; }

        public double Ratio
        {
            get
            {
                // Zero Height gives infinity, or NaN when Width is also zero, as with the
                // parameterless constructor.
                return Width / Height;
            }
        }

        public double Multiplicator { get; set; }

        public WidthHeightAttribute()
            : this(0, 0)
        {

        }

        public WidthHeightAttribute(double width, double height) : this(width, height, 1)
        {

        }

        public WidthHeightAttribute(double width, double height, double multiplicator)
        {
            Multiplicator = multiplicator;
            // Stored values are already scaled: (4, 3, 2) stores 8 and 6, so Ratio stays 4/3.
            Width = width * multiplicator;
            Height = height * multiplicator;
        }
    }
}
