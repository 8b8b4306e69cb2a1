using System.Globalization;
using System.Threading;
using System.Windows;

using DalroVio.Globalization;

namespace Armonia.Common.Localization
{
    /// <summary>
    /// A little bit auxiliary method.
    /// This will help you to read the text in a element or text interface.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The default localization source.
        /// </summary>
        private readonly static LocalizationSource m_LocalizationSource =
            new LocalizationSource(typeof(Helper).Assembly.GetName().Name,
                                   "LocalizationTable");

        /// <summary>
		/// Gets the text localization source.
		/// </summary>
		/// <value>The localization source.</value>
		public static LocalizationSource LocalizationSource
        {
            // A single shared source, keyed on this assembly's name and the table name
            // "LocalizationTable", is created once at type load.
            get { return Helper.m_LocalizationSource; }
        }

        /// <summary>
		/// Gets the message box options according to current language culture.
		/// </summary>
		/// <returns>Returns the options of message box.</returns>
		/// <seealso cref="System.Windows.MessageBoxOptions"/>
		/// <seealso cref="Helper.GetMessageBoxOptions(CultureInfo)"/>
		public static MessageBoxOptions GetMessageBoxOptions()
        {
            return Helper.GetMessageBoxOptions(MessageBoxOptions.None);
        }

        /// <summary>
		/// Gets the message box options according to current language culture.
		/// </summary>
		/// <param name="culture">The culture information.</param>
		/// <returns>Returns the options of message box.</returns>
		/// <seealso cref="System.Windows.MessageBoxOptions"/>
		/// <seealso cref="System.Globalization.CultureInfo"/>
		/// <seealso cref="Helper.GetMessageBoxOptions()"/>
		public static MessageBoxOptions GetMessageBoxOptions(CultureInfo culture)
        {
            return Helper.GetMessageBoxOptions(culture, MessageBoxOptions.None);
        }

        /// <summary>
		/// Gets the message box options according to current language culture.
		/// </summary>
		/// <param name="options">Additional options.</param>
		/// <returns>Returns the options of message box.</returns>
		/// <seealso cref="System.Windows.MessageBoxOptions"/>
		/// <seealso cref="Helper.GetMessageBoxOptions()"/>
		public static MessageBoxOptions GetMessageBoxOptions(MessageBoxOptions options)
        {
            // The UI culture is read from the calling thread, so call this on the thread that
            // shows the message box, or the layout may not match the interface language.
            return Helper.GetMessageBoxOptions(Thread.CurrentThread.CurrentUICulture, options);
        }

        /// <summary>
		/// Gets the message box options according to current language culture.
		/// </summary>
		/// <param name="culture">The culture information.</param>
		/// <param name="options">Additional options.</param>
		/// <returns>Returns the options of message box.</returns>
		/// <seealso cref="System.Windows.MessageBoxOptions"/>
		/// <seealso cref="System.Globalization.CultureInfo"/>
		/// <seealso cref="Helper.GetMessageBoxOptions()"/>
		public static MessageBoxOptions GetMessageBoxOptions(CultureInfo culture, MessageBoxOptions options)
        {
            // RightAlign and RtlReading are added only for right-to-left cultures; the caller's
            // flags are OR-ed in on both paths, so they are never dropped. A null culture throws
            // here.
            if (culture.TextInfo.IsRightToLeft) {
                // Example: for an Arabic culture with DefaultDesktopOnly passed in, the result is
                // RightAlign | RtlReading | DefaultDesktopOnly.
                return (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading | options);
            }
            return (MessageBoxOptions.None | options);
        }
    }
}
