/*
 * Builds a channel's alarm text by joining the labels of active alarms with " | ", or returns a
 * default label when no alarm is active. Positions 0 to 12 of the values array hold state flags
 * and measurements, and positions 13 to 20 hold label strings, so the MultiBinding order must
 * match these indices exactly.
 */
using System;
using System.Windows.Data;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class AlarmsMultiConverter : IMultiValueConverter
    {
        public static AlarmsMultiConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly AlarmsMultiConverter _Instance = new AlarmsMultiConverter();
        }

        public virtual object Convert(object[] values, Type targetType, object parameter,
                                      System.Globalization.CultureInfo culture)
        {
            if (values != null)
            {
                string retval = string.Empty;

                // Alarms are evaluated only when values[0] is not LinkState.Linked. Otherwise
                // retval stays empty and the fallback label at index 13 is returned.
                if (((LinkState)values[0]) != LinkState.Linked)
                {
                    if (((ProtectionType)values[1]) != ProtectionType.None)
                        retval = (string)values[14];

                    // Each false flag at indices 2 to 5 adds the label 13 positions later, so
                    // values[2] pairs with values[15] and values[5] with values[18]. The separator
                    // is added only once retval already holds text.
                    for (int i = 2; i < 6; i++)
                    {
                        if (!((bool)values[i]))
                        {
                            retval += (retval != string.Empty ? " | " + ((string)values[i + 13]) : ((string)values[i + 13]));
                        }
                    }

                    // The label at index 19 is added when values[6] reaches or exceeds values[7],
                    // and the equal case counts.
                    if (((double)values[6]) >= ((double)values[7]))
                    {
                        retval += (retval != string.Empty ? " | " + ((string)values[19]) : ((string)values[19]));
                    }

                    // Analog routing checks only values[10]. Digital routing checks the flag for
                    // the selected AES3 input: DPlus uses 10, DMin uses 11 and DWeight uses 12.
                    // Any other routing raises no input alarm.
                    bool inputAlarmActivated = false;
                    var inputRouting = (InputRouting)values[8];
                    switch (inputRouting)
                    {
                        case InputRouting.Analog:
                            if (!((bool)values[10]))
                            {
                                inputAlarmActivated = true;
                            }
                            break;
                        case InputRouting.Digital:
                            var aes3InputRouting = (AES3InputRouting)values[9];

                            if ((aes3InputRouting == AES3InputRouting.DPlus && (!((bool) values[10])))
                                 || (aes3InputRouting == AES3InputRouting.DMin && (!((bool) values[11])))
                                 || (aes3InputRouting == AES3InputRouting.DWeight && (!((bool) values[12])))
                                 )
                            {
                                inputAlarmActivated = true;
                            }
                            break;
                    }

                    if (inputAlarmActivated)
                    {
                        retval += (retval != string.Empty ? " | " + ((string)values[20]) : ((string)values[20]));
                    }
                }

                // Example: an unlinked channel whose flags at 2 and 4 are false yields "label15 |
                // label17". With no active alarm, the result is values[13].
                if (retval == string.Empty)
                {
                    retval = (string)values[13];
                }

                return retval;
            }
            // A null array leaves the target unchanged.
            return Binding.DoNothing;
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
