/*
 * Reports whether a bound list of speaker statuses contains a critical state, meaning heavy limit
 * or fault, and returns a plain boolean for use as an enabled flag. Input that is missing, or that
 * is not an IList<SpeakerStatus>, yields Binding.DoNothing, which leaves the target property at
 * its current value. A shared instance is available through Default.
 */
using System;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
#region Directives

using System.Collections.Generic;
using System.Globalization;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class CriticalSpeakerStatusIsEnabledConverter : IMultiValueConverter
    {
        public static CriticalSpeakerStatusIsEnabledConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 1) return Binding.DoNothing;

            IList<SpeakerStatus> speakerStatus = values[0] as IList<SpeakerStatus>;
            if (speakerStatus == null)
            {
                return Binding.DoNothing;
            }

            // An empty status list gives false.
            return speakerStatus.Contains(SpeakerStatus.HeavyLimit) ||
                   speakerStatus.Contains(SpeakerStatus.Fault);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            internal static readonly CriticalSpeakerStatusIsEnabledConverter _Instance =
                new CriticalSpeakerStatusIsEnabledConverter();
        }
    }
}
