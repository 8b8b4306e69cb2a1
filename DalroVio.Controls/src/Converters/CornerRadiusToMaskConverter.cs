/*
 * Builds a new CornerRadius from a bound CornerRadius and a four-entry mask passed as the
 * converter parameter, so a binding can keep some corners of the source and replace others with
 * fixed values. Entries are read in the order TopLeft, TopRight, BottomRight, BottomLeft, and a
 * "*" entry keeps the matching source corner. The conversion runs one way only.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class CornerRadiusToMaskConverter
        : IValueConverter
    {
        /// <summary>
        /// Every caller gets the one instance held by the nested holder class. The converter keeps
        /// no fields, so sharing it carries no per-binding state.
        /// </summary>
        public static CornerRadiusToMaskConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly CornerRadiusToMaskConverter _Instance = new CornerRadiusToMaskConverter();
        }

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If the value is not a CornerRadius or the parameter is null, the result is
            // Binding.DoNothing and the target keeps its current value. Example: source (4,4,4,4)
            // with parameter "*,*,0,0" gives (4,4,0,0).
            if (value is CornerRadius RadiusSrcValue && parameter != null)
            {
                CornerRadius SrcRadius = (CornerRadius)value;
                // Fewer than four comma-separated entries make the indexing below throw; each
                // fixed entry is parsed with the invariant culture.
                string[] Values = parameter.ToString().Split(',');
                CornerRadius DstRadius = new CornerRadius
                {
                    TopLeft = Values[0].Equals("*") ? SrcRadius.TopLeft : double.Parse(Values[0], CultureInfo.InvariantCulture),
                    TopRight = Values[1].Equals("*") ? SrcRadius.TopRight : double.Parse(Values[1], CultureInfo.InvariantCulture),
                    BottomRight = Values[2].Equals("*") ? SrcRadius.BottomRight : double.Parse(Values[2], CultureInfo.InvariantCulture),
                    BottomLeft = Values[3].Equals("*") ? SrcRadius.BottomLeft : double.Parse(Values[3], CultureInfo.InvariantCulture)
                };
                return DstRadius;
            }
            else return Binding.DoNothing;
        }

        /// <summary>
        /// Only the forward direction is supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
