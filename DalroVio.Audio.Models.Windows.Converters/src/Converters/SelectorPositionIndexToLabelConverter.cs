/*
 * Turns a one-based selector position into a localized label. The bound value's text is parsed as
 * an integer, and the matching letter is inserted into the localized Position text.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using Globalization;
    using Models.Localization;
    using global::System;
    using global::System.Globalization;
    using global::System.Windows.Data;

    public class SelectorPositionIndexToLabelConverter : IValueConverter
    {
        #region Instancer
        private static class Instancer
        {
            internal static readonly SelectorPositionIndexToLabelConverter _Instance =
                new SelectorPositionIndexToLabelConverter();
        }

        public static SelectorPositionIndexToLabelConverter Default
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Holds the letters for positions 1 to 26, looked up as Digits[index - 1].
        /// </summary>
        private const string Digits = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        #endregion

        #region Public Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index;
            // Values whose text isn't an integer leave the target unchanged.
            if (value == null || !int.TryParse(value.ToString(), out index))
                return Binding.DoNothing;
            // Zero and negative indices throw here. Indices above 26 throw from the string indexer
            // below.
            if (index <= 0)
                throw new IndexOutOfRangeException(@"index must be a positive number");

            // Index 3 selects 'C', which String.Format inserts into the Position resource text.
            return String.Format(LocalizationManager.GetResource<String>(TextKeysAudioModels.Position), Digits[index - 1]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from a label to a selector position index");
        }

        #endregion
    }
}
