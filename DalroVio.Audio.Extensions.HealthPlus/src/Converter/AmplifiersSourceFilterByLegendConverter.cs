/*
 * Filters a bound collection of amplifiers using three legends whose entries act as on/off
 * switches by position: status (online, standby, offline), temperature band and firmware state.
 * The bound values arrive in a fixed order: the amplifier sequence, then the status, temperature
 * and firmware legend lists, then an int that disables filtering when it is zero. When filtering
 * applies, the result is the union of amplifiers that match any active entry across all three
 * legends, kept in first-match order without repeats. Otherwise the original bound value passes
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Controls.Charting.PieChart.Data;
using Syncfusion.Data.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class AmplifiersSourceFilterByLegendConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns the instance held by the nested Instancer class. The class still has the
        /// implicit public constructor, so other instances can also be created.
        /// </summary>
        public static AmplifiersSourceFilterByLegendConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable<AmplifierWrapper> bindingValue = values[0] as IEnumerable<AmplifierWrapper>;
  
            // values[4] is unboxed directly as an int, so it must be a boxed int. A value of zero,
            // like a source that is not an IEnumerable<AmplifierWrapper>, hands back values[0] as
            // is. When the source check already fails, the short-circuit skips the unboxing.
            if (bindingValue == null || (int)values[4] == 0)
            {
                return values[0];
            }

            // The source is materialized once, so every category query below scans the same
            // snapshot instead of re-enumerating the bound sequence.
            var source = bindingValue.ToList();
            // Accumulates the union of matches. The Contains check before each Add stops an
            // amplifier that matches several categories, such as online and hot, from appearing
            // twice.
            var listAmpli = new List<AmplifierWrapper>();

         
            IList<AssetClass> sL = values[1] as IList<AssetClass>; 
            IList<AssetClass> tempSL = values[2] as IList<AssetClass>; 
            IList<AssetClass> fSL = values[3] as IList<AssetClass>; 
            // If any of the three legends is missing or of another type, filtering is disabled
            // entirely rather than applied with the remaining legends.
            if (sL == null || tempSL == null || fSL == null) return values[0];
       
            // When every legend entry is inactive, the caller gets the unfiltered source rather
            // than an empty list. Once any entry is active, amplifiers that match no active entry
            // are dropped.
            if (sL.All(x => !x.FilterActive) && tempSL.All(x => !x.FilterActive) && fSL.All(x => !x.FilterActive))
            {
                return values[0];
            }

            if (sL.Any(x => x.FilterActive))
            {
                // The legend entry's index selects the category: 0 is online, 1 standby and 2
                // offline. Entries past index 2 fall to the default branch and select nothing.
                for (int i = 0; i < sL.Count; i++)
                {
                    if (!sL[i].FilterActive) continue;
                    
                        switch (i)
                        {
                            case 0:
                                // Online
                                source.Where(x => x.IsOnline).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            case 1:
                                // Standby
                                source.Where(x => x.IsStandby).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            // Offline means neither online nor standby, while also having a
                            // RemoteableEntity and not being virtual. Virtual amplifiers and those
                            // without an entity never enter the result through this entry.
                            case 2:
                                // Offline
                                source.Where(x =>
                                    !x.IsOnline && !x.IsStandby && x.RemoteableEntity != null && !x.IsVirtual).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            default:
                                break;
                        }
                    }
                    
            
            }

            if (tempSL.Any(x => x.FilterActive))
            {
                for (int i = 0; i < tempSL.Count; i++)
                {
                    if (!tempSL[i].FilterActive) continue;
                   
                        switch (i)
                        {
                            // Temperature bands are half-open: 10 up to below 100 is cold, 100 up
                            // to below 150 is normal, and 150 and up is hot. A reading of 100
                            // lands only in normal. A reading below 10, such as 5, matches no band
                            // and appears only if another legend selects it.
                            case 0:
                                // Cold
                                source.Where(x => x.Temperature >= 10 && x.Temperature < 100).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            case 1:
                                 // Normal
                                source.Where(x => x.Temperature >= 100 && x.Temperature < 150).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            case 2:
                                // Hot
                                source.Where(x => x.Temperature >= 150).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            default:
                                break;
                        }
                    }
                
            }

            if (fSL.Any(x => x.FilterActive))
            {
                for (int i = 0; i < fSL.Count; i++)
                {
                    if (!fSL[i].FilterActive) continue;
             
                        switch (i)
                        {
                            // Ok is the complement of both firmware flags. An amplifier with both
                            // flags set can match outdated and not supported, yet it is still
                            // added only once.
                            case 0:
                                // Ok
                                source.Where(x => !x.IsFirmwareOutdated && !x.IsFirmwareNotSupported).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            case 1:
                                // Outdated
                                source.Where(x => x.IsFirmwareOutdated).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            case 2:
                                // Not Supported
                                source.Where(x => x.IsFirmwareNotSupported).ForEach(x =>
                                {
                                    if (!listAmpli.Contains(x))
                                    {
                                        listAmpli.Add(x);
                                    }
                                });
                                break;
                            default:
                                break;
                        }
                    }

                
            }

            // Returns a new list, which is empty when the active entries match nothing; it is
            // never the bound source instance itself.
            return listAmpli;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Conversion is one-way only.
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            internal static readonly AmplifiersSourceFilterByLegendConverter _Instance =
                new AmplifiersSourceFilterByLegendConverter();
        }
    }
}
