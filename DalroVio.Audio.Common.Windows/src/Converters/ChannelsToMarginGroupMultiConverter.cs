/*
 * Computes a left and top margin for one item in a layout of channel groups. It works from four
 * bound values: an index, a group size, an active margin and an inactive margin. The binding
 * parameter can wrap both counts with a modulus and switch either side off. The result is a
 * Thickness whose right and bottom are always zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class ChannelsToMarginGroupMultiConverter : IMultiValueConverter
    {
        private static class Instancer {
            internal static readonly ChannelsToMarginGroupMultiConverter _Instance = new ChannelsToMarginGroupMultiConverter();
        }
        public static ChannelsToMarginGroupMultiConverter Default => Instancer._Instance;
       
        private ChannelsToMarginGroupMultiConverter() {}

        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than four values, or a mistyped one such as a double index, leaves the target
            // unchanged.
            if (values.Length < 4)
                return Binding.DoNothing;

            if (!(values[0] is int index)
                || !(values[1] is int groupSize)
                || !(values[2] is double marginActive)
                || !(values[3] is double marginInactive))
                return Binding.DoNothing;

            int? setLimitTo = null;
            bool bOddPositionIsActive = true;
            bool bEvenPositionIsActive = true;

            // A string parameter has the form "limit", "limit_flag" or "limit_left_top". For
            // example, "4_true_false" wraps by 4, keeps the left margin and zeroes the top. A
            // non-numeric first token skips the wrapping, and a flag that fails to parse leaves
            // both sides on. An int parameter only sets the limit.
            switch (parameter)
            {
                case string strTokens:
                    var tokens = strTokens.Split('_'); 
                    if(int.TryParse(tokens[0], out int converted))
                        setLimitTo = converted;
                    switch (tokens.Length) {
                        case 2:
                            if(!bool.TryParse(tokens[1], out bool bThereshold))
                                break;
                            bOddPositionIsActive = bThereshold;
                            bEvenPositionIsActive = bThereshold;
                            break;
                        case 3:
                            if(!bool.TryParse(tokens[1], out bool bOddActive) || !bool.TryParse(tokens[2], out bool bEvenActive))
                                break;
                            bOddPositionIsActive = bOddActive;
                            bEvenPositionIsActive = bEvenActive;
                            break;
                        default: break;
                    }
                    break;
                case int limitTo:
                    setLimitTo = limitTo;
                    break;
                default: break;
            }

            // For example, index 5 and group size 8 with limit 4 become 1 and 0, so left gets the
            // inactive margin and top gets the active one.
            if (setLimitTo != null)
            {
                index %= setLimitTo.Value;
                groupSize %= setLimitTo.Value;
            }

            // Only a zero count takes the active margin; any other value, negatives included,
            // takes the inactive one.
            double marginLeft = index == 0 ? marginActive : marginInactive;
            double marginTop = groupSize == 0 ? marginActive : marginInactive;
            return new Thickness(
                bOddPositionIsActive ? marginLeft : 0,
                bEvenPositionIsActive ? marginTop : 0,
                0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the expression to the expression inputs");
        }
    }   
}
