/*
 * Turns a headroom value into display text and needs exactly three bound values: the headroom, the
 * speaker's RemoteableEntity and its status list. An entity whose link state is not CORRECT shows
 * "n/a". A status list containing NoSignal shows an infinity sign. Otherwise the number is shown
 * with a " dB" suffix, and a missing entity or status list makes the binding do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    [ValueConversion(typeof(double), typeof(string))]
    public class HeadroomValueToReadableValueConverter : IMultiValueConverter
    {
        public static HeadroomValueToReadableValueConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }
        
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || (values.Length != 3))
            {
                return Binding.DoNothing;
            }

            double headroom;
            // The value is parsed from its ToString text, so a value of -3.5 shows as "-3.5 dB".
            // When parsing fails, headroom stays 0 and displays as "0 dB".
            double.TryParse(values[0].ToString(), out headroom);

            RemoteableEntity remoteableEntity = values[1] as RemoteableEntity;
            if (remoteableEntity == null)
            {
                return Binding.DoNothing;
            }

            // The link state is checked before the status list, so an unlinked speaker shows "n/a"
            // even when its status list is missing.
            if (remoteableEntity.LinkState != LinkState.CORRECT)
            {
                return "n/a";
            }

            IList<SpeakerStatus> speakerStatus = values[2] as IList<SpeakerStatus>;
            if (speakerStatus == null)
            {
                return Binding.DoNothing;
            }

            if (speakerStatus.Contains(SpeakerStatus.NoSignal))
            {
                return "∞";
            }
            else return $"{headroom} dB";

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        static class Instancer
        {
            internal static readonly HeadroomValueToReadableValueConverter _Instance = new HeadroomValueToReadableValueConverter();
        }
    }
}
