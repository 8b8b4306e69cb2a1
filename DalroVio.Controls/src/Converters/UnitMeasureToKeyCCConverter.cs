using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Builds the localization key of a <see cref="UnitMeasure"/>: UNITMEASURE_ + its name in Pascal case + suffix.
    /// For example, a unit named "volt per-meter" with parameter "Symbol" gives UNITMEASURE_VoltPerMeter_symbol;
    /// with no parameter the suffix is "_name".
    /// </summary>
    [ValueConversion(typeof(UnitMeasure), typeof(string), ParameterType = typeof(string))]
    public class UnitMeasureToKeyCCConverter : IValueConverter
    {
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a UnitMeasure leaves the target unchanged.
            if (!(value is UnitMeasure unit))
                return Binding.DoNothing;

            string targetValue = parameter as string;

            targetValue = string.IsNullOrEmpty(targetValue) ? "_name" : "_" + targetValue.ToLower();

            return "UNITMEASURE_" + CreateKey(unit.Name) + targetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable back a key to an actual " + typeof(UnitMeasure).Name + " value");
        }

        #endregion

        /// <summary>
        /// Splits the name on space, slash, backslash and hyphen, capitalises the first letter of each part
        /// and joins the parts together.
        /// </summary>
        protected virtual string CreateKey(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            string result = string.Empty;

            foreach (string part in str.Split(new char[] { ' ', '/', '\\', '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                result += part.Substring(0, 1).ToUpper() + part.Substring(1);
            }

            return result;
        }
    }
}
