using System;
using System.Windows.Data;

namespace DalroVio.Windows.Markup
{
    /// <summary>
    /// Handy converter that merges multiple results using the <see cref="IMultiValueConverter"/> specified in the <see cref="MergedBindingConverterParameter"/> in its parameter.
    /// </summary>
    public class MergedBindingConverter : MergedBindingBaseConverter
    {
        /// <summary>
        /// Default instance.
        /// </summary>
        public static MergedBindingConverter Default
        {
            // Backed by a nested holder class, so the shared instance is created on first access
            // to Default rather than when the converter type is first touched.
            get { return Instancer._Instance; }
        }


        private static MergedBindingConverterParameter EnsureParameter(object parameter)
        {
            MergedBindingConverterParameter mergedParameter = parameter as MergedBindingConverterParameter;
            // A null parameter also fails this type test, so a missing parameter throws here
            // instead of surfacing later as a null dereference.
            if (!(parameter is MergedBindingConverterParameter))
                throw new InvalidOperationException("The converter requires a " + typeof(MergedBindingConverterParameter).Name + " parameter");

            return mergedParameter;
        }
        /// <summary>
        /// Merges multiple binding results.
        /// </summary>
        /// <param name="results">Binding to merge.</param>
        /// <param name="targetType">Expected target type.</param>
        /// <param name="parameter">Parameter, optional.</param>
        /// <param name="mergedResult">Merged result.</param>
        /// <returns>True if succeeded.</returns>
        protected override bool TryMergeResults(object[] results, Type targetType, MergedBindingBaseConverterParameter parameter, System.Globalization.CultureInfo culture, out object mergedResult)
        {
            MergedBindingConverterParameter parameterTyped = EnsureParameter(parameter);
            IMultiValueConverter converter = parameterTyped._ExplicitConverter;
            object converterParameter = parameterTyped._ExplicitConverterParameter;
            // Both directions throw when no multi-converter is set, so a misconfigured binding
            // fails loudly instead of yielding an unset value.
            if (converter == null)
                throw new InvalidOperationException("A multi-converter is required to merge the binding results");

            // Always reports success; any failure must come from the wrapped converter itself,
            // either by throwing or through the value it returns.
            mergedResult = converter.Convert(results, targetType, converterParameter, culture);
            return true;

        }
        /// <summary>
        /// Splits a merged binding result.
        /// </summary>
        /// <param name="mergedResult">Merged result.</param>
        /// <param name="targetTypes">Expected target types.</param>
        /// <param name="parameter">Parameter, optional.</param>
        /// <param name="results">Resulting bindings.</param>
        /// <returns>True if succeeded.</returns>
        protected override bool TryUnmergeResult(object mergedResult, Type[] targetTypes, MergedBindingBaseConverterParameter parameter, System.Globalization.CultureInfo culture, out object[] results)
        {
            MergedBindingConverterParameter parameterTyped = EnsureParameter(parameter);
            IMultiValueConverter converter = parameterTyped._ExplicitConverter;
            object converterParameter = parameterTyped._ExplicitConverterParameter;
            if (converter == null)
                throw new InvalidOperationException("A multi-converter is required to merge the binding results");

            // The cast requires the wrapped ConvertBack to return an object array or null; any
            // other return type throws InvalidCastException.
            results = converter.ConvertBack(mergedResult, targetTypes, converterParameter, culture);
            return true;
        }

        /// <summary>
        /// Holds the default instance in its own static class.
        /// </summary>
        private static class Instancer
        {
            internal static readonly MergedBindingConverter _Instance = new MergedBindingConverter();
        }
    }
}
