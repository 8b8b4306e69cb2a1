using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using DalroVio.Extensions;

namespace DalroVio.Controls
{
	/// <summary>
	/// Implements a VoltageMeter control.
	/// </summary>
	public class VoltageMeter : AdvancedRangeBase
	{
		#region Peakhold property

		/// <summary>
		/// Gets the highest Voltage meter value since the latest peak hold reset
		/// </summary>
		public double Peakhold
		{
			get { return (double) GetValue( PeakholdProperty ); }
			// Every write, including a reset to a lower value, restarts the hold period used by
			// tryUpdatePeakHold.
			private set
			{
				SetValue( PeakholdProperty, value );
				m_peakHoldSetTime = DateTime.Now;
			}
		}

		#endregion Peakhold property

		#region PeakholdTime property

		/// <summary>
		/// Gets or sets the time the peakhold must be held before it returns to the current Voltage meter value.
		/// </summary>
		public TimeSpan PeakholdTime
		{
			get { return (TimeSpan) GetValue( PeakholdTimeProperty ); }
			set { SetValue( PeakholdTimeProperty, value ); }
		}

		#endregion PeakholdTime property

		#region SecondaryValue property

		/// <summary>
		/// Gets or sets the secondary value of the VoltageMeter.
		/// </summary>
		public double SecondaryValue
		{
			get { return (double) GetValue( SecondaryValueProperty ); }
			set { SetValue( SecondaryValueProperty, value ); }
		}

		#endregion SecondaryValue property

		#region WarningThreshold property

		/// <summary>
		/// Gets or sets a warning threshold.
		/// </summary>
		public double WarningThreshold
		{
			get { return (double) GetValue( WarningThresholdProperty ); }
			set { SetValue( WarningThresholdProperty, value ); }
		}

		#endregion WarningThreshold property

		#region Threshold property

		/// <summary>
		/// Gets or sets an alarm threshold.
		/// </summary>
		public double AlarmThreshold
		{
			get { return (double) GetValue( AlarmThresholdProperty ); }
			set { SetValue( AlarmThresholdProperty, value ); }
		}

		#endregion Threshold property

		/// <summary>
		/// Identifies the <see cref="Peakhold" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty PeakholdProperty =
			DependencyProperty.Register("Peakhold", typeof(double), typeof(VoltageMeter),
				new FrameworkPropertyMetadata(double.MinValue, onPeakHoldChanged));

	/// <summary>
    /// Identifies the <see cref="PeakholdTime" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty PeakholdTimeProperty =
        DependencyProperty.Register("PeakholdTime", typeof(TimeSpan), typeof(VoltageMeter),
            new FrameworkPropertyMetadata(TimeSpan.FromMilliseconds(10000)));

    /// <summary>
    /// Identifies the <see cref="SecondaryValue" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty SecondaryValueProperty =
        DependencyProperty.Register("SecondaryValue", typeof(double), typeof(VoltageMeter),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure,
                OnSecondaryValueChanged));

    /// <summary>
    /// Identifies the <see cref="AlarmThreshold" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty AlarmThresholdProperty =
        DependencyProperty.Register("AlarmThreshold", typeof(double), typeof(VoltageMeter),
            new FrameworkPropertyMetadata(0.0, OnAlarmThresholdChanged));

    /// <summary>
    /// Identifies the <see cref="WarningThreshold" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty WarningThresholdProperty =
        DependencyProperty.Register("WarningThreshold", typeof(double), typeof(VoltageMeter),
            new FrameworkPropertyMetadata(0.0, OnWarningThresholdChanged));

    /// <summary>
    /// DateTime.MinValue means the hold period has long expired, so the first input always sets the
    /// peak.
    /// </summary>
    private DateTime m_peakHoldSetTime = DateTime.MinValue;

    private readonly DispatcherTimer m_peakHoldResetTimer;
    /// <summary>
    /// This is the span of one pixel in converted units. It stays 0 until a size or range change
    /// sets it.
    /// </summary>
    private double m_epsilon = 0;
    private bool m_isReady = false;
		#region Growth properties
		/// <summary>
		/// Gets or sets the rate at which the VoltageMeter value will rise to meet the input voltage.
		/// </summary>
		public double GrowthRate
		{
			get { return (double)GetValue( GrowthRateProperty ); }
			set { SetValue( GrowthRateProperty, value ); }
		}

		public double GrowthTickTime
		{
			get { return (double)GetValue( GrowthTickTimeProperty ); }
			set { SetValue( GrowthTickTimeProperty, value ); }
		}

		public double DecayTickTime
		{
			get { return (double)GetValue( DecayTickTimeProperty ); }
			set { SetValue( DecayTickTimeProperty, value ); }
		}

		public double DecayRate
		{
			get { return (double)GetValue( DecayRateProperty ); }
			set { SetValue( DecayRateProperty, value ); }
		}

		/// <summary>
		/// Gets or sets the amount of time before the VoltageMeter value starts decaying.
		/// </summary>
		public double DelayBeforeDecay
		{
			get { return (double)GetValue( DelayBeforeDecayProperty ); }
			set { SetValue( DelayBeforeDecayProperty, value ); }
		}

