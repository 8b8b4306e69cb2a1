using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Extensions.SystemList.Models;

namespace DalroVio.Audio.Extensions.SystemList.Converters
{
    /// <summary>
    /// This IValueConverter will use a IList of souce items that is pushed into the converter as its value.
    ///
    /// The Converter will return true if there is any item which fulfill the criteria
    /// </summary>
    public class AnyItemWithChannelConverter : IValueConverter
    {
        /// <summary>
        /// The nested class delays creating the shared instance until Default is first read.
        /// </summary>
        public static AnyItemWithChannelConverter Default => Instancer._Instance;

        public AnyItemWithChannelConverter() { }

        #region interface

        /// <summary>
        /// Returns true only when the value is a list holding at least one SystemListWrapper with a
        /// non-empty Channels collection; null or other types give false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Cast value to IList<object> as the IValueConverter will return IList<TModelType> if 
            // it is a IListConverter, else the value will be Binding.DoNothing.
            var list = value as IList<object>;
            // Items of other types are skipped by OfType, and a null Channels counts as having no
            // channels.
            return list != null && list.OfType<SystemListWrapper>().FirstOrDefault(x => x.Channels != null && x.Channels.Count > 0) != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding back throws.
            throw new NotImplementedException();
        }

        #endregion

        #region Clever singleton

        private static class Instancer
        {
            internal static readonly AnyItemWithChannelConverter _Instance = new AnyItemWithChannelConverter();

            #endregion

        }
    }
}
