using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DalroVio.Audio.Entities.Helpers;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for HeaderedMeter.xaml
	/// </summary>
	public partial class HeaderedMeter : UserControl
   {
        /// <summary>
        ///     Identifies the header for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(HeaderedMeter), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        ///     Identifies the limit led for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty LimitLedProperty = DependencyProperty.Register(nameof(LimitLed), typeof(bool), typeof(HeaderedMeter), new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     Identifies the show scale for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ShowScaleProperty = DependencyProperty.Register(nameof(ShowScale), typeof(bool), typeof(HeaderedMeter), new FrameworkPropertyMetadata(true));

        /// <summary>
        ///     Identifies the scale minimum for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ScaleMinProperty = DependencyProperty.Register(nameof(ScaleMin), typeof(double), typeof(HeaderedMeter), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        ///     Identifies the scale maximum for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ScaleMaxProperty = DependencyProperty.Register(nameof(ScaleMax), typeof(double), typeof(HeaderedMeter), new FrameworkPropertyMetadata(100.0));

        /// <summary>
        ///     Identifies the scale tick frequency for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ScaleTickFrequencyProperty = DependencyProperty.Register(nameof(ScaleTickFrequency), typeof(double), typeof(HeaderedMeter), new FrameworkPropertyMetadata(10.0));

        /// <summary>
        ///     Identifies the scale major tick pass for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ScaleMajorTickPassProperty = DependencyProperty.Register(nameof(ScaleMajorTickPass), typeof(int), typeof(HeaderedMeter), new FrameworkPropertyMetadata(5));

        /// <summary>
        ///     Identifies the scale ticks format for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ScaleTicksFormatProperty = DependencyProperty.Register(nameof(ScaleTicksFormat), typeof(string), typeof(HeaderedMeter), new FrameworkPropertyMetadata("{0}"));

        /// <summary>
        ///     Identifies the show led for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ShowLedProperty = DependencyProperty.Register(nameof(ShowLed), typeof(bool), typeof(HeaderedMeter), new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     Identifies the show peakhold for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ShowPeakholdProperty = DependencyProperty.Register(nameof(ShowPeakhold), typeof(bool), typeof(HeaderedMeter), new FrameworkPropertyMetadata(true));

        /// <summary>
        ///     Identifies the linked limiter for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty LinkedLimiterProperty = DependencyProperty.Register(nameof(LinkedLimiter), typeof(BaseIPALLimiter), typeof(HeaderedMeter), new FrameworkPropertyMetadata(null));

        /// <summary>
        ///     Identifies the show linked limiter threshold for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ShowLinkedLimiterThresholdProperty = DependencyProperty.Register(nameof(ShowLinkedLimiterThreshold), typeof(bool), typeof(HeaderedMeter), new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     Identifies the override threshold for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty OverrideThresholdProperty = DependencyProperty.Register(nameof(OverrideThreshold), typeof(double), typeof(HeaderedMeter), new FrameworkPropertyMetadata(0.0d));

        /// <summary>
        ///     Identifies the show override threshold for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ShowOverrideThresholdProperty = DependencyProperty.Register(nameof(ShowOverrideThreshold), typeof(bool), typeof(HeaderedMeter), new FrameworkPropertyMetadata(false));

        /// <summary>
        ///     Identifies the meter background for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty MeterBackgroundProperty = DependencyProperty.Register(nameof(MeterBackground), typeof(Brush), typeof(HeaderedMeter), new FrameworkPropertyMetadata(Brushes.Black));

        /// <summary>
        ///     Identifies the show override maximum for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty ShowOverrideMaximumProperty = DependencyProperty.Register(nameof(ShowOverrideMaximum), typeof(bool), typeof(HeaderedMeter), new PropertyMetadata(false));
        
        /// <summary>
        ///     Identifies the override maximum for the HeaderedMeter control.
        /// </summary>
        public static readonly DependencyProperty OverrideMaximumProperty = DependencyProperty.Register(nameof(OverrideMaximum), typeof(double), typeof(HeaderedMeter), new PropertyMetadata(0.0));

        /// <summary>
        ///     Gets or sets if the overriden maximum should be displayed
        /// </summary>
        public bool ShowOverrideMaximum { get => (bool)GetValue(ShowOverrideMaximumProperty); set => SetValue(ShowOverrideMaximumProperty, value); }
        
        /// <summary>
        ///     Gets or sets the overriden maximum
        /// </summary>
        public double OverrideMaximum { get => (double)GetValue(OverrideMaximumProperty); set => SetValue(OverrideMaximumProperty, value); }
        
        /// <summary>
        ///     Gets or sets the meter header
        /// </summary>
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

        /// <summary>
        ///     Gets or sets if the limit lamp should be activated
        /// </summary>
        public bool LimitLed { get => (bool)GetValue(LimitLedProperty); set => SetValue(LimitLedProperty, value); }

        /// <summary>
        ///     Gets or sets the linked limiter
        /// </summary>
        public BaseIPALLimiter LinkedLimiter { get => (BaseIPALLimiter)GetValue(LinkedLimiterProperty); set => SetValue(LinkedLimiterProperty, value); }

        /// <summary>
        ///     Gets or sets if the linked limiter should be displayed
        /// </summary>
        public bool ShowLinkedLimiterThreshold { get => (bool)GetValue(ShowLinkedLimiterThresholdProperty); set => SetValue(ShowLinkedLimiterThresholdProperty, value); }

        /// <summary>
        ///     Gets or sets the background of the meter
        /// </summary>
        public Brush MeterBackground { get => (Brush)GetValue(MeterBackgroundProperty); set => SetValue(MeterBackgroundProperty, value); }

        /// <summary>
        ///     Gets or sets if the scale should be displayed
        /// </summary>
        public bool ShowScale { get => (bool)GetValue(ShowScaleProperty); set => SetValue(ShowScaleProperty, value); }

        /// <summary>
        ///     Gets or sets if the override threshold should be displayed
        /// </summary>
        public bool ShowOverrideThreshold { get => (bool)GetValue(ShowOverrideThresholdProperty); set => SetValue(ShowOverrideThresholdProperty, value); }

        /// <summary>
        ///     Gets or sets the override threshold
        /// </summary>
        public double OverrideThreshold { get => (double)GetValue(OverrideThresholdProperty); set => SetValue(OverrideThresholdProperty, value); }

        /// <summary>
        ///     Gets or sets if the peakhold has to bet shown
        /// </summary>
        public bool ShowPeakhold { get => (bool)GetValue(ShowPeakholdProperty); set => SetValue(ShowPeakholdProperty, value); }

        /// <summary>
        ///     Gets or sets the scale minimum
        /// </summary>
        public double ScaleMin { get => (double)GetValue(ScaleMinProperty); set => SetValue(ScaleMinProperty, value); }

        /// <summary>
        ///     Gets or sets the scale max
        /// </summary>
        public double ScaleMax { get => (double)GetValue(ScaleMaxProperty); set => SetValue(ScaleMaxProperty, value); }

        /// <summary>
        ///     Gets or sets the frequency of the scale
        /// </summary>
        public double ScaleTickFrequency { get => (double)GetValue(ScaleTickFrequencyProperty); set => SetValue(ScaleTickFrequencyProperty, value); }

        /// <summary>
        ///     Gets or sets the number of minor ticks in a major
        /// </summary>
        public int ScaleMajorTickPass { get => (int)GetValue(ScaleMajorTickPassProperty); set => SetValue(ScaleMajorTickPassProperty, value); }

        /// <summary>
        ///     Gets or sets the format of the scale
        /// </summary>
        public string ScaleTicksFormat { get => (string)GetValue(ScaleTicksFormatProperty); set => SetValue(ScaleTicksFormatProperty, value); }

        /// <summary>
        ///     Gets or sets if the led should be displayed
        /// </summary>
        public bool ShowLed { get => (bool)GetValue(ShowLedProperty); set => SetValue(ShowLedProperty, value); }

        /// <summary>
        ///     Default ctor
        /// </summary>
        public HeaderedMeter()
	   {
		  // Loads the XAML layout. All meter settings come from the dependency properties, whose
		  // defaults apply until they are bound: scale 0 to 100, a tick every 10, a major tick
		  // every 5 minor ticks, format "{0}", peak hold and scale shown, LEDs and threshold lines
		  // hidden, black background.
		  InitializeComponent();
	   }
   }
}
