using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Markup
{
    /// <summary>
    /// Multi-value converter that merges the results of several bindings into one value and splits
    /// it back; the parameter must be a <see cref="MergedBindingBaseConverterParameter"/>.
    /// A merge that does not succeed leaves the target unset.
    /// </summary>
    public abstract class MergedBindingBaseConverter : IMultiValueConverter
    {
        protected abstract bool TryMergeResults(object[] results, Type targetType, MergedBindingBaseConverterParameter parameter, CultureInfo culture, out object mergedResult);

        protected abstract bool TryUnmergeResult(object mergedResult, Type[] targetTypes, MergedBindingBaseConverterParameter parameter, CultureInfo culture, out object[] results);

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return TryMergeResults(values, targetType, parameter as MergedBindingBaseConverterParameter, culture, out var mergedResult)
                ? mergedResult
                : DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return TryUnmergeResult(value, targetTypes, parameter as MergedBindingBaseConverterParameter, culture, out var results)
                ? results
                : null;
        }
    }
}
