/*
 * Attribute that holds a width and height, keeping the values as given in
 * OriginalWidth/OriginalHeight and the values times a multiplier in Width/Height; every shorter
 * constructor chains to the three-argument one with multiplier 1.
 */
using System;
using System.Windows;

namespace DalroVio.Controls.Attributes
{
    public class WidthHeightAttribute : Attribute
    {
        public double Width { get; set; }
        public double Height { get; set; }

        public double OriginalWidth { get; private set; }
        public double OriginalHeight { get; private set; }

        /// <summary>
        /// Computed from the scaled values on each read; with the parameterless constructor it is
        /// 0/0, which gives NaN rather than throwing. Example: (100, 50, 2) gives 200 by 100, ratio
        /// 2.
        /// </summary>
        public double Ratio => this.Width / this.Height;

        public WidthHeightAttribute() : this(0, 0)
        {
        }

        public WidthHeightAttribute(Size size) : this(size.Width, size.Height)
        {
        }

        public WidthHeightAttribute(double width, double height) : this(width, height, 1)
        {
        }

        public WidthHeightAttribute(double width, double height, double multiplicator)
        {
            this.OriginalHeight = height;
            this.OriginalWidth = width;

            this.Width = width * multiplicator;
            this.Height = height * multiplicator;
        }
    }
}
