/*
 * Returns true when a bound component container's model supports tone generation, for enabling
 * tone generator controls.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ModelToToneGeneratorEnableConverter : IValueConverter
    {
        public static ModelToToneGeneratorEnableConverter Default => Instancer._Instance;

        private ModelToToneGeneratorEnableConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is IComponentContainer)
            {
                try
                {
                    // Containers that are not RemoteableEntity make this cast throw; the catch
                    // swallows the exception and the result is false, as it is for null and any
                    // other value.
                    if (((RemoteableEntity)value).Model is ISupportToneGeneration)
                    {
                        return true;
                    }
                }
                catch {}
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly ModelToToneGeneratorEnableConverter _Instance = new ModelToToneGeneratorEnableConverter();
        }
    }
}
