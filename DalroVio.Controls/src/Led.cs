using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls
{
    /// <summary>
    /// A round indicator light: lit with <see cref="OnBrush"/> while <see cref="IsOn"/> is true, otherwise
    /// drawn with <see cref="OffBrush"/>. <see cref="LedBrush"/> holds the brush in use for templates.
    /// </summary>
    public class Led : Control
    {
        public static readonly DependencyProperty IsOnProperty = DependencyProperty.Register(
            "IsOn", typeof(bool), typeof(Led), new FrameworkPropertyMetadata(false, OnAppearanceChanged));

        public static readonly DependencyProperty OnBrushProperty = DependencyProperty.Register(
            "OnBrush", typeof(Brush), typeof(Led), new FrameworkPropertyMetadata(Brushes.LimeGreen, OnAppearanceChanged));

        public static readonly DependencyProperty OffBrushProperty = DependencyProperty.Register(
            "OffBrush", typeof(Brush), typeof(Led), new FrameworkPropertyMetadata(Brushes.DimGray, OnAppearanceChanged));

        private static readonly DependencyPropertyKey LedBrushPropertyKey = DependencyProperty.RegisterReadOnly(
            "LedBrush", typeof(Brush), typeof(Led), new FrameworkPropertyMetadata(Brushes.DimGray, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty LedBrushProperty = LedBrushPropertyKey.DependencyProperty;

        static Led()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Led), new FrameworkPropertyMetadata(typeof(Led)));
        }

        public bool IsOn
        {
            get { return (bool)GetValue(IsOnProperty); }
            set { SetValue(IsOnProperty, value); }
        }

        public Brush OnBrush
        {
            get { return (Brush)GetValue(OnBrushProperty); }
            set { SetValue(OnBrushProperty, value); }
        }

        public Brush OffBrush
        {
            get { return (Brush)GetValue(OffBrushProperty); }
            set { SetValue(OffBrushProperty, value); }
        }

        public Brush LedBrush
        {
            get { return (Brush)GetValue(LedBrushProperty); }
        }

        private static void OnAppearanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var led = (Led)d;
            led.SetValue(LedBrushPropertyKey, led.IsOn ? led.OnBrush : led.OffBrush);
        }

        /// <summary>
        /// Without a template the light draws itself as an ellipse filling the control.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (VisualChildrenCount > 0)
                return;
            var radiusX = ActualWidth / 2;
            var radiusY = ActualHeight / 2;
            drawingContext.DrawEllipse(LedBrush, new Pen(BorderBrush, BorderThickness.Left), new Point(radiusX, radiusY), radiusX, radiusY);
        }
    }
}
