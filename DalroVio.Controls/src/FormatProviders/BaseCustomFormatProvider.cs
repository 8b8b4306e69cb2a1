using System;

namespace DalroVio.Controls.FormatProviders
{
    /// <summary>
    /// Base for formatters that serve themselves as ICustomFormatter, so they can be passed
    /// straight to string.Format.
    /// </summary>
    public abstract class BaseCustomFormatProvider : IFormatProvider, ICustomFormatter
    {
        #region Implementation of IFormatProvider

        public abstract string Format(string format, object arg, IFormatProvider formatProvider);

        /// <summary>
        /// Returns an object that provides formatting services for the specified type.
        /// </summary>
        /// <returns>
        /// An instance of the object specified by <paramref name="formatType"/>, if the <see cref="T:System.IFormatProvider"/> implementation can supply that type of object; otherwise, null.
        /// </returns>
        /// <param name="formatType">An object that specifies the type of format object to return. </param><filterpriority>3</filterpriority>
        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        #endregion
    }
}
