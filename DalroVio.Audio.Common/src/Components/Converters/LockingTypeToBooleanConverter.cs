/*
 * Maps a LockingType to a bool for WPF bindings. The Default instance gives true for Unlocked and
 * ProtectedArea. The NotBoolean instance inverts every result, both in Convert and in ConvertBack,
 * through the m_isNot flag. Both constructors are private, so these two shared instances are the
 * only ones.
 */
using DalroVio.Entities.Components;
using System;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Components.Converters
{
    [ValueConversion(typeof(LockingType), typeof(bool))]
    public class LockingTypeToBooleanConverter : IValueConverter
    {
        #region Instance definition
        private static class Instancer
        {
            internal static readonly LockingTypeToBooleanConverter _defaultInstance = new LockingTypeToBooleanConverter();
            /// <summary>
            /// Same mapping as the default, with every result negated. For example, Unlocked gives
            /// false.
            /// </summary>
            internal static readonly LockingTypeToBooleanConverter _isNotInstance = new LockingTypeToBooleanConverter(true);
        }

        public static LockingTypeToBooleanConverter Default
        {
            get { return Instancer._defaultInstance; }
        }

        public static LockingTypeToBooleanConverter NotBoolean
        {
            get { return Instancer._isNotInstance; }
        }
        #endregion

        #region Private fields

        readonly bool m_isNot;

        #endregion

        #region Constructors

        private LockingTypeToBooleanConverter()
        {
            m_isNot = false;
        }

        private LockingTypeToBooleanConverter(bool isNot)
        {
            m_isNot = isNot;
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is LockingType))
                return Binding.DoNothing;

            LockingType lockType = (LockingType)value;
            bool returnValue;
            // Total and Blocked give false, and Unlocked and ProtectedArea give true, before any
            // inversion.
            switch (lockType)
            {
                case LockingType.Total:
                case LockingType.Blocked:
                    returnValue = false;
                    break;
                case LockingType.Unlocked:
                case LockingType.ProtectedArea:
                    returnValue = true;
                    break;
                // Any other LockingType value counts as false, so NotBoolean turns it into true.
                default:
                    returnValue = false;
                    break;
            }
            return m_isNot ? !returnValue : returnValue;
        }

        /// <summary>
        /// Round trips are lossy: true maps only to Unlocked and false only to Blocked, so Total
        /// and ProtectedArea are never produced.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value returns a bool false, not a LockingType, on both instances.
            if (value == null)
                return false;

            // A non-bool value makes this cast throw. With NotBoolean, true maps to Blocked and
            // false maps to Unlocked.
            bool checkedValue = m_isNot ? !(bool)value : (bool)value;
            return checkedValue ? LockingType.Unlocked : LockingType.Blocked;
        }
        #endregion
    }
}
