/*
 * Reads one dimension from the first WidthHeightAttribute on an enum field. The base
 * EnumToCustomAttributeConverter.Convert looks up the field named by the enum value, fetches
 * attributes of the type GetAttributeType returns, and calls ReturnValue only when at least one
 * was found; otherwise it returns the value's text or an empty string. Each of the five static
 * instances fixes a ReturnType in m_type, which ReturnValue uses to pick the property.
 */
using System;
using System.Windows.Data;
using DalroVio.Controls.Attributes;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter which translates the Enum value to the first <see cref="WidthHeightAttribute"/> found, and returns its associating from the parameter.
    /// </summary>
    public class EnumToWidthHeightAttributeConverter : EnumToCustomAttributeConverter
    {
        /// <summary>
        /// Provides the instance of the converter which returns the height.
        /// </summary>
        public static EnumToWidthHeightAttributeConverter GetHeight
        {
            get
            {
                return Instancer._GetHeightInstance;
            }
        }
        public static EnumToWidthHeightAttributeConverter GetWidth
        {
            get
            {
                return Instancer._GetWidthInstance;
            }
        }
        public static EnumToWidthHeightAttributeConverter GetOriginalWidth
        {
            get
            {
                return Instancer._GetOriginalWidthInstance;
            }
        }
        public static EnumToWidthHeightAttributeConverter GetOriginalHeight
        {
            get
            {
                return Instancer._GetOriginalHeightInstance;
            }
        }
        public static EnumToWidthHeightAttributeConverter GetRatio
        {
            get
            {
                return Instancer._GetRatioInstance;
            }
        }

        /// <summary>
        /// Set once in the constructor; selects which attribute property ReturnValue returns.
        /// </summary>
        private readonly ReturnType m_type;
        private EnumToWidthHeightAttributeConverter(ReturnType type)
        {
            m_type = type;
        }

        protected override Type GetAttributeType()
        {
            return typeof(WidthHeightAttribute);
        }
        protected override object ReturnValue(object[] attributes)
        {
            // The pattern matches only when the array's runtime element type is
            // WidthHeightAttribute; any other array gives an empty string rather than failing on
            // an element cast.
            if (!(attributes is WidthHeightAttribute[] attr))
                return string.Empty;

            // Only attr[0] is read, so further attributes on the same field are ignored.
            switch (m_type)
            {
                case ReturnType.Height:
                    return attr[0].Height;

                case ReturnType.Width:
                    return attr[0].Width;

                case ReturnType.Ratio:
                    return attr[0].Ratio;

                case ReturnType.OriginalHeight:
                    return attr[0].OriginalHeight;

                case ReturnType.OriginalWidth:
                    return attr[0].OriginalWidth;

                // A ReturnType outside the five named members yields Binding.DoNothing.
                default:
                    return Binding.DoNothing;
            }

        }

        #region Instancer

        /// <summary>
        /// Instances are created when Instancer is first used, so each public property returns the
        /// same shared object on every access.
        /// </summary>
        private static class Instancer
        {
            internal static readonly EnumToWidthHeightAttributeConverter _GetHeightInstance = new EnumToWidthHeightAttributeConverter(ReturnType.Height);
            internal static readonly EnumToWidthHeightAttributeConverter _GetOriginalHeightInstance = new EnumToWidthHeightAttributeConverter(ReturnType.OriginalHeight);
            internal static readonly EnumToWidthHeightAttributeConverter _GetOriginalWidthInstance = new EnumToWidthHeightAttributeConverter(ReturnType.OriginalWidth);
            internal static readonly EnumToWidthHeightAttributeConverter _GetRatioInstance = new EnumToWidthHeightAttributeConverter(ReturnType.Ratio);
            internal static readonly EnumToWidthHeightAttributeConverter _GetWidthInstance = new EnumToWidthHeightAttributeConverter(ReturnType.Width);
        }

        #endregion
        /// <summary>
        /// Member order does not matter, since the switch matches each member by name.
        /// </summary>
        private enum ReturnType
        {
            Height,
            Width,
            OriginalWidth,
            OriginalHeight,
            Ratio
        }
    }
}
