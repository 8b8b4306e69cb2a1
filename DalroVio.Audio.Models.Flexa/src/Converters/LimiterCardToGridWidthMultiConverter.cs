using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using DalroVio.Audio.Models.Flexa;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    /// <summary>
    /// Gives a limiter card column star width when the card for the selected input shows its
    /// limiter index, otherwise Auto.
    /// </summary>
    public class LimiterCardToGridWidthMultiConverter : IMultiValueConverter
    {
        #region Instance

        public static LimiterCardToGridWidthMultiConverter Default { get { return Instancer._Instance; } }

        private LimiterCardToGridWidthMultiConverter()
        {
        }
        #endregion Instance
        #region IMultiValueConverter Members
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Int32 inputId;
            object id;

            // values[0] is the selected input ID; at least one card pair must follow it.
            if (values != null && values.Length >= 3)
            {
                // Get the value for the input ID
                id = values[0];

                if (id is Int32)
                    inputId = (Int32)id;
                else
                    return Binding.DoNothing;
            }
            else
            {
                return Binding.DoNothing;
            }

            // After values[0] the values come in pairs of card input ID then index Visibility; i
            // is advanced twice per pass.
            for (int i = 1; i < values.Length; i++)
            {
                // Get the index id for the card we're examining
                id = values[i];

                Int32 cardInputId;
                if (id is Int32)
                    cardInputId = (Int32)id;
                else
                    return Binding.DoNothing;

                // Get the index of the selected output
                i++;

                // The Visibility at values[i] is read only for a matching card, so an odd trailing
                // ID without its pair is never indexed when it does not match.
                if (cardInputId == inputId)
                {
                    // This path card is selected

                    // Get the value which shows if the limiter index is visible
                    id = values[i];

                    Visibility isIndexVisible;
                    if (id is Visibility)
                        isIndexVisible = (Visibility)id;
                    else
                        return Binding.DoNothing;

                    // A matching card with a hidden index does not end the loop; a later pair may
                    // still match.
                    if (isIndexVisible == Visibility.Visible)
                        // With Limiter index
                        return new GridLength(1, GridUnitType.Star);
                }

            }
            // This path card isn't the selected one or there is no selected output
            // Don't use the space
            return GridLength.Auto;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion IMultiValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly LimiterCardToGridWidthMultiConverter _Instance = new LimiterCardToGridWidthMultiConverter();
        }

        #endregion Instancer
    }
}
