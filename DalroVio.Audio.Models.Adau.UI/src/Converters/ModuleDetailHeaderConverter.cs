using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.UI.Converters
{
    /// <summary>
    /// Header of a module's detail expander (OttoCanali general details): the module's container name,
    /// "Module 1" for the first Adau module. Anything that is no component container gives an empty text.
    /// </summary>
    [ValueConversion(typeof(IComponentContainer), typeof(string))]
    public class ModuleDetailHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IComponentContainer container ? container.ContainerName : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a header to its module");
        }
    }
}
