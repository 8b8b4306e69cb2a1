/*
 * Prepares a bound list of DSP tap type and label pairs for display. When the converter parameter
 * is true, it drops the Fail, Sine and ShortCircuit entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Common.Enums;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class DspTapTypeRestrictedConverter : IValueConverter
    {
        public static DspTapTypeRestrictedConverter Default { get { return Instancer._Instance; } }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed bool; anything else leaves the target unchanged.
            if (!(parameter is bool))
            {
                return Binding.DoNothing;
            }

            var sPairs = value as IEnumerable<KeyValuePair<DspTapType,string>>;
            if (sPairs == null)
            {
                return Binding.DoNothing;
            }
          
            // The pairs are copied into a new list, so the removal below never touches the bound
            // source.
            var res = sPairs.ToList();
            // An empty sequence also returns DoNothing instead of an empty list.
            if (!res.Any())
            {
                return Binding.DoNothing;
            }
            
            if (!(bool) parameter)
            {
                return res;
            }

            res.RemoveAll(x => x.Key == DspTapType.Fail || x.Key == DspTapType.Sine || x.Key == DspTapType.ShortCircuit);
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            public static readonly DspTapTypeRestrictedConverter _Instance = new DspTapTypeRestrictedConverter();
        }
    }
}
