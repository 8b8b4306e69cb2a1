/*
 * Builds the notes source selection text from five bound values: two bools pick one of three
 * localized format strings and also decide which of the other values is inserted into that string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Globalization;
using DalroVio.Audio.Models.Flexa.Localization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ValuesToNotesSourceSelectionConverter : IMultiValueConverter
    {
        #region Singleton

        public static ValuesToNotesSourceSelectionConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly ValuesToNotesSourceSelectionConverter _Instance =
                new ValuesToNotesSourceSelectionConverter();
        }

        #endregion

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The first two values must both be boxed bools; if either is not, or if the count is
            // other than five, the target is left unchanged.
            if (values.Length != 5 || !(values[0] is bool) || !(values[1] is bool))
                return Binding.DoNothing;
            bool value0 = (bool)values[0];
            bool value1 = (bool)values[1];
            // True and true picks the TrueTrue text and inserts values[3], or an empty string when
            // values[4] implements IHaveSingleGPO; true and false picks TrueFalse, and a false
            // first value picks False, both inserting values[2].
            return string.Format(LocalizationManager.GetResource<string>(Helper.LocalizationSource,
                    (value0 & value1) ? TextKeys.TEXT_NotesSourceSelectionTrueTrue 
                    : (value0 && !value1) ? TextKeys.TEXT_NotesSourceSelectionTrueFalse
                    : !value0 ? TextKeys.TEXT_NotesSourceSelectionFalse
                    : ""),
                value0 & value1 ?
                values[4] is IHaveSingleGPO ? "" : values[3] : values[2]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
