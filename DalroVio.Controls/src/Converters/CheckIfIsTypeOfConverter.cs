/*
 * Tests whether a bound value is an instance of the type or types given as the converter
 * parameter. The result comes in one of four shapes, chosen by the shared instances: bool, negated
 * bool, Visible/Hidden, or Hidden/Visible. The constructor is private, so only these four
 * instances exist.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class CheckIfIsTypeOfConverter : IValueConverter
    {
        public static CheckIfIsTypeOfConverter Default => Instancer._Instance;
        public static CheckIfIsTypeOfConverter ToNot => Instancer._ToNot;
        public static CheckIfIsTypeOfConverter ToVisibility => Instancer._ToVisibility;
        public static CheckIfIsTypeOfConverter ToNotVisibility => Instancer._ToNotVisibility;

        private enum ReturnType
        {
            Default,
            NotBoolean,
            Visibility,
            NotVisibility
        }

        private readonly ReturnType m_returnType;
        private CheckIfIsTypeOfConverter(ReturnType returnType)
        {
            m_returnType = returnType;
        }

        /// <summary>
        /// Every path of Convert passes its test result through here; for ToNotVisibility, a true
        /// test gives Hidden.
        /// </summary>
        private object getReturnType(bool result)
        {
            switch (m_returnType)
            {
                case ReturnType.Default:
                    return result;
                case ReturnType.NotBoolean:
                    return !result;
                case ReturnType.Visibility:
                    return result ? Visibility.Visible : Visibility.Hidden;
                case ReturnType.NotVisibility:
                    return result ? Visibility.Hidden : Visibility.Visible;
                default:
                    return result;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null)
                return getReturnType(false);

            // IsInstanceOfType is false for a null value, so null never passes the check.
            if (parameter is Type t)
                return getReturnType(t.IsInstanceOfType(value));

            // A string parameter is itself enumerable, but it holds no Type elements, so it gives
            // false below.
            if (!(parameter is System.Collections.IEnumerable enumerable))
                return getReturnType(false);

            // Elements that are not Type are dropped, and the value must match every remaining
            // type; an empty list counts as no match. Example: {typeof(Control), typeof(Button)}
            // passes for a Button but not for a TextBox.
            var list = enumerable.OfType<Type>().ToList();
            return getReturnType(list.Count > 0 && list.All(x => x.IsInstanceOfType(value)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        private static class Instancer
        {
            internal static readonly CheckIfIsTypeOfConverter _Instance = new CheckIfIsTypeOfConverter(ReturnType.Default);
            internal static readonly CheckIfIsTypeOfConverter _ToNot = new CheckIfIsTypeOfConverter(ReturnType.NotBoolean);
            internal static readonly CheckIfIsTypeOfConverter _ToVisibility = new CheckIfIsTypeOfConverter(ReturnType.Visibility);
            internal static readonly CheckIfIsTypeOfConverter _ToNotVisibility = new CheckIfIsTypeOfConverter(ReturnType.NotVisibility);
        }
    }
}
