/*
 * Turns a grouping error code into display text for a binding, looking up the Polarity message
 * through LocalizationManager. The converter is one-way and is shared through a single instance
 * that Default exposes.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Entities.Grouping;
using DalroVio.Globalization;

using CanGroupErrors = DalroVio.Entities.Grouping.CanGroupErrors;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Only the Polarity error has a localised message. Every other code gives an empty string.
    /// </summary>
    public class GroupErrorCodeToMessageConverter : IValueConverter
    {
        #region Singleton implementation

        public static GroupErrorCodeToMessageConverter Default => Instancer._Instance;

        private static class Instancer
        {
            /// <summary>
            /// The empty static constructor keeps the runtime from creating the instance before
            /// Default is first read.
            /// </summary>
            static Instancer()
            {
            }

            internal static readonly GroupErrorCodeToMessageConverter _Instance = new GroupErrorCodeToMessageConverter();
        }
        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or any value that is not a CanGroupErrors, leaves the target property
            // unchanged.
            if (!(value is Entities.Grouping.CanGroupErrors errorCode))
            {
                return Binding.DoNothing;
            }

            if (errorCode == CanGroupErrors.Polarity)
            {
                return LocalizationManager.GetResource<string>(Localization.TextKeys.GroupErrorPolarity);
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings that use this converter must be one-way, because writing back throws.
            throw new NotImplementedException("Not implemented");
        }
    }
}
