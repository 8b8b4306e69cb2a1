/*
 * Converts between a LogMessageFilter flags value and a bool for the flag (or flags) given as
 * ConverterParameter, so that a toggle control can set or clear one flag. Convert stores the value
 * it reads, and ConvertBack edits that stored value. Default returns one shared instance, so every
 * binding that uses it shares that field.
 */
using System;
using System.Windows.Data;
using DalroVio.Diagnostics.Logging;

namespace Armonia.UI.Views.Converters
{
    public class LogFilterConverter : IValueConverter
    {
        /// <summary>
        /// Holds the last flags value seen by Convert. ConvertBack starts from it, so it depends on
        /// Convert having run first.
        /// </summary>
        private LogMessageFilter m_Value;

        #region Ctors and Dtors

        public static LogFilterConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion


        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LogMessageFilter p = (LogMessageFilter)parameter;
            m_Value = (LogMessageFilter)value;

            // Returns true if any bit of the parameter is set. For example, a value of 0b0101 with
            // a parameter of 0b0100 gives 0b0100, which is nonzero, so the result is true.
            return (m_Value & p) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LogMessageFilter p = (LogMessageFilter)parameter;

            if ((bool)value)
            {
                m_Value |= p;
            }
            else
            {
                // Clears only the parameter's bits. For example, 0b0101 with a parameter of 0b0100
                // becomes 0b0001.
                m_Value &= ~p; 
            }

            return m_Value;
        }

        #endregion

        #region Inner Classes

        #region LogFilterConverterInstancer

        /// <summary>
        /// Provides access to the Singleton pattern
        /// </summary>
        static class Instancer
        {
            #region Fields
            /// <summary>
            /// Static field of a nested class, created by the runtime the first time Default reads
            /// it.
            /// </summary>
            internal static readonly LogFilterConverter _Instance = new LogFilterConverter();
            #endregion //Fields

        } // class Instancer

        #endregion // class LogFilterConverterInstancer
        #endregion
    }
}
