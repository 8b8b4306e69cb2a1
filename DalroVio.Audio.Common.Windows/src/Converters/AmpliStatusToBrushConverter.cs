/*
 * Maps an AmplifierStatus to a Brush for WPF bindings. Each shared instance holds a
 * status-to-brush table, built once by getBrushAssociations from its resource value. The four
 * static properties expose these instances. Convert first looks the status up in a table parsed
 * from the binding parameter, then falls back to the instance's own table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Controls.Models;
using static DalroVio.Audio.Common.Windows.Resources.Resources;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class AmpliStatusToBrushConverter : IValueConverter
    {
        private readonly Dictionary<AmplifierStatus, Brush> m_conversionDict;

        private AmpliStatusToBrushConverter(object brushes)
        {
            m_conversionDict = getBrushAssociations(brushes);
        }

        /// <summary>
        /// Holds the four shared instances, each built and parsed from its resource value once,
        /// when the nested type is initialized.
        /// </summary>
        private static class Instancer
        {
            internal static readonly AmpliStatusToBrushConverter _Background = new AmpliStatusToBrushConverter(AmpliStatusBg);
            internal static readonly AmpliStatusToBrushConverter _BackgroundFill = new AmpliStatusToBrushConverter(AmpliStatusBgFill);
            internal static readonly AmpliStatusToBrushConverter _Border = new AmpliStatusToBrushConverter(AmpliStatusBorderBrush);
            internal static readonly AmpliStatusToBrushConverter _Foreground = new AmpliStatusToBrushConverter(AmpliStatusFg);
        }

        public static AmpliStatusToBrushConverter ToBackground => Instancer._Background;

        public static AmpliStatusToBrushConverter ToBackgroundFill => Instancer._BackgroundFill;

        public static AmpliStatusToBrushConverter ToBorder => Instancer._Border;

        public static AmpliStatusToBrushConverter ToForeground => Instancer._Foreground;

        /// <summary>
        /// Accepts a sequence of EnumBrushThreshold, whose Value is cast to AmplifierStatus, a
        /// sequence of brushes, or text. In the two sequence shapes, Dictionary.Add throws
        /// ArgumentException on a repeated status. In text, a later pair overwrites an earlier one.
        /// </summary>
        private static Dictionary<AmplifierStatus, Brush> getBrushAssociations(object data)
        {
            Dictionary<AmplifierStatus, Brush> dict = new Dictionary<AmplifierStatus, Brush>();
            if (data is IEnumerable<EnumBrushThreshold> thresholds) {
                foreach (var association in thresholds)
                    dict.Add((AmplifierStatus)association.Value!, association.Brush);
            } else if (data is IEnumerable<Brush> brushes) {
                // Enum.GetValues returns statuses sorted by underlying value, so the first brush
                // goes to the lowest status. The break drops extra brushes, and a shorter sequence
                // leaves the higher statuses unmapped.
                var statuses = Enum.GetValues<AmplifierStatus>();
                var i = 0;
                foreach (var brush in brushes) {
                    dict.Add(statuses[i], brush);
                    i++;
                    if (statuses.Length <= i)
                        break;
                }
            } else if (data is string text) {
                // Expects "Status:Brush" pairs separated by '|', such as "A:Red|b:Blue", where
                // status names match ignoring case. A pair without exactly one colon, or with an
                // unknown status name, is skipped.
                var pairs = text.Split('|');
                var brushConverter = new BrushConverter();
                foreach (var pair in pairs) {
                    var values = pair.Split(':');
                    if (values.Length == 2 && Enum.TryParse(values[0], true, out AmplifierStatus statusParsed))
                        if (brushConverter.ConvertFromString(values[1]) is Brush brush)
                            dict[statusParsed] = brush;
                }
            } else {
                throw new ArgumentException($"Unhandled data type {data.GetType()}");
            }
            return dict;
        }

        /// <summary>
        /// A value that is not a status returns Binding.DoNothing, so the target keeps its brush.
        /// The parameter is parsed on every call and wins over the instance table. For example,
        /// "X:Gray" recolors status X only, and a status found in neither table throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is AmplifierStatus status))
                return Binding.DoNothing;
            var dict = parameter == null
                ? new Dictionary<AmplifierStatus, Brush>()
                : getBrushAssociations(parameter);
            if (dict.TryGetValue(status, out var brush))
                return brush;
            if (!m_conversionDict.TryGetValue(status, out var ownBrush))
                throw new ArgumentException($"Unhandled status value '{status}'");
            return ownBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Can't convert back a brush to an AmplifierStatus");
        }
    }
}
