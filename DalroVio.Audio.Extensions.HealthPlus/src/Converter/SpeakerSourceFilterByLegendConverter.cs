/*
 * Filters a sequence of SpeakersItem objects by the legend entries that are switched on, for a
 * multi-binding. values[0] holds the items, values[1] to values[3] hold three lists of AssetClass
 * legend entries, and values[4] is an int that turns filtering off when it is zero. Each active
 * entry adds one SpeakerStatus, chosen by its list and its position in that list. An item is kept
 * when any of its ErrorStatuses is among the collected statuses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Controls.Charting.PieChart.Data;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class SpeakerSourceFilterByLegendConverter : IMultiValueConverter
    {
        public static SpeakerSourceFilterByLegendConverter Default => Instancer._Instance;

        #region Public methods

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[4] must unbox to int. When it is zero, or values[0] is not a SpeakersItem
            // sequence, the input is returned unfiltered.
            if (values[0] is not IEnumerable<SpeakersItem> items || (int)values[4] == 0)
                return values[0];

            // Gathers one status for each active entry across all three lists.
            var dict = new List<SpeakerStatus>();
            if (values[1] is IList<AssetClass> errorsClasses)
            {
                for (var index = 0; index < errorsClasses.Count; index++)
                {
                    if (!errorsClasses[index].FilterActive)
                        continue;

                    // Positions 0, 1 and 2 select the status. Entries past position 2 add nothing,
                    // even when active.
                    switch (index)
                    {
                        case 0:
                            dict.Add(SpeakerStatus.PositiveHeadroom);
                            break;
                        case 1:
                            dict.Add(SpeakerStatus.Limiting);
                            break;
                        case 2:
                            dict.Add(SpeakerStatus.HeavyLimit);
                            break;
                    }
                }
            }

            if (values[2] is IList<AssetClass> noSignalClasses)
            {
                for (var index = 0; index < noSignalClasses.Count; index++)
                {
                    if (!noSignalClasses[index].FilterActive)
                        continue;

                    switch (index)
                    {
                        case 0:
                            dict.Add(SpeakerStatus.WithSignal);
                            break;
                        case 1:
                            dict.Add(SpeakerStatus.NoSignal);
                            break;
                        case 2:
                            dict.Add(SpeakerStatus.Muted);
                            break;
                    }
                }
            }

            if (values[3] is IList<AssetClass> mutedClasses)
            {
                for (var index = 0; index < mutedClasses.Count; index++)
                {
                    if (!mutedClasses[index].FilterActive)
                        continue;

                    switch (index)
                    {
                        case 0:
                            dict.Add(SpeakerStatus.WithinLimits);
                            break;
                        case 1:
                            dict.Add(SpeakerStatus.Inactive);
                            break;
                        case 2:
                            dict.Add(SpeakerStatus.Fault);
                            break;
                    }
                }
            }

            // Example: if positions 1 and 2 of the errors list are active, the list holds Limiting
            // and HeavyLimit. A speaker with ErrorStatuses {WithSignal, Limiting} is kept, and one
            // with only {WithinLimits} is dropped. When no entry is active, every item is
            // returned. The Where result is deferred and is evaluated again on each enumeration.
            return dict.Count > 0 ? items.Where(x => x.ErrorStatuses.Any(y => dict.Contains(y))) : items;
        }

        #endregion

        #region Unsupported methods

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Nested classes

        private static class Instancer
        {
            internal static readonly SpeakerSourceFilterByLegendConverter _Instance = new();
        }

        #endregion
    }
}
