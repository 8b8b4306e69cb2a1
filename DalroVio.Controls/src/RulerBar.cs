/*
 * Draws a ruler bar: end lines, minor and major ticks, number labels and two selection markers,
 * for any of the four TickBar placements. OnRender reads every setting once, maps Minimum, Maximum
 * and tick values through the optional MathematicalFormula, and builds a TransformProvider that
 * turns plot values into pixels. Ticks come from the Ticks collection when it has entries,
 * otherwise from TickFrequency through the ScaleProvider. LabelingProvider measures each label
 * before painting it, so labels that would collide can be dropped. The last TransformProvider is
 * kept in a field so ToPlotSpace can map a pixel back to a value after a render.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DalroVio.Extensions;
using DalroVio.Graphics.Windows;
using DalroVio.Mathematics;

namespace DalroVio.Controls
{
	/// <summary>
	/// Every registered property uses AffectsRender, so changing any of them causes OnRender to run
	/// again and redraw the whole bar.
	/// </summary>
	public class RulerBar : TickBar, IProvideChartInfo
	{
		public static readonly DependencyProperty LabelFormatProperty;
		public static readonly DependencyProperty LabelFormatProviderProperty;
		public static readonly DependencyProperty ScaleProviderProperty;
		public static readonly DependencyProperty TicksSizeRatioProperty;
		public static readonly DependencyProperty ForegroundProperty;
		public static readonly DependencyProperty FontSizeProperty;
		public static readonly DependencyProperty FontStretchProperty;
		public static readonly DependencyProperty FontStyleProperty;
		public static readonly DependencyProperty FontWeightProperty;
		public static readonly DependencyProperty FontFamilyProperty;
		public static readonly DependencyProperty LabelsOffsetProperty;
		public static readonly DependencyProperty MajorTicksPassProperty;
		public static readonly DependencyProperty LabelingProperty;
		public static readonly DependencyProperty LabelingPositionProperty;
		public static readonly DependencyProperty HideOverlappingLabelsProperty;
		public static readonly DependencyProperty MinimumLabelsSpacingProperty;
		public static readonly DependencyProperty IsVisibleRangeEnabledProperty;
		public static readonly DependencyProperty VisibleRangeStartProperty;
		public static readonly DependencyProperty VisibleRangeEndProperty;
		public static readonly DependencyProperty SelectionBrushProperty;
		public static readonly DependencyProperty MajorFillProperty;
		public static readonly DependencyProperty MajorTicksOffsetProperty;
		public static readonly DependencyProperty NegativizeProperty;
		public static readonly DependencyProperty MathematicalFormulaProperty;
		/// <summary>
		/// Serves both as the LabelFormat default and as the fallback the coercion callback returns
		/// for a null or empty format.
		/// </summary>
		private const string DEFAULT_LABEL_FORMAT = "{0}";
		/// <summary>
		/// Upper bound that sanitizeTickCount applies to the number of ticks generated from
		/// TickFrequency.
		/// </summary>
		private const int MAXIMUM_GENERATED_TICKS = 10000;
		/// <summary>
		/// Set by each OnRender that gets past the reserved-space check, and read by ToPlotSpace.
		/// It stays null until such a render happens.
		/// </summary>
		private TransformProvider m_lastTransformProvider;

		/// <summary>
		/// Registers the properties and overrides inherited metadata. The coercion callbacks given
		/// here run whenever a value is set, so the getters below always return coerced values.
		/// </summary>
		static RulerBar()
		{
			LabelFormatProperty = DependencyProperty.Register("LabelFormat", typeof(string), typeof(RulerBar), new FrameworkPropertyMetadata(DEFAULT_LABEL_FORMAT, FrameworkPropertyMetadataOptions.AffectsRender, null, OnLabelFormatPropertyCoerced));
			LabelFormatProviderProperty = DependencyProperty.Register("LabelFormatProvider", typeof(IFormatProvider), typeof(RulerBar), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
			// A null ScaleProvider is coerced back to ScaleProvider.Default, so OnRender can pass
			// the value to TransformProvider without a null check.
			ScaleProviderProperty = DependencyProperty.Register("ScaleProvider", typeof(ScaleProvider), typeof(RulerBar), new FrameworkPropertyMetadata(DalroVio.ScaleProvider.Default, FrameworkPropertyMetadataOptions.AffectsRender, null, OnScaleProviderPropertyCoerced));
			// Coerced into -1..1. The sign picks where minor ticks are anchored and the magnitude
			// sets their length (see OnRender).
			TicksSizeRatioProperty = DependencyProperty.Register("TicksSizeRatio", typeof(double), typeof(RulerBar), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender, null, OnRatioCoerced));
			FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(RulerBar), new FrameworkPropertyMetadata(10d, FrameworkPropertyMetadataOptions.AffectsRender));
			FontStretchProperty = DependencyProperty.Register("FontStretch", typeof(FontStretch), typeof(RulerBar), new FrameworkPropertyMetadata(FontStretches.Normal, FrameworkPropertyMetadataOptions.AffectsRender));
			FontStyleProperty = DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(RulerBar), new FrameworkPropertyMetadata(FontStyles.Normal, FrameworkPropertyMetadataOptions.AffectsRender));
			FontWeightProperty = DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(RulerBar), new FrameworkPropertyMetadata(FontWeights.Normal, FrameworkPropertyMetadataOptions.AffectsRender));
			// Defaults to the system caption font rather than inheriting the font of the parent
			// element.
			FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(RulerBar), new FrameworkPropertyMetadata(SystemFonts.CaptionFontFamily, FrameworkPropertyMetadataOptions.AffectsRender));
			LabelsOffsetProperty = DependencyProperty.Register("LabelsOffset", typeof(double), typeof(RulerBar), new FrameworkPropertyMetadata(5d, FrameworkPropertyMetadataOptions.AffectsRender));
			// A value of 0, the default, means no tick is treated as major.
			MajorTicksPassProperty = DependencyProperty.Register("MajorTicksPass", typeof(int), typeof(RulerBar), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
			LabelingProperty = DependencyProperty.Register("Labeling", typeof(RulerLabeling), typeof(RulerBar), new FrameworkPropertyMetadata(RulerLabeling.None, FrameworkPropertyMetadataOptions.AffectsRender));
			LabelingPositionProperty = DependencyProperty.Register("LabelingPosition", typeof(LabelPosition), typeof(RulerBar), new FrameworkPropertyMetadata(LabelPosition.Align, FrameworkPropertyMetadataOptions.AffectsRender));
			HideOverlappingLabelsProperty = DependencyProperty.Register("HideOverlappingLabels", typeof(bool), typeof(RulerBar), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
			MinimumLabelsSpacingProperty = DependencyProperty.Register("MinimumLabelsSpacing", typeof(double), typeof(RulerBar), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));
			IsVisibleRangeEnabledProperty = DependencyProperty.Register("IsVisibleRangeEnabled", typeof(bool), typeof(RulerBar), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
			VisibleRangeStartProperty = DependencyProperty.Register("VisibleRangeStart", typeof(double), typeof(RulerBar), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));
			VisibleRangeEndProperty = DependencyProperty.Register("VisibleRangeEnd", typeof(double), typeof(RulerBar), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));
			SelectionBrushProperty = DependencyProperty.Register("SelectionBrush", typeof(Brush), typeof(RulerBar), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
			MajorFillProperty = DependencyProperty.Register("MajorFill", typeof(Brush), typeof(RulerBar), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));
			MajorTicksOffsetProperty = DependencyProperty.Register("MajorTicksOffset", typeof(int), typeof(RulerBar), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));
			NegativizeProperty = DependencyProperty.Register("Negativize", typeof(bool), typeof(RulerBar), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
			MathematicalFormulaProperty = DependencyProperty.Register("MathematicalFormula", typeof(IMathematicalFormula), typeof(RulerBar), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
			// Snapping is on by default for this type, so OnRender collects pixel guidelines
			// unless a caller turns it off.
			SnapsToDevicePixelsProperty.OverrideMetadata(typeof(RulerBar), new FrameworkPropertyMetadata(true));
			// Selection bounds get a coercion that keeps them within Minimum..Maximum.
			TickBar.SelectionStartProperty.OverrideMetadata(typeof(RulerBar), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender, null, OnCoerceSelectionProperty));
			TickBar.SelectionEndProperty.OverrideMetadata(typeof(RulerBar), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender, null, OnCoerceSelectionProperty));
			// AddOwner reuses the identity of Control.ForegroundProperty instead of registering a
			// new property under the same name.
			ForegroundProperty = System.Windows.Controls.Control.ForegroundProperty.AddOwner(typeof(RulerBar));
		}

		/// <summary>
		/// Passes the new selection bound through Clamp, using the control's current Minimum and
		/// Maximum as the bounds. For example, with Minimum 0 and Maximum 10, a SelectionEnd of 12
		/// becomes 10.
		/// </summary>
		private static object OnCoerceSelectionProperty(object sender, object value)
		{
			return ((double) value).Clamp(((RulerBar) sender).Minimum, ((RulerBar) sender).Maximum);
		}

		/// <summary>
		/// Values outside the range are pulled to its edge. For example, 1.5 becomes 1 and -3
		/// becomes -1. Values inside pass through unchanged.
		/// </summary>
		private static object OnRatioCoerced(DependencyObject obj, object value)
		{
			return ((double) value).Clamp(-1d, 1d);
		}

		private static object OnScaleProviderPropertyCoerced(DependencyObject obj, object value)
		{
			return value ?? DalroVio.ScaleProvider.Default;
		}

		/// <summary>
		/// An empty string and a non-string value are treated like null, so the string.Format call
		/// in PretendDraw always receives a non-empty format.
		/// </summary>
		private static object OnLabelFormatPropertyCoerced(DependencyObject obj, object value)
		{
			if (!string.IsNullOrEmpty(value as string))
				return value;
			return DEFAULT_LABEL_FORMAT;
		}

		/// <summary>
		/// When null, ApplyMath and ReverseMath pass values through unchanged, so tick positions
		/// and labels use raw values.
		/// </summary>
		public IMathematicalFormula MathematicalFormula
		{
			get {return (IMathematicalFormula) GetValue(MathematicalFormulaProperty);}
			set {SetValue(MathematicalFormulaProperty, value);}
		}

		public ScaleProvider ScaleProvider
		{
			get {return (ScaleProvider) GetValue(ScaleProviderProperty);}
			set {SetValue(ScaleProviderProperty, value);}
		}

		/// <summary>
		/// The magnitude is the length of a minor tick as a fraction of the bar's thickness. When
		/// the value is positive, minor ticks run from 0 to the ratio. When it is negative, they
		/// run from 1 minus the ratio to 1. For example, 0.3 gives 0..0.3 and -0.3 gives 0.7..1.
		/// </summary>
		public double TicksSizeRatio
		{
			get {return (double) GetValue(TicksSizeRatioProperty);}
			set {SetValue(TicksSizeRatioProperty, value);}
		}

		[Localizability(LocalizationCategory.Font)]
		public FontFamily FontFamily
		{
			get {return (FontFamily) GetValue(FontFamilyProperty);}
			set {SetValue(FontFamilyProperty, value);}
		}

		[TypeConverter(typeof(FontSizeConverter))]
		[Localizability(LocalizationCategory.None)]
		public double FontSize
		{
			get {return (double) GetValue(FontSizeProperty);}
			set {SetValue(FontSizeProperty, value);}
		}

		[TypeConverter(typeof(FontStretchConverter))]
		[Localizability(LocalizationCategory.None)]
		public FontStretch FontStretch
		{
			get {return (FontStretch) GetValue(FontStretchProperty);}
			set {SetValue(FontStretchProperty, value);}
		}

		[TypeConverter(typeof(FontStyleConverter))]
		[Localizability(LocalizationCategory.None)]
		public FontStyle FontStyle
		{
			get {return (FontStyle) GetValue(FontStyleProperty);}
			set {SetValue(FontStyleProperty, value);}
		}

		[TypeConverter(typeof(FontWeightConverter))]
		[Localizability(LocalizationCategory.None)]
		public FontWeight FontWeight
		{
			get {return (FontWeight) GetValue(FontWeightProperty);}
			set {SetValue(FontWeightProperty, value);}
		}

		/// <summary>
		/// When null, OnRender draws no labels at all, whatever Labeling says.
		/// </summary>
		public Brush Foreground
		{
			get {return (Brush) GetValue(ForegroundProperty);}
			set {SetValue(ForegroundProperty, value);}
		}

		/// <summary>
		/// Gap between a tick's outer end and its label. OnRender negates it for Top and Left
		/// placement so labels move away from the ticks in the opposite direction.
		/// </summary>
		public double LabelsOffset
		{
			get {return (double) GetValue(LabelsOffsetProperty);}
			set {SetValue(LabelsOffsetProperty, value);}
		}

		/// <summary>
		/// Composite format that receives the label value as argument {0}.
		/// </summary>
		public string LabelFormat
		{
			get {return (string) GetValue(LabelFormatProperty);}
			set {SetValue(LabelFormatProperty, value);}
		}

		public IFormatProvider LabelFormatProvider
		{
			get {return (IFormatProvider) GetValue(LabelFormatProviderProperty);}
			set {SetValue(LabelFormatProviderProperty, value);}
		}

		/// <summary>
		/// A tick is major when (index + MajorTicksOffset) % MajorTicksPass is 0. For example, a
		/// pass of 5 with offset 0 makes indices 0, 5 and 10 major, and offset 1 makes indices 4, 9
		/// and 14 major.
		/// </summary>
		public int MajorTicksPass
		{
			get {return (int) GetValue(MajorTicksPassProperty);}
			set {SetValue(MajorTicksPassProperty, value);}
		}

		public RulerLabeling Labeling
		{
			get {return (RulerLabeling) GetValue(LabelingProperty);}
			set {SetValue(LabelingProperty, value);}
		}

		public LabelPosition LabelingPosition
		{
			get {return (LabelPosition) GetValue(LabelingPositionProperty);}
			set {SetValue(LabelingPositionProperty, value);}
		}

		/// <summary>
		/// When true, a label whose measured bounds touch or cross the space already taken by
		/// earlier labels is skipped. End labels are never skipped.
		/// </summary>
		public bool HideOverlappingLabels
		{
			get {return (bool) GetValue(HideOverlappingLabelsProperty);}
			set {SetValue(HideOverlappingLabelsProperty, value);}
		}

		/// <summary>
		/// Extra gap added after each accepted label before the next label may start.
		/// </summary>
		public double MinimumLabelsSpacing
		{
			get {return (double) GetValue(MinimumLabelsSpacingProperty);}
			set {SetValue(MinimumLabelsSpacingProperty, value);}
		}

		/// <summary>
		/// When enabled, ticks and end lines whose formula-space value lies outside
		/// VisibleRangeStart..VisibleRangeEnd are not drawn. Both bounds go through ApplyMath
		/// first.
		/// </summary>
		public bool IsVisibleRangeEnabled
		{
			get {return (bool) GetValue(IsVisibleRangeEnabledProperty);}
			set {SetValue(IsVisibleRangeEnabledProperty, value);}
		}

		public double VisibleRangeStart
		{
			get {return (double) GetValue(VisibleRangeStartProperty);}
			set {SetValue(VisibleRangeStartProperty, value);}
		}

		public double VisibleRangeEnd
		{
			get {return (double) GetValue(VisibleRangeEndProperty);}
			set {SetValue(VisibleRangeEndProperty, value);}
		}

		public Brush SelectionBrush
		{
			get {return (Brush) GetValue(SelectionBrushProperty);}
			set {SetValue(SelectionBrushProperty, value);}
		}

		public Brush MajorFill
		{
			get {return (Brush) GetValue(MajorFillProperty);}
			set {SetValue(MajorFillProperty, value);}
		}

		public int MajorTicksOffset
		{
			get {return (int) GetValue(MajorTicksOffsetProperty);}
			set {SetValue(MajorTicksOffsetProperty, value);}
		}

		/// <summary>
		/// Flips the sign of the displayed label values only. Tick positions keep using the
		/// unnegated value.
		/// </summary>
		public bool Negativize
		{
			get {return (bool) GetValue(NegativizeProperty);}
			set {SetValue(NegativizeProperty, value);}
		}

		/// <summary>
		/// Replaces infinite bounds with the largest finite doubles, so the plot Rect built from
		/// minimum and maximum has finite corners. For example, -Infinity becomes double.MinValue.
		/// NaN passes through unchanged.
		/// </summary>
		private static double avoidInfinity(double val)
		{
			if (double.IsNegativeInfinity(val))
				return double.MinValue;
			if (double.IsPositiveInfinity(val))
				return double.MaxValue;
			return val;
		}

		/// <summary>
		/// Clamps a generated tick count into 0..MAXIMUM_GENERATED_TICKS. For example, -3 becomes 0
		/// and 25000 becomes 10000.
		/// </summary>
		private static int sanitizeTickCount(int count)
		{
			if (count <= 0)
				return 0;
			if (count <= MAXIMUM_GENERATED_TICKS)
				return count;
			return MAXIMUM_GENERATED_TICKS;
		}

		protected override void OnRender(DrawingContext dc)
		{
			// Any exception raised while drawing is caught and discarded. The render stops at that
			// point, and whatever was already drawn stays.
			try
			{
				// Every dependency property is read once into a local, so the loops below avoid
				// repeated GetValue calls.
				var placement = Placement;
				var reservedSpace = ReservedSpace;
				var snapsToDevicePixels = SnapsToDevicePixels;
				var isDirectionReversed = IsDirectionReversed;
				var labeling = Labeling;
				var tickFrequency = TickFrequency;
				var majorTicksModulo = MajorTicksPass;
				var majorTicksOffset = MajorTicksOffset;
				var ratio = Math.Abs(TicksSizeRatio);
				// A negative TicksSizeRatio anchors minor ticks at the far side. For example, with
				// -0.25 the minor ticks span 0.75..1 on the thickness axis, and with 0.25 they
				// span 0..0.25.
				var printMajorTicks = TicksSizeRatio < 0;
				var minorTicksStart = printMajorTicks ? 1 - ratio : 0;
				var minorTicksEnd = printMajorTicks ? 1 : ratio;
				// The raw bounds feed plotTransformProvider, which generates tick values. The
				// formula-space bounds feed the drawing transform.
				var actualMinimum = Minimum;
				var actualMaximum = Maximum;
				var minimum = avoidInfinity(ApplyMath(actualMinimum));
				var maximum = avoidInfinity(ApplyMath(actualMaximum));
				var labelFormat = LabelFormat;
				var labelFormatProvider = LabelFormatProvider;
				var hideOverlappingLabels = HideOverlappingLabels;
				var minimumLabelsSpacing = MinimumLabelsSpacing;
				var isVisibleRangeEnabled = IsVisibleRangeEnabled;
				var visibleRangeStart = ApplyMath(VisibleRangeStart);
				var visibleRangeEnd = ApplyMath(VisibleRangeEnd);

				// The guideline collections exist only when snapping is on. Every later Add is
				// guarded by the same flag.
				DoubleCollection xSnappingGuidelines = snapsToDevicePixels ? new DoubleCollection() : null;
				DoubleCollection ySnappingGuidelines = snapsToDevicePixels ? new DoubleCollection() : null;
				Size renderSize = new Size(ActualWidth, ActualHeight);

				bool isBottomOrTop = (placement == TickBarPlacement.Bottom) || (placement == TickBarPlacement.Top);
				Pen majorFillPen = new Pen(MajorFill, 1.0);
				Pen fillPen = new Pen(Fill, 1.0);
				Pen selectionFillPen = new Pen(SelectionBrush, 1.0);
				// These two values bound the free space between the two end labels. Interior
				// labels must fit strictly inside them when overlap hiding is on.
				double lastLabelEnd = double.MinValue;
				double nextLabelStart = double.MaxValue;
				// Enum value 0 gives 0.5, Subscript gives 0.2 and any other value gives 0.8. The
				// result is used only as the vertical anchor for Left and Right placement.
				var alignment = LabelingPosition == 0 ? 0.5 : LabelingPosition == LabelPosition.Subscript ? 0.2 : 0.8;
				// The fraction of a label's size that PretendDraw subtracts from its anchor. For
				// Bottom, (0.5, 0) centres the label horizontally below the anchor. For Top, (0.5,
				// 1) puts it above. For Left, x = 1 puts its right edge at the anchor.
				Point relativeCenter = isBottomOrTop ? new Point(0.5, (placement == TickBarPlacement.Top) ? 1 : 0) : new Point((placement == TickBarPlacement.Left) ? 1 : 0, alignment);
				var foreground = Foreground;
				// Label text uses CurrentUICulture for shaping, while numbers are formatted with
				// LabelFormatProvider. When that provider is null, string.Format falls back to the
				// current culture.
				LabelingProvider labelingProvider = new LabelingProvider(dc, System.Globalization.CultureInfo.CurrentUICulture, labelFormatProvider, labelFormat, FlowDirection, new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, foreground, relativeCenter);
				double labelsOffset = this.LabelsOffset;

				if (isBottomOrTop)
				{
					// When the reserved space fills the whole width, nothing is drawn and
					// m_lastTransformProvider keeps its previous value.
					if(DoubleExtensions.GreaterThanOrCloseTo(reservedSpace, renderSize.Width))
						return;
					if (placement == TickBarPlacement.Top)
					{
						labelsOffset = -labelsOffset;
					}
					// The reserved space is removed from the track, and the transforms below shift
					// by half of it so the track is centred. For example, width 200 with 20
					// reserved gives a 180-pixel track starting at x = 10.
					renderSize.Width -= reservedSpace;

					// The value axis runs from minimum to maximum. Y from 0 to 1 is the thickness
					// axis that tick lengths are measured on.
					Rect plotBounds = new Rect(new Point(minimum, 0), new Point(maximum, 1));
					// transformProvider works in formula space and is used for every drawn point.
					// plotTransformProvider works on raw values, and only its scale provider is
					// used, to generate tick values.
					TransformProvider transformProvider = m_lastTransformProvider = new TransformProvider(plotBounds, renderSize, isDirectionReversed, placement == TickBarPlacement.Top, ScaleProvider, DalroVio.ScaleProvider.Default, new Vector(reservedSpace*0.5, 0));
					TransformProvider plotTransformProvider = new TransformProvider(new Rect(new Point(actualMinimum, 0), new Point(actualMaximum, 1)), renderSize, isDirectionReversed, placement == TickBarPlacement.Top, ScaleProvider, DalroVio.ScaleProvider.Default, new Vector(reservedSpace*0.5, 0));

					// Stops early when no tick brush is set and no label can be drawn. Selection
					// markers are skipped in that case as well.
					if (majorFillPen.Brush == null && fillPen.Brush == null)
					{
						if (labeling == RulerLabeling.None || foreground == null) return;
					}
		
					var ticks = Ticks;

					// t1 and t2 are the minimum end at thickness 0 and 1, and t3 and t4 are the
					// maximum end. When the direction is reversed they are swapped, so t1 and t2
					// always belong to the value chosen in the first end block below.
					Point t1 = transformProvider.Transform(transformProvider.Bounds.TopLeft);
					Point t2 = transformProvider.Transform(transformProvider.Bounds.BottomLeft);
					Point t3 = transformProvider.Transform(transformProvider.Bounds.TopRight);
					Point t4 = transformProvider.Transform(transformProvider.Bounds.BottomRight);

					if (isDirectionReversed)
					{
						var tmp = t1;
						t1 = t3;
						t3 = tmp;

						tmp = t2;
						t2 = t4;
						t4 = tmp;
					}

					// Draws the end line and label at the first end. That label's right edge plus
					// the spacing becomes the left limit for interior labels.
					if (CheckIsVisible(IsDirectionReversed ? maximum : minimum, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
					{
						if (majorFillPen.Brush != null)
						{
							dc.DrawLine(majorFillPen, t1, t2);
						}

						if (labeling != RulerLabeling.None && foreground != null)
						{
							var value = IsDirectionReversed ? maximum : minimum;
							value = ReverseMath(value);
							if (Negativize)
								value *= -1;
							Rect bounds = labelingProvider.Draw(t2.X, t2.Y + labelsOffset, value);
							lastLabelEnd = bounds.Right + minimumLabelsSpacing;
						}
					}

					// The opposite end sets nextLabelStart, the right limit that interior labels
					// must stay before.
					if (CheckIsVisible(IsDirectionReversed ? minimum : maximum, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
					{
						if (majorFillPen.Brush != null)
						{
							dc.DrawLine(majorFillPen, t3, t4);
						}

						if (labeling != RulerLabeling.None && foreground != null)
						{
							var value = IsDirectionReversed ? minimum : maximum;
							value = ReverseMath(value);
							if (Negativize)
								value *= -1;
							Rect bounds = labelingProvider.Draw(t4.X, t4.Y + labelsOffset, value);
							nextLabelStart = bounds.Left - minimumLabelsSpacing;
						}
					}

					// A 1-pixel pen centred on x covers x-0.5..x+0.5, so a guideline at x-0.5 puts
					// the line's edge on a pixel boundary.
					if (snapsToDevicePixels)
					{
						xSnappingGuidelines.Add(t1.X - 0.5);
						ySnappingGuidelines.Add(t1.Y);
						xSnappingGuidelines.Add(t3.X - 0.5);
						ySnappingGuidelines.Add(t4.Y);

						// Adds a guideline at the free end of the minor ticks, which is the end
						// that does not lie on 0 or 1.
						Point tickStart = transformProvider.Transform(0, printMajorTicks ? minorTicksStart : minorTicksEnd);
						ySnappingGuidelines.Add(tickStart.Y);
					}

					// Explicit Ticks take precedence. TickFrequency is used only when the
					// collection is null or empty.
					if (ticks != null && ticks.Count > 0)
					{
						for (int i = 0; i < ticks.Count; i++)
						{
							double tick = ApplyMath(ticks[i]);

							// Ticks at or beyond either bound are skipped, because the end lines
							// already mark those positions.
							if (DoubleExtensions.LessThanOrCloseTo(tick, minimum) || DoubleExtensions.GreaterThanOrCloseTo(tick, maximum))
								continue;

							if (!CheckIsVisible(tick, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
								continue;

							// Major or minor status depends on the tick's index in the collection,
							// not on its value.
							var isMajor = majorTicksModulo > 0 ? (i + majorTicksOffset) % majorTicksModulo == 0 : false;

							Point ts;
							Point te;
							if (isMajor)
							{
								ts = transformProvider.Transform(tick, 0);
								te = transformProvider.Transform(tick, 1);
							
								if (majorFillPen.Brush != null)
								{
									dc.DrawLine(majorFillPen, ts, te);
								}
							}
							else
							{
								ts = transformProvider.Transform(tick, minorTicksStart);
								te = transformProvider.Transform(tick, minorTicksEnd);

								if (fillPen.Brush != null)
								{
									dc.DrawLine(fillPen, ts, te);
								}
							}

							if ((labeling == RulerLabeling.Both || (labeling == RulerLabeling.Major && isMajor) || (labeling == RulerLabeling.Minor && isMajor == false)) && foreground != null)
							{
								var value = ReverseMath(tick);
								if (Negativize)
									value *= -1;
								// The label is measured first and painted only if it fits. When it
								// fits, the limit on the side the labels advance toward moves past
								// it. For example, with lastLabelEnd at 30, a label spanning
								// 28..50 is rejected.
								Rect bounds = labelingProvider.PretendDraw(te.X, te.Y + labelsOffset, value, out var label);

								if (hideOverlappingLabels== false || DoesNotOverlap(bounds.Left, bounds.Right, lastLabelEnd, nextLabelStart))
								{
									labelingProvider.FinalizeDraw(bounds, label);
									if (IsDirectionReversed)
										nextLabelStart = bounds.Left - minimumLabelsSpacing;
									else
										lastLabelEnd = bounds.Right + minimumLabelsSpacing;
								}
							}
							if (snapsToDevicePixels)
							{
								xSnappingGuidelines.Add(ts.X - 0.5);
							}
						}
					}
					else if (tickFrequency > 0)
					{
						// The frequency is converted through the raw-space scale provider, and
						// that provider's step count is clamped by sanitizeTickCount.
						tickFrequency = plotTransformProvider.HorizontalScaleProvider.AntiTransform(tickFrequency);
						int pass = sanitizeTickCount(plotTransformProvider.HorizontalScaleProvider.GetCountFromPass(actualMinimum, actualMaximum, tickFrequency));

						// After the decrement the loop visits indices 1 through pass-1, leaving
						// out index 0 and the last index, which sit at the end lines. For example,
						// a count of 11 draws indices 1..9, and a count of 2 draws none.
						if (pass > 1)
						{
							pass -= 1;
							for (int tick = 1; tick < pass; tick++)
							{
								var isMajor = majorTicksModulo > 0 ? (tick + majorTicksOffset) % majorTicksModulo == 0 : false;
								int tickIndex = tick; 
								// The value is generated from the raw minimum and then mapped
								// through ApplyMath. Unlike explicit ticks, it is filtered only by
								// the visible range.
								double value = ApplyMath(plotTransformProvider.HorizontalScaleProvider.GenerateValue(actualMinimum, tickIndex, tickFrequency));
							
								if (CheckIsVisible(value, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
								{
									Point ts;
									Point te;
									if (isMajor)
									{
										ts = transformProvider.Transform(value, 0);
										te = transformProvider.Transform(value, 1);
							
										if (majorFillPen.Brush != null)
										{
											dc.DrawLine(majorFillPen, ts, te);
										}
									}
									else
									{
										ts = transformProvider.Transform(value, minorTicksStart);
										te = transformProvider.Transform(value, minorTicksEnd);

										if (fillPen.Brush != null)
										{
											dc.DrawLine(fillPen, ts, te);
										}
									}

									if ((labeling == RulerLabeling.Both || (labeling == RulerLabeling.Major && isMajor) || (labeling == RulerLabeling.Minor && isMajor == false)) && foreground != null)
									{
										// The label shows the value mapped back through
										// ReverseMath. ts and te were already computed from the
										// formula-space value.
										value = ReverseMath(value);
										if (Negativize)
											value *= -1;
										Rect bounds = labelingProvider.PretendDraw(te.X, te.Y + labelsOffset, value, out var label);

										if (hideOverlappingLabels==false || DoesNotOverlap(bounds.Left, bounds.Right, lastLabelEnd, nextLabelStart))
										{
											labelingProvider.FinalizeDraw(bounds, label);
											if (IsDirectionReversed)
												nextLabelStart = bounds.Left - minimumLabelsSpacing;
											else
												lastLabelEnd = bounds.Right + minimumLabelsSpacing;
										}
									}

									if (snapsToDevicePixels)
									{
										xSnappingGuidelines.Add(ts.X - 0.5);
									}
								}
							}
						}
					}

					// Selection
					if (IsSelectionRangeEnabled)
					{
						var selectionHeight = ratio * renderSize.Height;
						{
							var start = transformProvider.Transform(ApplyMath(SelectionStart), 0);
							// The marker grows downward for Bottom placement and upward otherwise.
							var end = t1.Y + (placement == TickBarPlacement.Bottom ? selectionHeight : -selectionHeight);
							var c1 = new Point(start.X, t1.Y);
							var c2 = new Point(start.X, end);
							// The hypotenuse leans toward the larger values, or toward the smaller
							// ones when the direction is reversed. For example, at x = 50 with a
							// height of 10 for Bottom, the corners are (50, t1.Y), (50, t1.Y+10)
							// and (60, t1.Y+10).
							var p = new Point(start.X + (isDirectionReversed ? -selectionHeight : selectionHeight), end);
							var segments = new PathSegment[]
							{
								new LineSegment(p, true),
								new LineSegment(c1, true)
							};
							var geometry = new PathGeometry(new PathFigure[] {new PathFigure(c2, segments, true)});
							dc.DrawGeometry(SelectionBrush, selectionFillPen, geometry);
						}
						{
							var start = transformProvider.Transform(ApplyMath(SelectionEnd), 0);
							var end = t1.Y + (placement == TickBarPlacement.Bottom ? selectionHeight : -selectionHeight);
							var c1 = new Point(start.X, t1.Y);
							var c2 = new Point(start.X, end);
							// The sideways sign is the opposite of the start marker's, so the two
							// triangles lean toward each other.
							var p = new Point(start.X + (isDirectionReversed ? selectionHeight : -selectionHeight), end);
							var segments = new PathSegment[]
							{
								new LineSegment(p, true),
								new LineSegment(c1, true)
							};
							var geometry = new PathGeometry(new PathFigure[] {new PathFigure(c2, segments, true)});
							dc.DrawGeometry(SelectionBrush, selectionFillPen, geometry);
						}
					}
				}
				else
				{
					// The vertical branch mirrors the horizontal one with the axes swapped: values
					// run along Y and tick thickness along X.
					if (DoubleExtensions.GreaterThanOrCloseTo(reservedSpace, renderSize.Height))
						return;
					if (placement == TickBarPlacement.Left)
					{
						labelsOffset = -labelsOffset;
					}
					renderSize.Height -= reservedSpace;

					Rect plotBounds = new Rect(new Point(0, minimum), new Point(1, maximum));
					// Left placement is passed as the horizontal flip and a non-reversed direction
					// as the vertical flip. The ScaleProvider is applied to the vertical axis
					// here.
					TransformProvider transformProvider = m_lastTransformProvider = new TransformProvider(plotBounds, renderSize, placement == TickBarPlacement.Left, !isDirectionReversed, DalroVio.ScaleProvider.Default, ScaleProvider, new Vector(0, reservedSpace*0.5));
					TransformProvider plotTransformProvider = new TransformProvider(new Rect(new Point(0, actualMinimum), new Point(1, actualMaximum)), renderSize, placement == TickBarPlacement.Left, !isDirectionReversed, DalroVio.ScaleProvider.Default, ScaleProvider, new Vector(0, reservedSpace*0.5));

					if (majorFillPen.Brush == null && fillPen.Brush == null)
					{
						if (labeling == RulerLabeling.None || foreground == null) return;
					}

					var ticks = Ticks;

					// In this Rect, Bottom is the maximum. So t1 and t2 are the maximum end unless
					// the direction is reversed and the corners are swapped.
					var t1 = transformProvider.Transform(transformProvider.Bounds.BottomLeft);
					var t2 = transformProvider.Transform(transformProvider.Bounds.BottomRight);
					var t3 = transformProvider.Transform(transformProvider.Bounds.TopLeft);
					var t4 = transformProvider.Transform(transformProvider.Bounds.TopRight);

					if (isDirectionReversed)
					{
						var tmp = t1;
						t1 = t3;
						t3 = tmp;

						tmp = t2;
						t2 = t4;
						t4 = tmp;
					}

					if (CheckIsVisible(IsDirectionReversed ? minimum : maximum, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
					{
						if (majorFillPen.Brush != null)
						{
							dc.DrawLine(majorFillPen, t1, t2);
						}

						if (labeling != RulerLabeling.None && foreground != null)
						{
							double value = IsDirectionReversed ? minimum : maximum;
							value = ReverseMath(value);
							if (Negativize)
								value *= -1;
							var bounds = labelingProvider.Draw(t2.X + labelsOffset, t2.Y, value);
							// Labels here advance downward, so the bottom edge of this end label
							// starts the space taken.
							lastLabelEnd = bounds.Bottom + minimumLabelsSpacing;
						}
					}

					if (CheckIsVisible(IsDirectionReversed ? maximum : minimum, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
					{
						if (majorFillPen.Brush != null)
						{
							dc.DrawLine(majorFillPen, t3, t4);
						}

						if (labeling != RulerLabeling.None && foreground != null)
						{
							var value = IsDirectionReversed ? maximum : minimum;
							value = ReverseMath(value);
							if (Negativize)
								value *= -1;
							var bounds = labelingProvider.Draw(t4.X + labelsOffset, t4.Y, value);
							nextLabelStart = bounds.Top - minimumLabelsSpacing;
						}
					}

					if (snapsToDevicePixels)
					{
						xSnappingGuidelines.Add(t1.X);
						ySnappingGuidelines.Add(t1.Y - 0.5);
						xSnappingGuidelines.Add(t3.X);
						ySnappingGuidelines.Add(t3.Y - 0.5);

						// Guideline at the X position of the free end of the minor ticks.
						Point tickStart = transformProvider.Transform(printMajorTicks ? minorTicksStart : minorTicksEnd, 0);
						xSnappingGuidelines.Add(tickStart.X);
					}

					if (ticks != null && ticks.Count > 0)
					{
						// Iterates from the last tick to the first, so an ascending collection is
						// labelled in the same downward order that lastLabelEnd tracks.
						for (int i = ticks.Count - 1; i >= 0; i--)
						{
							var tick = ApplyMath(ticks[i]);
							if (DoubleExtensions.LessThanOrCloseTo(tick, minimum) || DoubleExtensions.GreaterThanOrCloseTo(tick, maximum))
								continue;

							if (!CheckIsVisible(tick, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
								continue;

							// Major status still counts from index 0 at the start of the
							// collection, even though the loop runs backward.
							var isMajor = majorTicksModulo > 0 ? (i + majorTicksOffset) % majorTicksModulo == 0 : false;

							Point ts;
							Point te;
							if (isMajor)
							{
								ts = transformProvider.Transform(0, tick);
								te = transformProvider.Transform(1, tick);
							
								if (majorFillPen.Brush != null)
								{
									dc.DrawLine(majorFillPen, ts, te);
								}
							}
							else
							{
								ts = transformProvider.Transform(minorTicksStart, tick);
								te = transformProvider.Transform(minorTicksEnd, tick);

								if (fillPen.Brush != null)
								{
									dc.DrawLine(fillPen, ts, te);
								}
							}

							if ((labeling == RulerLabeling.Both || (labeling == RulerLabeling.Major && isMajor) || (labeling == RulerLabeling.Minor && isMajor == false)) && foreground != null)
							{
								var value = ReverseMath(tick);
								if (Negativize)
									value *= -1;
								Rect bounds = labelingProvider.PretendDraw(te.X + labelsOffset, te.Y, value, out var label);

								if (hideOverlappingLabels==false || DoesNotOverlap(bounds.Top, bounds.Bottom, lastLabelEnd, nextLabelStart))
								{
									labelingProvider.FinalizeDraw(bounds, label);
									if (IsDirectionReversed)
										nextLabelStart = bounds.Top - minimumLabelsSpacing;
									else
										lastLabelEnd = bounds.Bottom + minimumLabelsSpacing;
								}
							}

							if (snapsToDevicePixels)
							{
								ySnappingGuidelines.Add(ts.Y - 0.5);
							}
						}
					}
					else if (tickFrequency > 0)
					{
						tickFrequency = plotTransformProvider.VerticalScaleProvider.AntiTransform(tickFrequency);
						int pass = sanitizeTickCount(plotTransformProvider.VerticalScaleProvider.GetCountFromPass(actualMinimum, actualMaximum, tickFrequency));

						if (pass > 1)
						{
							pass -= 1;
							// Visits indices pass-1 down to 1, which is the same set as the
							// horizontal branch in reverse order, so labels advance downward.
							for (int i = pass-1; i > 0; i--)
							{
								var isMajor = majorTicksModulo > 0 ? (i + majorTicksOffset) % majorTicksModulo == 0 : false;
								double tick = ApplyMath(plotTransformProvider.VerticalScaleProvider.GenerateValue(actualMinimum, i, tickFrequency));
							
								if (CheckIsVisible(tick, isVisibleRangeEnabled, visibleRangeStart, visibleRangeEnd))
								{
									Point ts;
									Point te;
									if (isMajor)
									{
										ts = transformProvider.Transform(0, tick);
										te = transformProvider.Transform(1, tick);
							
										if (majorFillPen.Brush != null)
										{
											dc.DrawLine(majorFillPen, ts, te);
										}
									}
									else
									{
										ts = transformProvider.Transform(minorTicksStart, tick);
										te = transformProvider.Transform(minorTicksEnd, tick);

										if (fillPen.Brush != null)
										{
											dc.DrawLine(fillPen, ts, te);
										}
									}

									if ((labeling == RulerLabeling.Both || (labeling == RulerLabeling.Major && isMajor) || (labeling == RulerLabeling.Minor && isMajor == false)) && foreground != null)
									{
										var value = ReverseMath(tick);
										if (Negativize)
											value *= -1;
										var bounds = labelingProvider.PretendDraw(te.X + labelsOffset, te.Y, value, out var label);
										if (hideOverlappingLabels==false || DoesNotOverlap(bounds.Top, bounds.Bottom, lastLabelEnd, nextLabelStart))
										{
											labelingProvider.FinalizeDraw(bounds, label);
											if (IsDirectionReversed)
												nextLabelStart = bounds.Top - minimumLabelsSpacing;
											else
												lastLabelEnd = bounds.Bottom + minimumLabelsSpacing;
										}
									}

									if (snapsToDevicePixels)
									{
										ySnappingGuidelines.Add(ts.Y - 0.5);
									}
								}
							}
						}
					}

					// Selection
					if (IsSelectionRangeEnabled)
					{
						// The selection markers extend along X by ratio times the bar width,
						// leftward for Left placement.
						var selectionWidth = ratio * renderSize.Width;
						{
							var start = transformProvider.Transform(0, ApplyMath(SelectionStart));
							var end = t1.X + (placement == TickBarPlacement.Left ? -selectionWidth : selectionWidth);
							var c1 = new Point(t1.X, start.Y);
							var c2 = new Point(end, start.Y);
							// The signs mirror the horizontal markers, so the triangles at
							// SelectionStart and SelectionEnd lean toward each other along Y.
							var p = new Point(end, start.Y + (isDirectionReversed ? selectionWidth : -selectionWidth));
							var segments = new PathSegment[]
							{
								new LineSegment(p, true),
								new LineSegment(c1, true)
							};
							var geometry = new PathGeometry(new PathFigure[] {new PathFigure(c2, segments, true)});
							dc.DrawGeometry(SelectionBrush, selectionFillPen, geometry);
						}
						{
							var start = transformProvider.Transform(0, ApplyMath(SelectionEnd));
							var end = t1.X + (placement == TickBarPlacement.Left ? -selectionWidth : selectionWidth);
							var c1 = new Point(t1.X, start.Y);
							var c2 = new Point(end, start.Y);
							var p = new Point(end, start.Y + (isDirectionReversed ? -selectionWidth : selectionWidth));
							var segments = new PathSegment[]
							{
								new LineSegment(p, true),
								new LineSegment(c1, true)
							};
							var geometry = new PathGeometry(new PathFigure[] {new PathFigure(c2, segments, true)});
							dc.DrawGeometry(SelectionBrush, selectionFillPen, geometry);
						}
					}
				}

				// Adds the far edges as guidelines, then hands both lists to WPF's visual
				// snapping.
				if (snapsToDevicePixels)
				{
					xSnappingGuidelines.Add(ActualWidth);
					ySnappingGuidelines.Add(ActualHeight);
					VisualXSnappingGuidelines = xSnappingGuidelines;
					VisualYSnappingGuidelines = ySnappingGuidelines;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Maps a raw value into the formula space used for layout. It is the identity when no
		/// formula is set.
		/// </summary>
		protected double ApplyMath(double value)
		{
			return MathematicalFormula?.Apply(value) ?? value;
		}

		/// <summary>
		/// Maps a formula-space value back to a raw value for label text, so labels show raw
		/// numbers while positions follow the formula.
		/// </summary>
		protected double ReverseMath(double value)
		{
			return MathematicalFormula?.Reverse(value) ?? value;
		}

		/// <summary>
		/// Both bounds are inclusive. With a range of 2..8, both 8 and 2 are visible and 8.1 is
		/// not. A start greater than the end hides every value while the range is enabled.
		/// </summary>
		private static bool CheckIsVisible(double value, bool isVisibleRangeEnabled, double minVisible, double maxVisible)
		{
			if (isVisibleRangeEnabled)
			{
				if (value < minVisible || value > maxVisible)
					return false;
			}
			return true;
		}

		/// <summary>
		/// True only when the span lies strictly between the limits. Values touching or close to a
		/// limit count as overlapping. For example, with limits 30 and 100, a span 30..50 is
		/// rejected and 31..60 is accepted.
		/// </summary>
		private static bool DoesNotOverlap(double start, double end, double minimum, double maximum)
		{
			return !(DoubleExtensions.LessThanOrCloseTo(start, minimum) ||
						DoubleExtensions.GreaterThanOrCloseTo(end, maximum));
		}

		#region IProvideChartInfo
		/// <summary>
		/// Maps a point through the formula-space transform from the last render, so the result is
		/// in ApplyMath space rather than raw values. Before any render the point is returned
		/// unchanged.
		/// </summary>
		public Point ToPlotSpace(Point relativeVisualPoint)
		{
			return m_lastTransformProvider?.AntiTransform(relativeVisualPoint) ?? relativeVisualPoint;
		}
		#endregion

		/// <summary>
		/// Formats and places labels in two steps. PretendDraw only measures, and FinalizeDraw
		/// paints, so OnRender can drop a label before anything reaches the DrawingContext.
		/// </summary>
		private class LabelingProvider
		{
			private readonly Brush m_Brush;
			private readonly System.Globalization.CultureInfo m_CultureInfo;
			private readonly DrawingContext m_DrawingContext;
			private readonly FlowDirection m_FlowDirection;
			private readonly double m_FontSize;
			private readonly string m_Format;
			private readonly IFormatProvider m_FormatProvider;
			private readonly Typeface m_Typeface;
			private Point m_RelativeCenter;

			public LabelingProvider(DrawingContext drawingContext, System.Globalization.CultureInfo cultureInfo, IFormatProvider formatProvider, string format, FlowDirection flowDirection, Typeface typeface, double fontSize, Brush brush, Point relativeCenter)
			{
				m_DrawingContext = drawingContext;
				m_CultureInfo = cultureInfo;
				m_FormatProvider = formatProvider;
				m_Format = format;
				m_FlowDirection = flowDirection;
				m_Typeface = typeface;
				m_FontSize = fontSize;
				m_Brush = brush;
				m_RelativeCenter = relativeCenter;
			}

			/// <summary>
			/// Measures and paints in one call, with no overlap check. OnRender uses it for the end
			/// labels.
			/// </summary>
			public Rect Draw(double x, double y, double value)
			{
				Rect bounds = PretendDraw(x, y, value, out var label);

				FinalizeDraw(bounds, label);

				return bounds;
			}

			public Rect PretendDraw(double x, double y, double value, out FormattedText label)
			{
				// The anchor is shifted by the relative centre times the label size. For example,
				// a 40x12 label with centre (0.5, 0) anchored at (100, 25) gets bounds (80, 25,
				// 40, 12).
				label = new FormattedText(string.Format(m_FormatProvider, m_Format, value), m_CultureInfo, m_FlowDirection, m_Typeface, m_FontSize, m_Brush);
				x -= m_RelativeCenter.X*label.Width;
				y -= m_RelativeCenter.Y*label.Height;
				return new Rect(x, y, label.Width, label.Height);
			}

			public void FinalizeDraw(Rect bounds, FormattedText label)
			{
				// For right-to-left flow, the text is drawn under a horizontal mirror centred on
				// the bounds' top-left corner. Pop undoes the PushTransform so later drawing is
				// not mirrored.
				if (m_FlowDirection == FlowDirection.RightToLeft)
				{
					m_DrawingContext.PushTransform(new ScaleTransform(-1, 1, bounds.Left, bounds.Top));
					m_DrawingContext.DrawText(label, new Point(bounds.Left, bounds.Top));
					m_DrawingContext.Pop();
				}
				else
				{
					m_DrawingContext.DrawText(label, new Point(bounds.Left, bounds.Top));
				}
			}
		}


		/// <summary>
		/// Maps plot values to pixels. Each axis goes through its ScaleProvider via ScaleHelper,
		/// then through a fill-view matrix built from the scaled bounds, and finally the offset is
		/// added. AntiTransform undoes these steps in reverse order.
		/// </summary>
		public class TransformProvider
		{
			private readonly Rect m_Bounds;
			private readonly ScaleProvider m_HorizontalScaleProvider;
			private readonly Vector m_Offset;
			private readonly MatrixTransform m_Transform;
			private readonly ScaleProvider m_VerticalScaleProvider;

			public ScaleProvider HorizontalScaleProvider => m_HorizontalScaleProvider;

			public ScaleProvider VerticalScaleProvider => m_VerticalScaleProvider;

			public Rect Bounds => m_Bounds;

			public TransformProvider(Rect bounds, Size size, bool isHorizontallyFlipped, bool isVerticallyFlipped, ScaleProvider horizontalScaleProvider, ScaleProvider verticalScaleProvider, Vector offset)
			{
				m_Bounds = bounds;
				// The matrix is built once from the bounds after scale-provider mapping, while
				// Bounds keeps the unmapped rectangle that callers pass corners from.
				var matrix = DalroVio.Graphics.Windows.Utilities.ComputeFillViewTransformMatrix(ScaleHelper.Transform(bounds, horizontalScaleProvider, verticalScaleProvider), size.Width, size.Height, isHorizontallyFlipped, isVerticallyFlipped);
				m_Transform = new MatrixTransform(matrix);
				m_HorizontalScaleProvider = horizontalScaleProvider;
				m_VerticalScaleProvider = verticalScaleProvider;
				m_Offset = offset;
			}

			public Point Transform(Point point)
			{
				return m_Transform.Transform(ScaleHelper.Transform(point, m_HorizontalScaleProvider, m_VerticalScaleProvider)) + m_Offset;
			}

			public Point Transform(double x, double y)
			{
				return m_Transform.Transform(ScaleHelper.Transform(x, y, m_HorizontalScaleProvider, m_VerticalScaleProvider)) + m_Offset;
			}

			public Point AntiTransform(Point point)
			{
				// Undoes Transform step by step in reverse: it subtracts the offset, applies the
				// inverse matrix, then reverses the scale-provider mapping.
				return ScaleHelper.AntiTransform(m_Transform.Inverse.Transform(point-m_Offset), m_HorizontalScaleProvider, m_VerticalScaleProvider);
			}
		}
	}
}
