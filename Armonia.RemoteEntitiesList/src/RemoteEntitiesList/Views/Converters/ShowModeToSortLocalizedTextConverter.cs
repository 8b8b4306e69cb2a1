/*
 * Turns a ShowMode value into the localized label of the matching sort option, for one-way
 * bindings through the shared Default instance. Five modes map to text keys from the common and
 * the list-specific resources. Any other value leaves the target unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Armonia.RemoteEntitiesList.Localization;
using Armonia.RemoteEntitiesList.ViewModels;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;

namespace Armonia.RemoteEntitiesList.Views.Converters
{
    public class ShowModeToSortLocalizedTextConverter : IValueConverter
    {
        public static ShowModeToSortLocalizedTextConverter Default => Instancer._Instance;

        #region Constructors

        private ShowModeToSortLocalizedTextConverter()
        {
        }

        #endregion

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values of other types return Binding.DoNothing, so the target keeps its
            // current text.
            if (!(value is ShowMode mode))
            {
                return Binding.DoNothing;
            }

            switch (mode)
            {
                case ShowMode.Ip:
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.IpAddress);

                case ShowMode.ModelAndIp:
                    return LocalizationManager.GetResource<string>(TextKeysRemoteEntitiesList.ModelAndIp);

                case ShowMode.Na:
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Name);

                // The model-and-serial and serial modes reuse the texts of the matching add-all
                // options.
                case ShowMode.ModelAndSerial:
                    return LocalizationManager.GetResource<string>(TextKeysRemoteEntitiesList.AddAllByModelSerial);

                case ShowMode.Serial:
                    return LocalizationManager.GetResource<string>(TextKeysRemoteEntitiesList.AddAllBySerial);
            }

            // Reached for any ShowMode member that has no case above.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; writing a value back from the view throws.
            throw new NotImplementedException("Not implemented");
        }

        #endregion

        #region Private Types

        /// <summary>
        /// Holds the only instance; the private constructor prevents any other.
        /// </summary>
        private static class Instancer
        {
            #region Fields

            internal static readonly ShowModeToSortLocalizedTextConverter _Instance = new ShowModeToSortLocalizedTextConverter();

            #endregion
        }

        #endregion
    }
}
