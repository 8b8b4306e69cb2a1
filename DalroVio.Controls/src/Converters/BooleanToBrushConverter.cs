/*
 * Picks a brush for a boolean in two ways. As a single-value converter, the brushes come from the
 * converter parameter. As a multi-value converter, they come from the second and third bound
 * values. Both paths fall back to Brushes.Green for true and Brushes.Red for false when no brush
 * is supplied, and one shared instance is exposed through Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    public class BooleanToBrushConverter : IValueConverter, IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly BooleanToBrushConverter _Instance = new BooleanToBrushConverter();
        }

        public static BooleanToBrushConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a bool, including null, is treated as false.
            bool boolVal = value is bool ? (bool)value : false;
            IEnumerable<BooleanThreshold> brushByBool1 = parameter as IEnumerable<BooleanThreshold>;
            if(brushByBool1 != null)
                return brushByBool1.First(x => x.Threshold == boolVal).Brush;
            Brush trueBrush = null;
            Brush falseBrush = null;

            IEnumerable<Brush> brushByBool2 = parameter as IEnumerable<Brush>;
            if (brushByBool2 != null)
            {
                // The first brush becomes the true brush and the last becomes the false brush. For
                // [Blue, Yellow, Gray], true gives Blue and false gives Gray, and a single brush
                // serves both states.
                foreach (Brush brush in brushByBool2)
                {
                    if(trueBrush == null)
                        trueBrush = brush;
                    falseBrush = brush;
                }
            }

            return boolVal ? (trueBrush ?? Brushes.Green) : (falseBrush ?? Brushes.Red);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object input = values[0];
            // A first value that is not a bool leaves the target unchanged through
            // Binding.DoNothing.
            if (input is bool)
            {
                bool boolean = (bool)input;
                // A missing value, or one that is not a brush, falls back to green for true or red
                // for false, each independently of the other.
                Brush trueValue = values.Length >= 2 ? values[1] as Brush : null;
                if (trueValue == null)
                    trueValue = System.Windows.Media.Brushes.Green;
                Brush falseValue = values.Length >= 3 ? values[2] as Brush : null;
                if (falseValue == null)
                    falseValue = System.Windows.Media.Brushes.Red;

                return boolean ? trueValue : falseValue;

            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
