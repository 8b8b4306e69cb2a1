/*
 * Builds the localized notes text for source selection from five multi-binding values. These are
 * an ultra flag, an auto flag, the manual selection, the trigger value, and an object tested for
 * GPO trigger support. The two flags choose one of four text keys and one format argument, which
 * string.Format places into the string from GetString. Only the flags are type-checked; the other
 * three values pass through as objects.
 */
using System;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ValuesToNotesSourceSelectionConverter : IMultiValueConverter
    {
        #region Properties

        public static ValuesToNotesSourceSelectionConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion

        #region IMultiValueConverter implementation
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values.Length != 5
                || !(values[0] is bool)
                || !(values[1] is bool))
            {
                return Binding.DoNothing;
            }
            bool isUltra = (bool)values[0];
            bool isAuto = (bool)values[1];
            object manualSelectionValue = values[2];
            object triggerValue = values[3];
            object keyValue = values[4];
            TextKey textKey;
            object textKeyParameter;
            // Case table: ultra and auto with trigger support gives TrueTrue, and ultra and auto
            // without it gives TrueTrueNoTrigger. Ultra alone gives TrueFalse with the manual
            // selection. Not ultra gives False with the manual selection, whatever the auto flag.
            if(isUltra)
            {
                if(isAuto)
                {
                    ISupportSourceSelectionGPOTrigger source = keyValue as ISupportSourceSelectionGPOTrigger;
                    if(source != null)
                    {
                        textKey = TextKeysFlexa.TEXT_NotesSourceSelectionTrueTrue;
                        // With exactly one GPO, the placeholder gets an empty string instead of
                        // the trigger value; with 2 GPOs, the trigger value fills it.
                        textKeyParameter = source.NumberOfGpo == 1 ? "" : triggerValue;
                    }
                    else
                    {
                        textKey = TextKeysFlexa.TEXT_NotesSourceSelectionTrueTrueNoTrigger;
                        textKeyParameter = string.Empty;
                    }
                }
                else
                {
                    textKey = TextKeysFlexa.TEXT_NotesSourceSelectionTrueFalse;
                    textKeyParameter = manualSelectionValue;
                }
            }
            else
            {
                textKey = TextKeysFlexa.TEXT_NotesSourceSelectionFalse;
                textKeyParameter = manualSelectionValue;
            }
            // string.Format writes a null argument as an empty string. An unset manual selection
            // or trigger value therefore yields the text without that part, rather than an error.
            return string.Format(textKey.GetString(), textKeyParameter);
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly ValuesToNotesSourceSelectionConverter _Instance = new ValuesToNotesSourceSelectionConverter();
        }
        #endregion
    }
}
