using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls
{
    /// <summary>
    /// Read-only counterpart of <see cref="NumericEditor"/>: a text block that shows <see cref="Value"/>
    /// with at most two decimals, in the current culture.
    /// </summary>
    public class NumberBlock : TextBlock
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value),
            typeof(double),
            typeof(NumberBlock),
            new FrameworkPropertyMetadata(0.0, OnValueChanged));

        public NumberBlock()
        {
            Text = FormatValue(Value);
        }

        /// <summary>
        /// The number shown.
        /// </summary>
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        private static string FormatValue(double value)
        {
            return value.ToString("0.##", CultureInfo.CurrentCulture);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var block = (NumberBlock)d;
            block.Text = FormatValue((double)e.NewValue);
        }
    }
}
