/*
 * Builds one alarm text from a fixed-position array of bound values. It joins every active alarm
 * message with " | ", or falls back to a default message when none applies. Alarms are checked
 * only while the link state is not Normal. Slots 0 to 13 hold states: the link state, two
 * protection types, four flags, a value and its limit, the input routing, the AES3 routing and
 * three route-active flags. Slots 14 to 21 hold texts: 14 the fallback, 15 protection, 16 to 19
 * one per flag, 20 the limit message and 21 the inactive-route message.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Models.Localization;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Windows.Converters
{
    public class AlarmsMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly AlarmsMultiConverter _Instance = new AlarmsMultiConverter();
        }

        public static AlarmsMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #region IMultiValueConverter Members

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null is rejected. When the link is not Normal, all 22 slots are read, and a
            // shorter array throws.
            if (values != null)
            {
                string result = string.Empty;

                // A Normal link skips every check, so result stays empty and slot 14 is returned.
                if (((LinkState)values[0]) != LinkState.Normal)
                {
                    // The protection text is assigned rather than appended, because nothing can be
                    // in result yet.
                    if (((ProtectionType)values[1]) != ProtectionType.None ||
                        ((ProtectionType)values[2]) != ProtectionType.None)
                    {
                        result = (string)values[15];
                    }

                    // Flag slots 3 to 6 map to texts 16 to 19 through i + 13, and a false flag
                    // raises its message. For example, values[5] false appends values[18].
                    for (int i = 3; i < 7; ++i)
                    {
                        if (!(bool)values[i])
                        {
                            // The separator is added only when text is already present, so the
                            // result never starts with " | ".
                            result += (result != string.Empty) ? " | " + (string)values[i + 13] : (string)values[i + 13];
                        }
                    }
                    
                    // Reaching the limit counts as well as passing it: 80 against a limit of 80
                    // appends text 20.
                    if ((double)values[7] >= (double)values[8])
                    {
                        result += (result != string.Empty) ? " | " + (string)values[20] : (string)values[20];
                    }

                    var inputRouting = (InputRouting)values[9];

                    var aelRouteNotActive = false;

                    // Only the two local routings are checked. Any other routing leaves the route
                    // flag false.
                    switch (inputRouting)
                    {
                        // The analog route depends only on the first route-active flag, slot 11.
                        case (InputRouting.LocalAnalog):
                            if (!(bool)values[11])
                            {
                                aelRouteNotActive = true;
                            }
                            break;

                        case (InputRouting.LocalDigital):
                            var aes3InputRouting = (AES3InputRouting)values[10];

                            // Each AES3 routing pairs with its own flag: 1→1 with slot 11, 2→2
                            // with slot 12, 1+2→3 with slot 13. Other AES3 routings never raise
                            // the message.
                            if ((aes3InputRouting == AES3InputRouting.Chan1ToChan1 && !(bool)values[11]) ||
                                (aes3InputRouting == AES3InputRouting.Chan2ToChan2 && !(bool)values[12]) ||
                                (aes3InputRouting == AES3InputRouting.Chan12ToChan3 && !(bool)values[13]))
                            {
                                aelRouteNotActive = true;
                            }
                            break;
                    }

                    if (aelRouteNotActive)
                    {
                        result += (result != string.Empty) ? " | " + (string)values[21] : (string)values[21];
                    }
                }

                // When nothing was collected, including every Normal-link case, the fallback text
                // in slot 14 is shown.
                if (result == string.Empty)
                {
                    result = (string)values[14];
                }

                return result;
            }

            return Binding.DoNothing;
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IMultiValueConverter Members
    }
}
