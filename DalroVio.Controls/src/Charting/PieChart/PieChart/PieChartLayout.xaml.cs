/*
 * Code-behind for a pie chart control that exposes its settings as dependency properties, with a
 * few plain properties forwarded straight to PiePlotterElement. When loaded, and unless
 * OverrideMainValue is set, it sums Value and SavedValue over a DataContext that is an
 * IList<AssetClass> into PrimaryValueDisplayed and SavedValueDisplayed. It then subscribes to each
 * item's PropertyChanged to keep those sums current, and unloading drops the subscriptions. Slice
 * clicks from the plotter are re-raised as OnChartPiePieceClicked. ColorSelector and
 * PlottedProperty are inherited attached properties, so descendant elements see the values set on
 * this control.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Charting.PieChart.Data;
using DalroVio.Extensions;

namespace DalroVio.Controls.Charting.PieChart.PieChart
{
	public partial class PieChartLayout
	{
		public static readonly DependencyProperty CenterControlProperty     = DependencyProperty.Register("CenterControl", typeof(FrameworkElement), typeof(PieChartLayout), new PropertyMetadata(null));
		public static readonly DependencyProperty ChartSizeProperty         = DependencyProperty.Register("ChartSize", typeof(Double), typeof(PieChartLayout), new PropertyMetadata((Double) 0));
		/// <summary>
		/// Attached with Inherits, so every descendant reads this selector unless it sets its own
		/// value.
		/// </summary>
		public static readonly DependencyProperty ColorSelectorProperty     = DependencyProperty.RegisterAttached("ColorSelectorProperty", typeof(IColorSelector), typeof(PieChartLayout), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
		public static readonly DependencyProperty HideLegendFilterProperty  = DependencyProperty.Register("HideLegendFilter", typeof(Boolean), typeof(PieChartLayout), new PropertyMetadata(false));
		public static readonly DependencyProperty HideSavedPrimaryValueProperty = DependencyProperty.Register("HideSavedPrimaryValue", typeof(Boolean), typeof(PieChartLayout), new PropertyMetadata(false));
		public static readonly DependencyProperty HoleSizeChartProperty     = DependencyProperty.Register("HoleSizeChart", typeof(Double), typeof(PieChartLayout), new PropertyMetadata((Double) 0));
		public static readonly DependencyProperty IsAnomalyProperty         = DependencyProperty.Register("IsAnomaly", typeof(Boolean), typeof(PieChartLayout), new PropertyMetadata(false));
		public static readonly DependencyProperty IsSavedReferenceProperty  = DependencyProperty.Register("IsSavedReference", typeof(Boolean), typeof(PieChartLayout), new PropertyMetadata(false));
		public static readonly DependencyProperty LegendMarginProperty      = DependencyProperty.Register("LegendMargin", typeof(Thickness), typeof(PieChartLayout), new PropertyMetadata(new Thickness()));
		public static readonly DependencyProperty LegendWidthProperty       = DependencyProperty.Register("LegendWidth", typeof(Double), typeof(PieChartLayout), new PropertyMetadata((Double) 0));
		public static readonly DependencyProperty OnPieChartClickProperty   = DependencyProperty.Register("OnPieChartClick", typeof(Action<AssetClass>), typeof(PieChartLayout), new PropertyMetadata(null));
		public static readonly DependencyProperty OverallFilterActiveProperty = DependencyProperty.Register("OverallFilterActive", typeof(Boolean), typeof(PieChartLayout), new PropertyMetadata(false));
		public static readonly DependencyProperty OverrideMainValueProperty = DependencyProperty.Register("OverrideMainValue", typeof(Boolean), typeof(PieChartLayout), new PropertyMetadata(false));
		/// <summary>
		/// Inherited like ColorSelector, and it defaults to the empty string, which names no
		/// property until it is set.
		/// </summary>
		public static readonly DependencyProperty PlottedPropertyProperty   = DependencyProperty.RegisterAttached("PlottedProperty",
		                                                                                                           typeof(string),
		                                                                                                           typeof(PieChartLayout),
		                                                                                                           new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.Inherits));
		/// <summary>
		/// The default format "{0}" shows the value as is, and AffectsRender makes a change
		/// re-render the control.
		/// </summary>
		public static readonly DependencyProperty PrimaryDisplayedValueFormatProperty = DependencyProperty.Register("PrimaryDisplayedValueFormat",
		                                                                                                            typeof(String),
		                                                                                                            typeof(PieChartLayout),
		                                                                                                            new FrameworkPropertyMetadata("{0}", FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty PrimaryValueDisplayedProperty = DependencyProperty.Register("PrimaryValueDisplayed", typeof(Double), typeof(PieChartLayout), new PropertyMetadata((Double) 0));
		public static readonly DependencyProperty SavedValueDisplayedProperty = DependencyProperty.Register("SavedValueDisplayed", typeof(Double), typeof(PieChartLayout), new PropertyMetadata((Double) 0));
		public static readonly DependencyProperty TextStyleInsideChartProperty = DependencyProperty.Register("TextStyleInsideChart", typeof(Style), typeof(PieChartLayout), new PropertyMetadata(null));
		public static readonly DependencyProperty TextStyleSavedValueInsideChartProperty = DependencyProperty.Register("TextStyleSavedValueInsideChart", typeof(Style), typeof(PieChartLayout), new PropertyMetadata(null));

		/// <summary>
		/// Handlers are attached once here, while item subscriptions are made in Loaded and
		/// Unloaded because those can fire repeatedly as the control enters and leaves the tree.
		/// </summary>
		public PieChartLayout()
		{
			InitializeComponent();
			PiePlotterElement.ChartElementClicked += PiePlotterOnChartElementClicked;
			Loaded                                += PieChartLayout_Loaded;
			Unloaded                              += PieChartLayout_Unloaded;
		}

		/// <summary>
		/// Carries the clicked slice's AssetClass, with this control as sender instead of the
		/// plotter.
		/// </summary>
		public event EventHandler<AssetClass> OnChartPiePieceClicked;

		public bool HideLegendFilter
		{
			get { return (Boolean) GetValue(HideLegendFilterProperty); }
			set { SetValue(HideLegendFilterProperty, value); }
		}

		public string PrimaryDisplayedValueFormat
		{
			get { return (String) GetValue(PrimaryDisplayedValueFormatProperty); }
			set { SetValue(PrimaryDisplayedValueFormatProperty, value); }
		}

		public Style TextStyleInsideChart
		{
			get => (Style) GetValue(TextStyleInsideChartProperty);
			set => SetValue(TextStyleInsideChartProperty, value);
		}

		public Style TextStyleSavedValueInsideChart
		{
			get => (Style) GetValue(TextStyleSavedValueInsideChartProperty);
			set => SetValue(TextStyleSavedValueInsideChartProperty, value);
		}

		public bool OverallFilterActive
		{
			get { return (Boolean) GetValue(OverallFilterActiveProperty); }
			set { SetValue(OverallFilterActiveProperty, value); }
		}

		public double HoleSizeChart
		{
			get { return (Double) GetValue(HoleSizeChartProperty); }
			set { SetValue(HoleSizeChartProperty, value); }
		}

		public Action<AssetClass> OnPieChartClick
		{
			get { return (Action<AssetClass>) GetValue(OnPieChartClickProperty); }
			set { SetValue(OnPieChartClickProperty, value); }
		}

		public double LegendWidth
		{
			get { return (Double) GetValue(LegendWidthProperty); }
			set { SetValue(LegendWidthProperty, value); }
		}

		public Thickness LegendMargin
		{
			get { return (Thickness) GetValue(LegendMarginProperty); }
			set { SetValue(LegendMarginProperty, value); }
		}

		public Boolean IsSavedReference
		{
			get { return (Boolean) GetValue(IsSavedReferenceProperty); }
			set { SetValue(IsSavedReferenceProperty, value); }
		}

		public Double PrimaryValueDisplayed
		{
			get { return (Double) GetValue(PrimaryValueDisplayedProperty); }
			set { SetValue(PrimaryValueDisplayedProperty, value); }
		}

		public Double SavedValueDisplayed
		{
			get { return (Double) GetValue(SavedValueDisplayedProperty); }
			set { SetValue(SavedValueDisplayedProperty, value); }
		}

		public Boolean HideSavedPrimaryValue
		{
			get { return (Boolean) GetValue(HideSavedPrimaryValueProperty); }
			set { SetValue(HideSavedPrimaryValueProperty, value); }
		}

		public double ChartSize
		{
			get { return (Double) GetValue(ChartSizeProperty); }
			set { SetValue(ChartSizeProperty, value); }
		}

		public string PlottedProperty
		{
			get { return GetPlottedProperty(this); }
			set { SetPlottedProperty(this, value); }
		}

		public IColorSelector ColorSelector
		{
			get { return GetColorSelector(this); }
			set { SetColorSelector(this, value); }
		}

		public FrameworkElement CenterControl
		{
			get { return (FrameworkElement) GetValue(CenterControlProperty); }
			set { SetValue(CenterControlProperty, value); }
		}

		/// <summary>
		/// EnableClickOnChart, ToolTipVisibility and PushOutEnabled are not dependency properties,
		/// so they cannot be binding targets, and they read and write the plotter directly.
		/// </summary>
		public Boolean EnableClickOnChart
		{
			get { return PiePlotterElement.EnableClickOnChart; }
			set { PiePlotterElement.EnableClickOnChart = value; }
		}

		public Boolean ToolTipVisibility
		{
			get { return PiePlotterElement.ShowToolTip; }
			set { PiePlotterElement.ShowToolTip = value; }
		}

		public Boolean PushOutEnabled
		{
			get { return PiePlotterElement.PushOutEnabled; }
			set { PiePlotterElement.PushOutEnabled = value; }
		}

		public Boolean OverrideMainValue
		{
			get { return (Boolean) GetValue(OverrideMainValueProperty); }
			set { SetValue(OverrideMainValueProperty, value); }
		}
		public Boolean IsAnomaly
		{
			get { return (Boolean) GetValue(IsAnomalyProperty); }
			set { SetValue(IsAnomalyProperty, value); }
		}

		/// <summary>
		/// Snapshot of the items subscribed to at load, kept so Unloaded detaches from exactly
		/// those items even if DataContext has changed since. It is null while nothing is
		/// subscribed.
		/// </summary>
		private List<AssetClass> _watchedItems;

		private void PieChartLayout_Unloaded(object sender, RoutedEventArgs e)
		{
			_watchedItems?.ForEach(x => x.PropertyChanged -= XOnPropertyChanged);
			_watchedItems = null;
		}

		private void PieChartLayout_Loaded(object sender, RoutedEventArgs e)
		{
			// Clearing first stops a second Loaded without an Unloaded in between from subscribing
			// every item twice.
			PieChartLayout_Unloaded(sender, e);
			// The hole size is copied once per load, so later changes to HoleSizeChart reach the
			// plotter only on the next Loaded.
			PiePlotterElement.HoleSize = HoleSizeChart;
			// With OverrideMainValue set, both displayed values are left to whoever sets them, and
			// no items are watched.
			if (!OverrideMainValue)
			{
				var dataCtx = DataContext as IList<AssetClass>;
				// A DataContext that is not an IList<AssetClass> leaves both displayed values
				// untouched and watches nothing.
				if (dataCtx is null) return;

				PrimaryValueDisplayed = evaluateValueDisplayed(false);
				SavedValueDisplayed = evaluateValueDisplayed(true);

				// Items added to the list later are not subscribed, and adding or removing items
				// does not recompute the sums. Only a watched item's change or the next load does
				// that.
				_watchedItems = new List<AssetClass>(dataCtx);
				_watchedItems.ForEach(x => x.PropertyChanged += XOnPropertyChanged);
			}
		}

		private void XOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Each change recomputes the matching sum over the whole current DataContext, not just
			// the sender, and other property names are ignored.
			if (e.PropertyName == nameof(AssetClass.Value))
				PrimaryValueDisplayed = evaluateValueDisplayed(false);

			if (e.PropertyName == nameof(AssetClass.SavedValue))
				SavedValueDisplayed = evaluateValueDisplayed(true);
		}

		private void PiePlotterOnChartElementClicked(object sender, AssetClass e) => OnChartPiePieceClicked?.Invoke(this, e);

		/// <summary>
		/// Sums SavedValue when secondValue is true and Value otherwise, so items with Value 10, 20
		/// and 5 give 35. The result is 0 for an empty list or a DataContext that is not an
		/// IList&lt;AssetClass&gt;.
		/// </summary>
		private double evaluateValueDisplayed(Boolean secondValue)
		{
			var dataCtx = DataContext as IList<AssetClass>;
			if (dataCtx is null) return 0;

			double value = 0;
			foreach (var asset in dataCtx)
				value += secondValue ? asset.SavedValue : asset.Value;

			return value;
		}

		/// <summary>
		/// Static accessors for the two attached properties, which the instance ColorSelector and
		/// PlottedProperty properties call with this control.
		/// </summary>
		public static IColorSelector GetColorSelector(UIElement element) { return (IColorSelector)element.GetValue(ColorSelectorProperty); }

		public static string GetPlottedProperty(UIElement element) { return (string) element.GetValue(PlottedPropertyProperty); }

		public static void SetColorSelector(UIElement element, IColorSelector value) { element.SetValue(ColorSelectorProperty, value); }

		public static void SetPlottedProperty(UIElement element, string value) { element.SetValue(PlottedPropertyProperty, value); }
	}
}
