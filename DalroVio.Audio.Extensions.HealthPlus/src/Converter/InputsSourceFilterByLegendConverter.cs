/*
 * Filters a sequence of InputItem objects by the legend entries that are switched on, for a
 * multi-binding. values[0] holds the items, values[1] to values[3] hold three lists of AssetClass
 * legend entries, and values[4] is an int that turns filtering off when it is zero. Each active
 * entry becomes a pair: an item status chosen by which list the entry is in, and type prefixes
 * chosen by its position through findType. An item is kept when it matches any pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class InputsSourceFilterByLegendConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns the same instance on every access; the nested Instancer class creates it once.
        /// </summary>
        public static InputsSourceFilterByLegendConverter Default => Instancer._Instance;

        #region IMultiValueConverter implementation

        #region Public methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            #region null invariance checks

            var items = values[0] as IEnumerable<InputItem>;
            // values[4] must unbox to int. When it is zero, or values[0] is not an InputItem
            // sequence, the input is passed through unfiltered.
            if (items is null || (int)values[4] == 0)
                return values[0];

            #endregion

            // Each pair holds the status an item must have and the prefixes its Type may start
            // with.
            var dict = new List<Pair<InputItemStatus, string[]>>();

            if (values[1] is IList<AssetClass> errorsClasses)
            {
                // index counts every entry, active or not, so it stays equal to the entry's
                // position in its list, which is the key findType uses.
                var index = 0;
                errorsClasses.ForEach(x =>
                {
                    if (x.FilterActive)
                        dict.Add(new Pair<InputItemStatus, string[]>(InputItemStatus.Active, findType(index)));
                    index++;
                });
            }

            if (values[2] is IList<AssetClass> noSignalClasses)
            {
                var index = 0;
                noSignalClasses.ForEach(x =>
                {
                    if (x.FilterActive)
                        dict.Add(new Pair<InputItemStatus, string[]>(InputItemStatus.Passive, findType(index)));
                    index++;
                });
            }

            if (values[3] is IList<AssetClass> mutedClasses)
            {
                var index = 0;
                mutedClasses.ForEach(x =>
                {
                    if (x.FilterActive)
                        dict.Add(new Pair<InputItemStatus, string[]>(InputItemStatus.Missing, findType(index)));
                    index++;
                });
            }

            // Example: if only the first errors entry and the third no-signal entry are active,
            // the pairs are (Active, Dante/AES67) and (Passive, Analog). An Active item of Type
            // "dante-in" is kept because the prefix test ignores case, while a Passive AES3 item
            // is dropped. With no active entry, items is returned as is. The Where result is
            // deferred and is evaluated again on each enumeration.
            return dict.Count > 0 ? items.Where(x => dict.Any(y => y.First == x.Status && y.Second.Any(a => x.Type.StartsWith(a, StringComparison.OrdinalIgnoreCase)))) : items;
        }

        #endregion

        #region Unsupported methods

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion

        /// <summary>
        /// Maps a legend position to type prefixes: 0 to Dante and AES67, 1 to AES3, and 2 to
        /// Analog.
        /// </summary>
        private string[] findType(int index)
        {
            return index switch
            {
                0 => new[]
                {
                    "Dante",
                    "AES67"
                },
                1 => new[]
                {
                    "AES3"
                },
                2 => new[]
                {
                    "Analog"
                },
                _ => new[]
                {
                    string.Empty
                }
            };
        }

        #region Nested classes

        private static class Instancer
        {
            internal static readonly InputsSourceFilterByLegendConverter _Instance = new InputsSourceFilterByLegendConverter();
        }

        #endregion
    }
}
