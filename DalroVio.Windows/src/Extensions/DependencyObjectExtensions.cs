using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Property-path reads and bindings on any <see cref="DependencyObject"/>.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Reads the value at the end of <paramref name="path"/>, starting from
        /// <paramref name="obj"/>, the way a one-time binding would.
        /// </summary>
        public static object GetValue(this DependencyObject obj, PropertyPath path)
        {
            var evaluator = new PathEvaluator();
            BindingOperations.SetBinding(evaluator, PathEvaluator.ValueProperty, new Binding { Source = obj, Path = path, Mode = BindingMode.OneTime });
            object value = evaluator.GetValue(PathEvaluator.ValueProperty);
            BindingOperations.ClearBinding(evaluator, PathEvaluator.ValueProperty);
            return value;
        }

        /// <summary>
        /// Writes <paramref name="value"/> at the end of <paramref name="path"/>, starting from
        /// <paramref name="obj"/>, the way a one-way-to-source binding would.
        /// </summary>
        public static void SetValue(this DependencyObject obj, PropertyPath path, object value)
        {
            var evaluator = new PathEvaluator();
            BindingOperations.SetBinding(evaluator, PathEvaluator.ValueProperty, new Binding { Source = obj, Path = path, Mode = BindingMode.OneWayToSource });
            evaluator.SetValue(PathEvaluator.ValueProperty, value);
            BindingOperations.ClearBinding(evaluator, PathEvaluator.ValueProperty);
        }

        /// <summary>
        /// Binds <paramref name="property"/> of <paramref name="target"/> to
        /// <paramref name="path"/> on <paramref name="source"/>.
        /// </summary>
        public static BindingExpressionBase SetBinding(this DependencyObject target, DependencyProperty property, object source, PropertyPath path = null, IValueConverter converter = null, object converterParameter = null, BindingMode mode = BindingMode.Default)
        {
            var binding = new Binding
            {
                Source = source,
                Path = path,
                Converter = converter,
                ConverterParameter = converterParameter,
                Mode = mode
            };
            return BindingOperations.SetBinding(target, property, binding);
        }

        /// <summary>
        /// Binds <paramref name="property"/> of <paramref name="target"/> to the property path
        /// given as text in <paramref name="path"/> on <paramref name="source"/>, through
        /// <paramref name="converter"/>.
        /// </summary>
        public static BindingExpressionBase SetBinding(this DependencyObject target, DependencyProperty property, object source, string path, IValueConverter converter)
        {
            return SetBinding(target, property, source, path == null ? null : new PropertyPath(path), converter);
        }

        private sealed class PathEvaluator : DependencyObject
        {
            internal static readonly DependencyProperty ValueProperty =
                DependencyProperty.Register("Value", typeof(object), typeof(PathEvaluator));
        }
    }
}
