using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converts a double to a brush selected from an array of brushed thresholds in relation to a target value, received as parameter.
    /// <code>//Usage
    /// public static readonly DalroVio.WPF.Controls.BrushedThreshold[] BatteryTresholds = new[]
    /// {
    ///      new DalroVio.WPF.Controls.BrushedThreshold(0,Brushes.Red), 
    ///      new DalroVio.WPF.Controls.BrushedThreshold(1,Brushes.Blue), 
    ///      new DalroVio.WPF.Controls.BrushedThreshold(2,Brushes.Green)
    /// };</code>
    /// </summary>
    /// <remarks>
    /// <list type="number">
    /// <listheader>
    /// <description>Rules to follow when using the property:</description>
    /// </listheader>
    /// <item>
    /// <description>Use an array of brushed thresholds presenting a rank of positives values.</description>
    /// </item>
    /// <item>
    /// <description>Array of thresholds should go from less to heavier, the first one being the less.</description>
    /// </item>
    /// <item>
    /// <description>The most lightweight threshold should have a value of less than or equal to 0.</description>
    /// </item>
    /// <item>
    /// <description>Use at least one threshold.</description>
    /// </item>
    /// <item>
    /// <description>The conversion will stop securing the maximum amount of thresholds it has surpassed.If no result is found, will use the lightest threshold value.</description>
    /// </item>
    /// </list>
    ///<list type="bullet"><listheader><description>Output Results:</description></listheader>
    ///<item><description>Conversion will return a <see cref="SolidColorBrush"/> colored <see cref="Brushes.Red"/> if the value passed is empty.</description></item>
    ///<item><description>Colors can be triggered with bindings</description></item>
    ///</list>
    /// </remarks>
    [ValueConversion(typeof (object), typeof (Brush))]
    public class NumberToBrushConverter : IValueConverter
    {
        public static NumberToBrushConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly NumberToBrushConverter _Instance = new NumberToBrushConverter();
        }

        /// <summary>
        /// This converter takes the value of type double (the last update of the gauge on the main form) and transform it 
        /// in a double.
        /// It set the Brush in function of a rank of threshold: it tool the last threshold below the given value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value skips the threshold checks and yields red.
            if(value is not null)
            {
                // the user has to enter the brushed threshold
                if(parameter is BrushedThreshold[] brushThresholds)
                {
                    if(brushThresholds.Length == 0)
                    {
                        // An empty threshold array is treated as a usage error and throws.
                        throw new ArgumentException("At least 1 threshold has to be provided", "parameter");
                    }

                    // Go through the threshold in reverse order and get the first threshold that is below the input value
                    var number = System.Convert.ToDouble(value);

                    // Scanning from the last entry returns the highest threshold the value
                    // reaches; with thresholds 0, 1, 2, a value of 1.5 gives the brush of
                    // threshold 1.
                    for(var i = brushThresholds.Length - 1; i >= 0; i--)
                    {
                        var threshold = brushThresholds[i];
                        // The comparison is inclusive, so a value equal to a threshold takes that
                        // threshold's brush.
                        if(number >= threshold.Threshold)
                        {
                            return threshold.Brush;
                        }
                    }

                    // If no brushed threshold below has been found then return the first one (the one the most light)
                    return brushThresholds[0].Brush;
                }
                else
                {
                    // A missing or wrongly typed parameter throws even though the value is
                    // present.
                    throw new ArgumentNullException("parameter", "A collection of brushed thresholds has to be provided");
                }
            }
            return Brushes.Red;
        }
        ///<inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to number");
        }
    }
}
