using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali.Meter
{
    /// <summary>
    /// Output level meter of the OttoCanali meters tab: a bar from 0 to MaxLevel painted with DataBrush,
    /// its value shown with DecimalsCount decimals in the tooltip.
    /// </summary>
    public class Meter2 : ProgressBar
    {
        public static readonly DependencyProperty MaxLevelProperty =
            DependencyProperty.Register(nameof(MaxLevel), typeof(double), typeof(Meter2), new PropertyMetadata(100d, OnMaxLevelChanged));

        public static readonly DependencyProperty DecimalsCountProperty =
            DependencyProperty.Register(nameof(DecimalsCount), typeof(int), typeof(Meter2), new PropertyMetadata(0, OnDecimalsCountChanged));

        public static readonly DependencyProperty DataBrushProperty =
            DependencyProperty.Register(nameof(DataBrush), typeof(Brush), typeof(Meter2), new PropertyMetadata(null, OnDataBrushChanged));

        public Meter2()
        {
            Orientation = Orientation.Vertical;
            Minimum = 0;
            Maximum = MaxLevel;
        }

        public double MaxLevel
        {
            get => (double)GetValue(MaxLevelProperty);
            set => SetValue(MaxLevelProperty, value);
        }

        public int DecimalsCount
        {
            get => (int)GetValue(DecimalsCountProperty);
            set => SetValue(DecimalsCountProperty, value);
        }

        public Brush DataBrush
        {
            get => (Brush)GetValue(DataBrushProperty);
            set => SetValue(DataBrushProperty, value);
        }

        private static void OnMaxLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Meter2)d).Maximum = (double)e.NewValue;
        }

        private static void OnDecimalsCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Meter2)d).UpdateToolTip();
        }

        private static void OnDataBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Meter2)d).Foreground = (Brush)e.NewValue;
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            UpdateToolTip();
        }

        private void UpdateToolTip()
        {
            ToolTip = Value.ToString("F" + DecimalsCount, CultureInfo.CurrentCulture);
        }
    }
}
