/*
 * Returns the items of a bound page collection sorted by their Index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class PagesToOrderedPagesMultiConverter : IMultiValueConverter
    {
        public static PagesToOrderedPagesMultiConverter Default => Instancer._Instance;

        private PagesToOrderedPagesMultiConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 1)
                return Binding.DoNothing;

            // The first value must implement IEnumerable<ICanBeInFolder>. Otherwise the target is
            // left unchanged.
            if (values[0] is not IEnumerable<ICanBeInFolder> content)
                return Binding.DoNothing;

            // The result is a lazy sequence, so it reads the collection again each time it is
            // enumerated. OrderBy is stable, so equal indexes keep their source order.
            return content.OrderBy(item => item.Index);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
        
        private static class Instancer
        {
            public static readonly PagesToOrderedPagesMultiConverter _Instance = new PagesToOrderedPagesMultiConverter();
        }
    }
}
