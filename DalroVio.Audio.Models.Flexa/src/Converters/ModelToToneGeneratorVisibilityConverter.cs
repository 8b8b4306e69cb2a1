/*
 * Picks a WPF Visibility for a bound entity from whether its Model supports tone generation. A
 * bool converter parameter of true turns the not-supported result from Hidden into Collapsed. Any
 * exception inside the check, such as a failed cast, ends in Hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ModelToToneGeneratorVisibilityConverter : IValueConverter
    {
        #region · Singleton ·

        public static ModelToToneGeneratorVisibilityConverter Default => Instancer._Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelToToneGeneratorVisibilityConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private ModelToToneGeneratorVisibilityConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly ModelToToneGeneratorVisibilityConverter _Instance =
                new ModelToToneGeneratorVisibilityConverter();
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IComponentContainer)
            {
                try
                {
                    // The value has passed the IComponentContainer test but is cast to
                    // RemoteableEntity here; if it is not one, the InvalidCastException is
                    // swallowed and Hidden is returned.
                    if (((RemoteableEntity)value).Model is ISupportToneGeneration) return Visibility.Visible;

                    // The parameter must be a boxed bool: a string, such as one written in XAML,
                    // makes this cast throw, and that also ends in Hidden.
                    if (parameter == null || !((bool)parameter)) return Visibility.Hidden;

                    return Visibility.Collapsed;
                }
                catch
                {
                }
            }
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
