/*
 * Builds a localization key string from an ActivatedEventData for one-way WPF bindings, and
 * ConvertBack always throws. Default hands out one shared instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Armonia.Common.Events.Localization;
using DalroVio.Events.Enums;
using DalroVio.Events.Logging;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.Events.Converters
{
    [ValueConversion(typeof(ActivatedEventData), typeof(string))]
    public class ActivatedEventDataToKeyConverter : IValueConverter
    {
        #region public static properties
        public static ActivatedEventDataToKeyConverter Default
        {
            get { return Instancer._Instance; }
        }
        #endregion
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ActivatedEventData eventData = value as ActivatedEventData;
            // A parameter that is not a string reads as null and adds no suffix.
            string suffix = parameter as string;
            if (eventData != null)
                return LocalizationRegister.Events.ExtractKey(eventData.Definition.EventId) + "_" + ((eventData.Evaluation.IsActive) ? EventState.Activated : EventState.Deactivated) + (string.IsNullOrEmpty(suffix) ? string.Empty : "_" + suffix);
            // Any other value, including null, leaves the binding target unchanged.
            return Binding.DoNothing;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back a " + typeof(string).Name + " to a " + typeof(ActivatedEventData).Name + " object");
        }
        /// <summary>
        /// Serves as a singleton class for the <see cref="ActivatedEventDataToKeyConverter"/> class so that the class will be lazy-initialized.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ActivatedEventDataToKeyConverter _Instance = new ActivatedEventDataToKeyConverter();
        }
    }
}