		/// <summary>
		/// Identifies the <see cref="GrowthRate" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty GrowthRateProperty =
			DependencyProperty.Register( "GrowthRate", typeof( double ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( 1d,
																		OnGrowthRateChanged,
																		coerceGrowthRateValue ) );

		/// <summary>
		/// Identifies the <see cref="GrowthTickTime" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty GrowthTickTimeProperty =
			DependencyProperty.Register( "GrowthTickTime", typeof( double ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( 0.01,
																		OnGrowthTickTimeChanged ) );

		/// <summary>
		/// Identifies the <see cref="DecayTickTime" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty DecayTickTimeProperty =
			DependencyProperty.Register( "DecayTickTime", typeof( double ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( 0.01,
																		OnDecayTickTimeChanged ) );

		/// <summary>
		/// Identifies the <see cref="DecayRate" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty DecayRateProperty =
			DependencyProperty.Register( "DecayRate", typeof( double ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( 0.01,
																		OnDecayRateChanged,
																		coerceDecayRateValue ) );

		public static readonly DependencyProperty DelayBeforeDecayProperty =
			DependencyProperty.Register( "DelayBeforeDecay", typeof( double ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( 0.5 ) );

		private readonly DispatcherTimer m_decayTimer;
		private readonly DispatcherTimer m_growTimer;

		private double m_decayCoefficient;
		private bool m_decayEnabled;
		private double m_growCoefficient;
		private bool m_growEnabled;
		#endregion Growth properties
		/// <summary>
		/// Identifies the ConvertedAlarmThreshold dependency property.
		/// </summary>
		public static readonly DependencyProperty ConvertedAlarmThresholdProperty =
			DependencyProperty.Register("ConvertedAlarmThreshold", typeof (double), typeof (VoltageMeter),
										new PropertyMetadata( 0.0 ) );

		/// <summary>
		/// Identifies the ConvertedPeakHold dependency property.
		/// </summary>
		public static readonly DependencyProperty ConvertedPeakHoldProperty =
			DependencyProperty.Register( "ConvertedPeakHold", typeof( double ), typeof( VoltageMeter ),
										 new PropertyMetadata( 0.0 ) );

		/// <summary>
		/// Identifies the ConvertedSecondaryValue dependency property.
		/// </summary>
		public static readonly DependencyProperty ConvertedSecondaryValueProperty =
			DependencyProperty.Register("ConvertedSecondaryValue", typeof (double), typeof (VoltageMeter),
										new PropertyMetadata( 0.0 ) );

		/// <summary>
		/// Identifies the ConvertedWarningThreshold dependency property.
		/// </summary>
		public static readonly DependencyProperty ConvertedWarningThresholdProperty =
			DependencyProperty.Register("ConvertedWarningThreshold", typeof (double), typeof (VoltageMeter),
										new PropertyMetadata( 0.0 ) );

		#region Ruler

		/// <summary>
		/// Identifies the <see cref="RulerVisibility" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty RulerVisibilityProperty =
			DependencyProperty.Register("RulerVisibility", typeof (Visibility), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(Visibility.Collapsed));

		/// <summary>
		/// Identifies the <see cref="Ticks" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TicksProperty =
			DependencyProperty.Register("Ticks", typeof (DoubleCollection), typeof (VoltageMeter),
										new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="RulerPlacement" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty RulerPlacementProperty =
			DependencyProperty.Register("RulerPlacement", typeof (TickBarPlacement), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(TickBarPlacement.Top));

		/// <summary>
		/// Gets or sets the location of the ruler. Based on top for vertical orientation and left
		/// for horizontal orientation.
		/// </summary>
		public TickBarPlacement RulerPlacement
		{
			get { return (TickBarPlacement) GetValue(RulerPlacementProperty); }
			set { SetValue(RulerPlacementProperty, value); }
		}

		/// <summary>
		/// Toggles the visibility of the VoltageMeter ruler.
		/// </summary>
		public Visibility RulerVisibility
		{
			get { return (Visibility) GetValue(RulerVisibilityProperty); }
			set { SetValue(RulerVisibilityProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TicksSizeRatio" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TicksSizeRatioProperty =
			DependencyProperty.Register("TicksSizeRatio", typeof (double), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(-0.5, null, OnRatioCoerced));

		/// <summary>
		/// Identifies the <see cref="HasAlarmThreshold" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasAlarmThresholdProperty =
			DependencyProperty.Register("HasAlarmThreshold", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata( false ) );

		/// <summary>
		/// Identifies the <see cref="HasWarningThreshold" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasWarningThresholdProperty =
			DependencyProperty.Register( "HasWarningThreshold", typeof( bool ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( false ) );

		/// <summary>
		/// Identifies the <see cref="IsTicksVisibleRangeEnabled" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsTicksVisibleRangeEnabledProperty =
			DependencyProperty.Register("IsTicksVisibleRangeEnabled", typeof (bool), typeof (VoltageMeter),
										new PropertyMetadata(false));

		#endregion

		#region Label

		/// <summary>
		/// Identifies the <see cref="Label" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register("Label", typeof (string), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(String.Empty));

		/// <summary>
		/// Identifies the <see cref="LabelWidth" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelWidthProperty =
			DependencyProperty.Register( "LabelWidth", typeof( double ), typeof( VoltageMeter ) );

		/// <summary>
		/// Identifies the <see cref="MajorTicksPass" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty MajorTicksPassProperty =
			DependencyProperty.Register( "MajorTicksPass", typeof( int ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( 0, FrameworkPropertyMetadataOptions.AffectsRender ) );

		/// <summary>
		/// Identifies the <see cref="Negativize" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty NegativizeProperty =
			DependencyProperty.Register("Negativize", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="NumericSecondaryValueFormat" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty NumericSecondaryValueFormatProperty =
			DependencyProperty.Register("NumericSecondaryValueFormat", typeof (string), typeof (VoltageMeter),
										new FrameworkPropertyMetadata("{0:0}"));

		/// <summary>
		/// Identifies the <see cref="NumericSecondaryValueLabel" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty NumericSecondaryValueLabelProperty =
			DependencyProperty.Register("NumericSecondaryValueLabel", typeof (string), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(String.Empty));

		/// <summary>
		/// Identifies the <see cref="NumericValueFormat" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty NumericValueFormatProperty =
			DependencyProperty.Register("NumericValueFormat", typeof (string), typeof (VoltageMeter),
										new FrameworkPropertyMetadata("{0:0}"));

		/// <summary>
		/// Identifies the <see cref="NumericValueLabel" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty NumericValueLabelProperty =
			DependencyProperty.Register("NumericValueLabel", typeof (string), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(String.Empty));

		/// <summary>
		/// Identifies the <see cref="Orientation" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof (Orientation), typeof (VoltageMeter),
										new PropertyMetadata(Orientation.Horizontal));

		/// <summary>
		/// Identifies the <see cref="ShowDivisions" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowDivisionsProperty =
			DependencyProperty.Register( "ShowDivisions", typeof( bool ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( true ) );
		/// <summary>
		/// Identifies the <see cref="ShowLabel" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowLabelProperty =
			DependencyProperty.Register("ShowLabel", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="ShowNumericValues" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowNumericValuesProperty =
			DependencyProperty.Register("ShowNumericValues", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="ShowPeakhold" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowPeakholdProperty =
			DependencyProperty.Register("ShowPeakhold", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="ShowPrimaryValueLabel" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowPrimaryValueLabelProperty =
			DependencyProperty.Register("ShowPrimaryValueLabel", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(true));

		/// <summary>
		/// Identifies the <see cref="ShowSecondaryValueLabel" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowSecondaryValueLabelProperty =
			DependencyProperty.Register("ShowSecondaryValueLabel", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="ShowSecondaryValue" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowSecondaryValueProperty =
			DependencyProperty.Register("ShowSecondaryValue", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="ShowThresholdsLabels" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowThresholdsLabelsProperty =
			DependencyProperty.Register("ShowThresholdsLabels", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata( false ) );

		/// <summary>
		/// Identifies the <see cref="ShowThresholds" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowThresholdsProperty =
			DependencyProperty.Register("ShowThresholds", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="TickFrequency" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TickFrequencyProperty =
			DependencyProperty.Register( "TickFrequency", typeof( double ), typeof( VoltageMeter ),
										 new FrameworkPropertyMetadata( 1d, FrameworkPropertyMetadataOptions.AffectsRender ) );

		/// <summary>
		/// Identifies the <see cref="TicksLabelFormat" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TicksLabelFormatProperty =
			DependencyProperty.Register("TicksLabelFormat", typeof (string), typeof (VoltageMeter),
										new PropertyMetadata("{0}"));

		/// <summary>
		/// Identifies the <see cref="TicksLabelFormatProvider" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TicksLabelFormatProviderProperty =
			DependencyProperty.Register("TicksLabelFormatProvider", typeof (IFormatProvider), typeof (VoltageMeter),
										new PropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="TicksLabelsOffset" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TicksLabelsOffsetProperty =
			DependencyProperty.Register( "TicksLabelsOffset", typeof( double ), typeof( VoltageMeter ) );

		/// <summary>
		/// Identifies the <see cref="TicksVisibleRangeEnd" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TicksVisibleRangeEndProperty =
			DependencyProperty.Register("TicksVisibleRangeEnd", typeof (double), typeof (VoltageMeter),
										new PropertyMetadata(0.0));

		/// <summary>
		/// Identifies the <see cref="TicksVisibleRangeStart" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TicksVisibleRangeStartProperty =
			DependencyProperty.Register("TicksVisibleRangeStart", typeof (double), typeof (VoltageMeter),
										new PropertyMetadata(0.0));

		/// <summary>
		/// Identifies the <see cref="TopDown" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TopDownProperty =
			DependencyProperty.Register("TopDown", typeof (bool), typeof (VoltageMeter),
										new FrameworkPropertyMetadata(false));


		/// <summary>
		/// Gets or sets the text format for the ticks label.
		/// </summary>
		public string TicksLabelFormat
		{
			get { return (string) GetValue(TicksLabelFormatProperty); }
			set { SetValue(TicksLabelFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets an object that provides formatting service for ticks labels.
		/// </summary>
		public IFormatProvider TicksLabelFormatProvider
		{
			get { return (IFormatProvider) GetValue(TicksLabelFormatProviderProperty); }
			set { SetValue(TicksLabelFormatProviderProperty, value); }
		}

		/// <summary>
		/// Gets or sets manual ticks values.
		/// </summary>
		public DoubleCollection Ticks
		{
			get { return (DoubleCollection) GetValue(TicksProperty); }
			set { SetValue(TicksProperty, value); }
		}

		/// <summary>
		/// Gets or sets the visible start bound of the VoltageMeter ruler.
		/// </summary>
		public double TicksVisibleRangeStart
		{
			get { return (double) GetValue(TicksVisibleRangeStartProperty); }
			set { SetValue(TicksVisibleRangeStartProperty, value); }
		}

		/// <summary>
		/// Gets or sets the visible end bound of the VoltageMeter ruler.
		/// </summary>
		public double TicksVisibleRangeEnd
		{
			get { return (double) GetValue(TicksVisibleRangeEndProperty); }
			set { SetValue(TicksVisibleRangeEndProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the visible range bounds are enabled.
		/// </summary>
		public bool IsTicksVisibleRangeEnabled
		{
			get { return (bool) GetValue(IsTicksVisibleRangeEnabledProperty); }
			set { SetValue(IsTicksVisibleRangeEnabledProperty, value); }
		}

		/// <summary>
		/// Gets or sets the scale of ticks. With regards to the maximum value.
		/// </summary>
		public double TicksSizeRatio
		{
			get { return (double) GetValue(TicksSizeRatioProperty); }
			set { SetValue(TicksSizeRatioProperty, value); }
		}

		/// <summary>
		/// Gets or sets the amount separating ticks on a VoltageMeter indicator, using the same unit as
		/// the Value or Maximum property.
		/// </summary>
		public double TickFrequency
		{
			get { return (double) GetValue( TickFrequencyProperty ); }
			set { SetValue( TickFrequencyProperty, value ); }
		}

		/// <summary>
		/// Gets or sets the number of ticks to skip between major ticks. For example a value of 2 marks one tick out of 2.
		/// </summary>
		public int MajorTicksPass
		{
			get { return (int) GetValue( MajorTicksPassProperty ); }
			set { SetValue( MajorTicksPassProperty, value ); }
		}

		/// <summary>
		/// Toggles thresholds visibility of the VoltageMeter
		/// </summary>
		public bool ShowThresholds
		{
			get { return (bool) GetValue( ShowThresholdsProperty ); }
			set { SetValue( ShowThresholdsProperty, value ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the thresholds labels are shown.
		/// </summary>
		public bool ShowThresholdsLabels
		{
			get { return (bool) GetValue( ShowThresholdsLabelsProperty ); }
			set { SetValue( ShowThresholdsLabelsProperty, value ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Peakhold area of the VoltageMeter is drawn.
		/// </summary>
		public bool ShowPeakhold
		{
			get { return (bool) GetValue(ShowPeakholdProperty); }
			set { SetValue(ShowPeakholdProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether NumericValues are shown.
		/// </summary>
		public bool ShowNumericValues
		{
			get { return (bool) GetValue(ShowNumericValuesProperty); }
			set { SetValue(ShowNumericValuesProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether SecondaryValue value is shown.
		/// </summary>
		public bool ShowSecondaryValue
		{
			get { return (bool) GetValue(ShowSecondaryValueProperty); }
			set { SetValue(ShowSecondaryValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether SecondaryValue legend is shown.
		/// </summary>
		public bool ShowSecondaryValueLabel
		{
			get { return (bool) GetValue(ShowSecondaryValueLabelProperty); }
			set { SetValue(ShowSecondaryValueLabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether value legend is shown.
		/// </summary>
		public bool ShowPrimaryValueLabel
		{
			get { return (bool) GetValue(ShowPrimaryValueLabelProperty); }
			set { SetValue(ShowPrimaryValueLabelProperty, value); }
		}

		#endregion

		#region Label

		/// <summary>
		/// Gets or sets the name of the VoltageMeter value legend.
		/// </summary>
		public string Label
		{
			get { return (string) GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the name of the SecondaryValue value legend.
		/// </summary>
		public string NumericSecondaryValueLabel
		{
			get { return (string) GetValue(NumericSecondaryValueLabelProperty); }
			set { SetValue(NumericSecondaryValueLabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the name of the VoltageMeter value legend.
		/// </summary>
		public string NumericValueLabel
		{
			get { return (string) GetValue(NumericValueLabelProperty); }
			set { SetValue(NumericValueLabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format of the SecondaryValue numeric value displayed.
		/// </summary>
		public string NumericSecondaryValueFormat
		{
			get { return (string) GetValue(NumericSecondaryValueFormatProperty); }
			set { SetValue(NumericSecondaryValueFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets the format of the VoltageMeter numeric value displayed.
		/// </summary>
		public string NumericValueFormat
		{
			get { return (string) GetValue(NumericValueFormatProperty); }
			set { SetValue(NumericValueFormatProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the legend of the element is displayed.
		/// </summary>
		public bool ShowLabel
		{
			get { return (bool) GetValue(ShowLabelProperty); }
			set { SetValue(ShowLabelProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width between ticks, and labels.
		/// </summary>
		public double TicksLabelsOffset
		{
			get { return (double) GetValue( TicksLabelsOffsetProperty ); }
			set { SetValue( TicksLabelsOffsetProperty, value ); }
		}

		/// <summary>
		/// Gets or sets the width of the label if displayed.
		/// </summary>
		public double LabelWidth
		{
			get { return (double) GetValue( LabelWidthProperty ); }
			set { SetValue( LabelWidthProperty, value ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the indicator will display thresholds.
		/// </summary>
		public bool HasWarningThreshold
		{
			get { return (bool) GetValue( HasWarningThresholdProperty ); }
			set { SetValue( HasWarningThresholdProperty, value ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the indicator will display limits.
		/// </summary>
		public bool HasAlarmThreshold
		{
			get { return (bool) GetValue( HasAlarmThresholdProperty ); }
			set { SetValue( HasAlarmThresholdProperty, value ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the indicator will display divisions.
		/// </summary>
		public bool ShowDivisions
		{
			get { return (bool) GetValue( ShowDivisionsProperty ); }
			set { SetValue( ShowDivisionsProperty, value ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the VoltageMeter fills up from the top to the bottom.
		/// </summary>
		public bool TopDown
		{
			get { return (bool) GetValue( TopDownProperty ); }
			set { SetValue( TopDownProperty, value ); }
		}

		/// <summary>
		/// Indicates the use of the negative sign.
		/// </summary>
		public bool Negativize
		{
			get { return (bool) GetValue(NegativizeProperty); }
			set { SetValue(NegativizeProperty, value); }
		}

		/// <summary>
		/// Indicates the orientation of the VoltageMeter.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation) GetValue( OrientationProperty ); }
			set { SetValue( OrientationProperty, value ); }
		}

		static VoltageMeter()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof (VoltageMeter),
													 new FrameworkPropertyMetadata(typeof (VoltageMeter)));
			// Value is overridden so that it no longer binds two-way by default. The meter only
			// reads its input and never pushes changes back to the source.
			ValueProperty.OverrideMetadata(typeof(VoltageMeter), new IgnoreBindsTwoWay());
		}

		/// <summary>
		/// The metadata flag is cleared after Merge, so the base class default for
		/// BindsTwoWayByDefault cannot override it.
		/// </summary>
		private class IgnoreBindsTwoWay : FrameworkPropertyMetadata
		{
			protected override void Merge(PropertyMetadata baseMetadata, DependencyProperty dp)
			{
				base.Merge(baseMetadata, dp);
				BindsTwoWayByDefault = false;
			}
		}

		#endregion

		/// <summary>
		/// TicksSizeRatio is kept within -1 to 1; the default is -0.5.
		/// </summary>
		private static object OnRatioCoerced(DependencyObject obj, object value)
		{
			return ((double) value).Clamp(-1d, 1d);
		}

		#region Dependency Changed Callback

		private static void OnAlarmThresholdChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			( (VoltageMeter) d ).OnAlarmThresholdChanged( (double) e.OldValue, (double) e.NewValue );
		}

		private static void onPeakHoldChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			( (VoltageMeter) d ).OnPeakHoldChanged( (double) e.OldValue, (double) e.NewValue );
		}

		private static void OnSecondaryValueChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			((VoltageMeter) d).OnSecondaryValueChanged((double) e.OldValue, (double) e.NewValue);
		}

		#endregion

		private static void OnWarningThresholdChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			( (VoltageMeter) d ).OnWarningThresholdChanged( (double) e.OldValue, (double) e.NewValue );
		}

		public VoltageMeter()
		{
			// The intervals read the dependency property defaults here, because no instance values
			// exist yet; later changes go through OnGrowthTickTimeChanged and
			// OnDecayTickTimeChanged.
			m_growTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds( GrowthTickTime ) };
			m_decayTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds( DecayTickTime ) };
			m_decayEnabled = DecayRate < 1 && DecayRate > 0;
			// The reset timer polls every 1.4 s. A peak therefore falls back up to about 1.4 s
			// after PeakholdTime has passed, not exactly at it.
			m_peakHoldResetTimer = new DispatcherTimer( ) { Interval = TimeSpan.FromSeconds(1.4) };
		
			// Tick handlers are attached in Loaded and detached in Unloaded, so the timers hold no
			// reference to the control while it is out of the tree.
			Loaded += onVoltageMeterLoaded;
			Unloaded += onVoltageMeterUnloaded;
			// Peakhold starts at the current Value rather than the double.MinValue default, so the
			// converted peak is meaningful from the first layout.
			Peakhold = Value;
			CalculateAll( );
			// m_isReady is set only after CalculateAll, so updateMeterValue ignores values that
			// arrive while the control is still being built.
			m_isReady = true;
		}

		#region Delay Before peakhold reset

		/// <summary>
		/// Running one grow and decay step before the handlers are attached moves the bar toward a
		/// Value that was set while the control was unloaded.
		/// </summary>
		private void onVoltageMeterLoaded(object sender, RoutedEventArgs e)
		{
			evaluateGrowVoltage( );
			evaluateDecayVoltage( );

			m_peakHoldResetTimer.Tick += resetPeakHold;
			m_growTimer.Tick += growVoltage;
			m_decayTimer.Tick += decayVoltage;
			// This raises a peak left below Minimum while unloaded back into range.
			normalizePeakHold( );
			m_isReady = true;
		}

		/// <summary>
		/// The timer stays on until the peak actually changes. This happens either when Value
		/// exceeds it or when PeakholdTime has expired; after that the timer switches off until the
		/// next input.
		/// </summary>
		private void resetPeakHold(object sender, EventArgs e)
		{
			m_peakHoldResetTimer.IsEnabled = !tryUpdatePeakHold(Value);
		}

		private void onVoltageMeterUnloaded( object sender, RoutedEventArgs e )
		{
			m_isReady = false;
			m_growTimer.IsEnabled = false;
			m_growTimer.Tick -= growVoltage;
			m_decayTimer.IsEnabled = false;
			m_decayTimer.Tick -= decayVoltage;
			m_peakHoldResetTimer.IsEnabled = false;
			m_peakHoldResetTimer.Tick -= resetPeakHold;
		}

		#endregion Delay Before peakhold reset --------------------------------------------------------------------------------

		#region property handling on

		#region PeakHold and Minimum/Maximum

		/// <summary>
		/// update the epsilon.
		/// </summary>
		/// <param name="minValue"></param>
		/// <param name="maxValue"></param>
		/// <returns></returns>
		private double getEpsilon(double minValue, double maxValue)
		{
			// The axis that carries the bar is used: width when horizontal, height when vertical.
			var height = Orientation == Orientation.Horizontal ? ActualWidth : ActualHeight;
			return getEpsilon(height, minValue, maxValue);
		}

		/// <summary>
		/// update the epsilon.
		/// </summary>
		/// <param name="minValue"></param>
		/// <param name="maxValue"></param>
		/// <returns></returns>
		private double getEpsilon(double height, double minValue, double maxValue)
		{
			// The result is value units per pixel. A zero size before layout makes this Infinity,
			// or NaN for an empty range, until an ActualWidth or ActualHeight change recomputes
			// it.
			return Math.Abs(minValue - maxValue) / height;
		}

		private void normalizePeakHold()
		{
			normalizePeakHold(Minimum);
		}

		/// <summary>
		/// Only a peak below the minimum is corrected; a peak above the maximum is left as it is.
		/// </summary>
		private void normalizePeakHold(double minimum)
		{
			// Verify if the peakhold is out of range.
			if (Peakhold < minimum)
			{
				Peakhold = minimum;
			}
		}



		/// <summary>
		/// Evaluates the peakHold value and sets it if this held value is greater than the current value
		/// </summary>
		/// <param name="voltage">The current Voltage value.</param>
		/// <returns>True if the peakHold was changed, otherwise false.</returns>
		private bool tryUpdatePeakHold(double voltage)
		{
			// Get the "highest" peakhold value.
			if ( Peakhold < voltage ||
			     ( PeakholdTime.CompareTo( TimeSpan.MaxValue ) != 0 &&
			       m_peakHoldSetTime.Add( PeakholdTime ).CompareTo( DateTime.Now ) < 0 ) )
			{
				Peakhold = voltage;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Updates the epsilon and the growth and decay coefficients.
		/// </summary>
		private void updateEpsilon()
		{
			updateEpsilon( ConvertedMinimum, ConvertedMaximum );
		}

		/// <summary>
		/// Updates the epsilon and the growth and decay coefficients.
		/// </summary>
		private void updateEpsilon(double minValue, double maxValue)
		{
			// Updating the epsilon
			m_epsilon = getEpsilon(minValue, maxValue);
			// The coefficients depend on m_epsilon, so they must be recomputed after it, as in
			// this order.
			m_decayCoefficient = getCoefficient(maxValue, DecayRate);
			m_growCoefficient = getCoefficient(maxValue, GrowthRate);
		}

		/// <summary>
		/// Updates the between the input Voltage meter value and the rendered Voltage dependent of the Growth
		/// and decay properties.
		/// </summary>
		/// <param name="newValue"></param>
		private void updateMeterValue(double newValue)
		{
			// Value changes are ignored until the constructor or Loaded has set m_isReady and
			// while the control is hidden; Unloaded clears m_isReady, so a detached meter never
			// starts its timers.
			if (!IsVisible || !m_isReady)
			{
				return;
			}

			// The reset timer is enabled on every accepted input so that a held peak is re-checked
			// later even when no further values arrive; it is disabled again below when this input
			// itself raised or reset the peak.
			m_peakHoldResetTimer.IsEnabled = true;

			var modifiedNewValue = ApplyMath( newValue );
			var currentValue = ConvertedValue;

			// An equal value needs no animation and must not touch the peak hold or the timers.
			if (modifiedNewValue == currentValue)
			{
				return;
			}
			// Will check if the result of the modified value is distant enough to be considered.
			if (Math.Abs(currentValue - modifiedNewValue) < m_epsilon)
			{ 
				return;
			}

			// The peak is compared against the raw input, not the converted value, because
			// Peakhold is stored in input units and converted separately.
			if (tryUpdatePeakHold(newValue))
			{
				m_peakHoldResetTimer.IsEnabled = false;
			}

			// Growing Voltage
			if (modifiedNewValue >= currentValue) 
			{
				m_decayTimer.IsEnabled = false;

				// Verifies if the gap between the modifiedValue is bigger than the growthrate.
				if(m_growEnabled && currentValue + m_growCoefficient < modifiedNewValue)
				{
					m_growTimer.IsEnabled = true;
					return;
				}

				// Else set the value directly to the modified input value.
				ConvertedValue = modifiedNewValue;
				return;
			}

			// Decaying the voltage
			m_growTimer.IsEnabled = false;

			// Verifies if the value has to decay and if the gap between the modifiedValue is bigger than the decayrate.
			if (m_decayEnabled && currentValue - m_decayCoefficient > modifiedNewValue) 
			{
				m_decayTimer.IsEnabled = true;
				return;
			}

			// Else set the value directly to the modified input value.
			ConvertedValue = modifiedNewValue;
		}



		protected virtual void OnAlarmThresholdChanged( double oldValue, double newValue )
		{
			CalculateConvertedAlarmThreshold( );
		}

		/// <summary>
		/// ConvertedValue is written by the grow and decay ticks rather than derived from Value, so
		/// the base reaction is suppressed here to keep it from jumping to the target.
		/// </summary>
		protected override void OnConvertedValueChanged( double oldValue, double newValue )
		{
			// no-op because we will animate the value with a timer instead.
		}

		protected override void OnMaximumChanged( double oldMaximum, double newMaximum )
		{
			base.OnMaximumChanged( oldMaximum, newMaximum );
			CalculateConvertedValue( );
		}

		protected override void OnMinimumChanged( double oldMinimum, double newMinimum )
		{
			base.OnMinimumChanged( oldMinimum, newMinimum );
			// The peak is clamped before the converted values are recalculated, so the converted
			// peak uses the new minimum.
			normalizePeakHold( newMinimum );
			CalculateConvertedValue( );
		}

		protected virtual void OnPeakHoldChanged( double oldValue, double newValue )
		{
			CalculateConvertedPeakHold( );
		}

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			switch (e.Property.Name)
			{
				// When the control becomes visible or hidden, the peak is reset to the current
				// input, because updateMeterValue ignored inputs while it was hidden.
				case "IsVisible":
					CalculateConvertedValue();
					Peakhold = Value;
					break;
				// Any change of the bar's axis length or direction changes the pixel size, so
				// epsilon and the step sizes are rebuilt.
				case "Orientation":
				case "ActualHeight":
				case "ActualWidth":
					updateEpsilon();
					break;
			}

			// The base is called after the local handling, so the new epsilon is already in place
			// when base reactions run.
			base.OnPropertyChanged(e);
		}

		protected virtual void OnSecondaryValueChanged( double oldValue, double newValue )
		{
			CalculateConvertedSecondaryValue( );
		}

		protected override void OnValueChanged( double oldValue, double newValue )
		{
			// The animation is driven before base processing; the base is told not to recompute
			// ConvertedValue.
			updateMeterValue( newValue );
			base.OnValueChanged( oldValue, newValue );
		}

		protected virtual void OnWarningThresholdChanged( double oldValue, double newValue )
		{
			CalculateConvertedWarningThreshold( );
		}

		/// <summary>
		/// Returning true keeps the base class from recomputing ConvertedValue on each Value
		/// change; updateMeterValue and the timers own that value instead.
		/// </summary>
		protected override bool ShouldSkipCalculateConvertedValueOnValueChanged( )
		{
			return true;
		}
		#endregion PeakHold and Minimum/Maximum

		#region Decay and Growth management

		/// <summary>
		/// Tick of the precedural grow voltage.
		/// </summary>
		private void growVoltage( object sender, EventArgs e )
		{
			evaluateGrowVoltage();
		}
		/// <summary>
		/// Tick of the progressive decay voltage.
		/// </summary>
		private void decayVoltage(object sender, EventArgs e)
		{
			evaluateDecayVoltage();
		}

		#region Dependency Property Callback Changed and Coerced

		/// <summary>
		/// Decay may be exactly 0, which turns decay animation off.
		/// </summary>
		private static object coerceDecayRateValue(DependencyObject d, object value)
		{
			return ((double) value).Clamp(0d, 1d);
		}

		/// <summary>
		/// The lower bound is double.Epsilon rather than 0, so a growth rate can never be zero; a
		/// value clamped that far still disables growth animation, because m_growEnabled requires
		/// more than 0.
		/// </summary>
		private static object coerceGrowthRateValue(DependencyObject d, object value)
		{
			return ((double) value).Clamp(double.Epsilon, 1d);
		}

		/// <summary>
		/// Each tick lowers the bar by one decay step and never below the converted target.
		/// Example: a current value of 80, a step of 1 and a target of 79.5 give 79.5, and then the
		/// timer stops.
		/// </summary>
		private void evaluateDecayVoltage( )
		{
			var nextVoltageTick = ConvertedValue - m_decayCoefficient;
			var maxValue = ApplyMath( Value );

			// If it's out of bound then set to the new value.
			if (nextVoltageTick < maxValue)
			{
				nextVoltageTick = maxValue;
	}
			
			// A NaN step, for instance from a NaN Value, is not written, so the displayed value
			// keeps its last number.
			if ( !double.IsNaN( nextVoltageTick ) )
			{
				ConvertedValue = nextVoltageTick;
			}

			// The timer stops once the target is reached. A NaN target makes this comparison
			// false, so the timer then keeps ticking.
			if (nextVoltageTick <= maxValue)
			{
				m_decayTimer.IsEnabled = false;
			}
		}

		/// <summary>
		/// This mirrors evaluateDecayVoltage upward: it adds one growth step, caps it at the
		/// converted target and stops the timer on arrival.
		/// </summary>
		private void evaluateGrowVoltage( )
		{
			var nextVoltageTick = ConvertedValue + m_growCoefficient;
			var maxValue = ApplyMath( Value );

			// If it's out of bound then set to the new value.
			if (nextVoltageTick > maxValue)
			{
				nextVoltageTick = maxValue;
			}

			if ( !double.IsNaN( nextVoltageTick ) )
			{
				ConvertedValue = nextVoltageTick;
			}

			if ( nextVoltageTick >= maxValue )
			{
				m_growTimer.IsEnabled = false;
			}
		}

		/// <summary>
		/// Gets the pourcentage of growing or decaying per tick.
		/// </summary>
		/// <returns></returns>
		private double getCoefficient(double rate)
		{
			return getCoefficient(ConvertedMaximum, rate);
		}

		/// <summary>
		/// Gets the pourcentage of growing or decaying per tick.
		/// </summary>
		/// <returns></returns>
		private double getCoefficient(double maximum, double rate)
		{
			return Math.Max(maximum * rate, m_epsilon);
		}
		
		private static void OnDecayRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			( (VoltageMeter) d ).OnDecayRateChanged( (double) e.OldValue, (double) e.NewValue );
		}

		private static void OnDecayTickTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((VoltageMeter) d).OnDecayTickTimeChanged((double) e.OldValue, (double) e.NewValue);
		}

		private static void OnGrowthRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((VoltageMeter) d).OnGrowthRateChanged((double) e.OldValue, (double) e.NewValue);
		}

		private static void OnGrowthTickTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((VoltageMeter) d).OnGrowthTickTimeChanged((double) e.OldValue, (double) e.NewValue);
		}
		#endregion Dependency Property Callback Changed and Coerced

		protected virtual void OnDecayRateChanged( double oldValue, double newValue )
		{
			// A rate of exactly 1 or 0 turns animation off, so values are applied immediately. The
			// coercion keeps DecayRate within 0 to 1, and it keeps GrowthRate at or above
			// double.Epsilon.
			m_decayEnabled = newValue < 1 && newValue > 0;
			// The coefficient is computed from the current m_epsilon, so it is recomputed again in
			// updateEpsilon whenever the size or range changes.
			m_decayCoefficient = getCoefficient(newValue);
		}

		/// <summary>
		/// A new interval takes effect on the running timer; a value of zero or below is passed to
		/// TimeSpan.FromSeconds unchecked.
		/// </summary>
		protected virtual void OnDecayTickTimeChanged( double oldValue, double newValue )
		{
			m_decayTimer.Interval = TimeSpan.FromSeconds( newValue );
		}

		protected virtual void OnGrowthRateChanged( double oldValue, double newValue )
		{
			m_growEnabled = newValue < 1 && newValue > 0;
			m_growCoefficient = getCoefficient(newValue);
		}

		protected virtual void OnGrowthTickTimeChanged( double oldValue, double newValue )
		{
			m_growTimer.Interval = TimeSpan.FromSeconds( newValue );
		}

		#endregion Decay and Growth management

		#endregion on property handling

		#region Calculations

		public double ConvertedPeakHold
		{
			get { return (double) GetValue( ConvertedPeakHoldProperty ); }
			set { SetValue( ConvertedPeakHoldProperty, value ); }
		}

		public double ConvertedSecondaryValue
		{
			get { return (double) GetValue( ConvertedSecondaryValueProperty ); }
			set { SetValue( ConvertedSecondaryValueProperty, value ); }
		}

		public double ConvertedWarningThreshold
		{
			get { return (double) GetValue( ConvertedWarningThresholdProperty ); }
			set { SetValue( ConvertedWarningThresholdProperty, value ); }
		}

		public double ConvertedAlarmThreshold
		{
			get { return (double) GetValue( ConvertedAlarmThresholdProperty ); }
			set { SetValue( ConvertedAlarmThresholdProperty, value ); }
		}

		/// <summary>
		/// Calculates all values.
		/// </summary>
		protected override void CalculateAll()
		{
			// The base calculation runs first so that the converted range is current before the
			// derived values are converted with ApplyMath.
			base.CalculateAll();
			CalculateConvertedPeakHold();
			CalculateConvertedAlarmThreshold();
			CalculateConvertedWarningThreshold();
			CalculateConvertedSecondaryValue();
		}

		protected void CalculateConvertedAlarmThreshold()
		{
			ConvertedAlarmThreshold = ApplyMath(AlarmThreshold);
		}

		protected void CalculateConvertedPeakHold()
		{
			ConvertedPeakHold = ApplyMath(Peakhold);
		}

		protected void CalculateConvertedSecondaryValue()
		{
			ConvertedSecondaryValue = ApplyMath(SecondaryValue);
		}

		protected void CalculateConvertedWarningThreshold()
		{
			ConvertedWarningThreshold = ApplyMath(WarningThreshold);
		}

		/// <summary>
		/// A new converted range changes the pixel size and both step sizes, so these are updated
		/// before the base reacts.
		/// </summary>
		protected override void OnConvertedMaximumChanged(double oldValue, double newValue)
		{
			updateEpsilon(ConvertedMinimum, newValue);
			base.OnConvertedMaximumChanged(oldValue, newValue);
		}

		protected override void OnConvertedMinimumChanged(double oldValue, double newValue)
		{
			updateEpsilon(newValue, ConvertedMaximum);
			base.OnConvertedMinimumChanged(oldValue, newValue);
		}
		#endregion
	}
}
