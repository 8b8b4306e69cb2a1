using Armonia.Workspace.Localization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Converts a boolean and 2 texts in one
    /// </summary>
    public class TextKeysAndBooleanToTextMultiConverter : IMultiValueConverter
    {
        #region Static methods and fields
        private static class Instancer
        {
            internal static readonly TextKeysAndBooleanToTextMultiConverter _Instance = new TextKeysAndBooleanToTextMultiConverter(true);
            internal static readonly TextKeysAndBooleanToTextMultiConverter _NotBoolean = new TextKeysAndBooleanToTextMultiConverter(false);
        }

        /// <summary>
        /// Gets the instance of the converter that takes the first accessible string coming from boolean convertion
        /// </summary>
        public static TextKeysAndBooleanToTextMultiConverter Default => Instancer._Instance;

        /// <summary>
        /// Gets the instance of the converter that takes the first accessible string coming not from boolean convertion
        /// </summary>
        public static TextKeysAndBooleanToTextMultiConverter NotBoolean => Instancer._NotBoolean;
        #endregion

        #region Fields
        protected readonly bool m_TakeA;
        #endregion

        protected TextKeysAndBooleanToTextMultiConverter(bool takeA = true)
        {
            m_TakeA = takeA;
        }

        #region IMultiValueConverter Membri di

        /// <summary>
        /// Expects exactly a bool and two resource keys. The bool selects textA when true and textB
        /// when false.
        /// </summary>
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3)
                return Binding.DoNothing;

            var boolean = values[0] as bool?;
            var textA = values[1] as string;
            var textB = values[2] as string;

            // Any null input leaves the binding unchanged, and a non-bool first value counts as
            // null.
            if (boolean == null || textA == null || textB == null)
                return Binding.DoNothing;

            // Instances created with takeA set to false swap the texts, so true selects textB.
            if (!m_TakeA)
            {
                var t = textA;
                textA = textB;
                textB = t;
            }

            string key = boolean.Value ? textA : textB;

            // A key that is not found in the table is shown as it is.
            return (LocalizationTable.ResourceManager.GetString(key, LocalizationTable.Culture) ?? key);
        }

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
