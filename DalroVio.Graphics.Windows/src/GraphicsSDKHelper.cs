/*
 * Attaches paired type converters to the colour, point, rectangle and orientation types of both
 * WPF and this library at run time. After that, TypeDescriptor.GetConverter on either side of a
 * pair can turn a value into its counterpart.
 */
using DalroVio.Graphics.Windows.TypeConverters;
using System.ComponentModel;
using System.Windows;
using WpfColor = System.Windows.Media.Color;
using WpfOrientation = System.Windows.Controls.Orientation;
using WpfPoint = System.Windows.Point;
using WpfRect = System.Windows.Rect;

namespace DalroVio.Graphics.Windows
{
    public static class GraphicsSDKHelper
    {
        /// <summary>
        /// Must run before any code asks TypeDescriptor for these converters; until then the types
        /// keep their default converters. Each call adds another attribute provider on top of the
        /// earlier ones.
        /// </summary>
        public static void RegisterTypeConverters()
        {
            TypeDescriptor.AddAttributes(typeof(WpfColor), new TypeConverterAttribute(typeof(WpfColorConverterEx)));
            TypeDescriptor.AddAttributes(typeof(Media.Color), new TypeConverterAttribute(typeof(PrivomexColorConverterEx)));

            TypeDescriptor.AddAttributes(typeof(WpfPoint), new TypeConverterAttribute(typeof(WpfPointConverterEx)));
            TypeDescriptor.AddAttributes(typeof(Point), new TypeConverterAttribute(typeof(PrivomexPointConverterEx)));

            TypeDescriptor.AddAttributes(typeof(WpfRect), new TypeConverterAttribute(typeof(WpfRectConverterEx)));
            TypeDescriptor.AddAttributes(typeof(Rect), new TypeConverterAttribute(typeof(PrivomexRectConverterEx)));

            TypeDescriptor.AddAttributes(typeof(WpfOrientation), new TypeConverterAttribute(typeof(WpfOrientationConverterEx)));
            // Both orientation converters derive from EnumConverter and take the enum type in
            // their constructor, which TypeDescriptor supplies when it builds them from the
            // attribute.
            TypeDescriptor.AddAttributes(typeof(Enums.Orientation), new TypeConverterAttribute(typeof(PrivomexOrientationConverterEx)));
        }
    }
}
