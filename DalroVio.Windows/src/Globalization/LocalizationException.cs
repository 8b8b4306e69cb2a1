/*
 * Exception for localization failures; the parameterless and message-only constructors both chain
 * to the constructor taking a message and inner exception.
 */
using System;

namespace DalroVio.Windows.Globalization
{
    public class LocalizationException : Exception
    {
        public LocalizationException()
            : this("Localization failure") { }

        public LocalizationException(string message)
            : this(message, null) { }

        public LocalizationException(string message, Exception innerException)
            : base(message, innerException) { }
    }

}
