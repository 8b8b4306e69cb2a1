using Armonia.UI.Views.Localization;

using DalroVio.Globalization;
using DalroVio.Network;

using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// Convert a <seealso cref="NICDetails"/> name to something usable in a ComboBox, such as a Commport designation when it is a Serialport.
    /// </summary>
    public class NICDetailToDisplayTextConverter : IValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static NICDetailToDisplayTextConverter Default { get { return Instancer._Instance; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        private NICDetailToDisplayTextConverter() : base()
        {
        }

        #endregion Constructors

        #region IValueConverter

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not NICDetails, including null, leave the target unchanged.
            if (!(value is NICDetails niccard))
                return Binding.DoNothing;
            // Serial adapters all show the same localized label instead of their own description;
            // any other type shows its Description.
            return niccard.Type is NICType.Serial
                   ? LocalizationManager.GetResource<string>(TextKeysArmoniaViews.SerialPort)
                   : niccard.Description;
        }

        /// Not implemented.
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        #endregion IValueConverter

        #region Instancer

        /// <summary>
        /// This class provides a lazy-loaded singleton holder for this class.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly NICDetailToDisplayTextConverter _Instance = new NICDetailToDisplayTextConverter();
        }

        #endregion Instancer
    }
}
