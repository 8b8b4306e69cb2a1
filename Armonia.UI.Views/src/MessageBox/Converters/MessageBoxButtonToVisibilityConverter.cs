/*
 * Maps a MessageBoxButton set to a Visibility, so a message box button is shown only when the set
 * includes the result passed as the converter parameter. A single shared instance is exposed
 * through Default.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace Armonia.UI.Views.MessageBox.Converters
{
    [ValueConversion(typeof(MessageBoxButton), typeof(Visibility), ParameterType = typeof(MessageBoxResult))]
    public class MessageBoxButtonToVisibilityConverter : IValueConverter
    {
        #region Static Members

        /// <summary>
        /// The nested holder keeps the one shared instance, so Default returns the same object
        /// every time.
        /// </summary>
        private static class Instancer
        {
            internal static readonly MessageBoxButtonToVisibilityConverter _Instance = new();
        }

        public static MessageBoxButtonToVisibilityConverter Default { get { return Instancer._Instance; } }

        #endregion Static Members

        #region Methods

        public object Convert(object? value, Type targetType, object? parameter, CultureInfo? culture)
        {
            if (value.TryConvertTo<MessageBoxButton>(out MessageBoxButton buttons))
            {
                // A missing or unconvertible parameter falls back to OK, so a binding without
                // ConverterParameter shows the button only for sets that support OK.
                if (!parameter.TryConvertTo<MessageBoxResult>(out MessageBoxResult requestedButton))
                    requestedButton = MessageBoxResult.OK;

                return buttons.Supports(requestedButton) ? Visibility.Visible : Visibility.Collapsed;
            }

            // Values that are not a MessageBoxButton leave the target property unchanged instead
            // of forcing a visibility.
            return Binding.DoNothing;
        }
        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo? culture)
        {
            return new InvalidOperationException($"Unable to perform conversion from {(value is null ? "null" : value.GetType().ToString())} to {targetType}");
        }

        #endregion Methods
    }
}
