/*
 * Two-way WPF value converter that yields true when a bound list holds at least one
 * SystemListWrapper whose SupportOnOff is set, and false otherwise. Items of other types are
 * skipped, so a list mixing wrappers and other objects is judged only on its wrappers. A shared
 * instance is exposed through Default and built lazily by a nested holder class.
 */
using DalroVio.Audio.Extensions.SystemList.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.SystemList.Converters
{
    public class AnySupportOnOffSystemListWrapperConverter : IValueConverter
    {
        public static AnySupportOnOffSystemListWrapperConverter Default => Instancer._Instance;

        public AnySupportOnOffSystemListWrapperConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Cast value to IList<object> as the IValueConverter will return IList<TModelType> if 
            // it is a IListConverter, else the value will be Binding.DoNothing.
            var list = value as IList<object>;
            // A value that is null or not an IList<object> gives false; otherwise, for example,
            // [wrapper(SupportOnOff=false), wrapper(SupportOnOff=true)] gives true at the second
            // item.
            return list != null && list.OfType<SystemListWrapper>().FirstOrDefault(x => x.SupportOnOff) != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #region Clever singleton

        private static class Instancer
        {
            internal static readonly AnySupportOnOffSystemListWrapperConverter _Instance = new AnySupportOnOffSystemListWrapperConverter();

            #endregion

        }
    }
}
