namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using DalroVio.Controls;
	using DalroVio.Controls.AttachedProperties.TextBlock;
	using static DalroVio.Controls.AttachedBehaviours.UIElements.PanEvent;
	using DalroVio.Controls.Charting;
	using DalroVio.Extensions;
	using DalroVio.Windows;
	using Syncfusion.UI.Xaml.Grid;
	using TextBlock = System.Windows.Controls.TextBlock;
	using ViewModels;

	/// <summary>
	/// Interaction logic for Measurements.xaml
	/// </summary>
	public partial class Measurements
	{
		#region Fields
		/// <summary>
		/// Accepts an optional leading minus, digits, at most one dot or comma, and more digits.
		/// The whole pattern is optional, so an empty string or a lone "-" also matches, which lets
		/// the user clear the box or start typing a negative number.
		/// </summary>
		private readonly Regex m_numericRegex = new Regex(@"^-?(([0-9]+)(\.?|,?)([0-9]+)?)?$", RegexOptions.Compiled);
		private readonly Regex m_numericUnsignedIntRegex = new Regex(@"^[0-9]+$", RegexOptions.Compiled);
		/// <summary>
		/// Matches each prefix a user can reach while typing a time of up to four digits with an
		/// optional colon, such as "1", "12", "12:", "12:3" and "12:34". This is why partial input
		/// is not rejected while the user is still typing.
		/// </summary>
		private readonly Regex m_timeRegex = new Regex(@"^([0-9]:?|[0-1][0-9]:?|2[0-3]:?|[0-2][0-3]:?[0-5][0-9]|[0-1]?[0-9]:?[0-5][0-9]?|2[0-3]:?[0-5][0-9]?|[0-9]:?[0-5][0-9]|[0-2][0-3][0-5][0-9])$", RegexOptions.Compiled);

		/// <summary>
		/// Cached on first lookup by getChartInfoTooltip, because the control lives inside a
		/// DataTemplate and cannot be reached by name.
		/// </summary>
		private ChartInfoControl m_chartInfoTooltip;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Measurements"/> class.
		/// </summary>
		public Measurements()
		{
			InitializeComponent();

			// Subscribed here, not in Loaded, so a DataContext assigned before the control loads
			// still gets its PropertyChanged handler.
			DataContextChanged += Measurements_DataContextChanged;
			Loaded += Measurements_Loaded;
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// Handles the Loaded event of the Measurements control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void Measurements_Loaded(object sender, RoutedEventArgs e)
		{
			var dataContext = DataContext as ViewModels.Measurements;
			if (dataContext == null)
			{
				return;
			}

			// Sort columns are set up only once per view model. Reloading the view, for example
			// when switching tabs, keeps the user's existing sort.
			if (dataContext.SortColumnDescriptions != null)
			{
				return;
			}

			var columns = new Columns();
			// CursorValue changes with the mouse position, so it is left out of the sortable
			// columns.
			SDataGrid.Columns.Where(x => x.MappingName != "CursorValue").ForEach(x => columns.Add(x));

			dataContext.InitializeSortColumn(columns);
		}

		/// <summary>
		/// Handles the DataContextChanged event of the Measurements control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private void Measurements_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var oldModel = e.OldValue as ViewModels.Measurements;
			if (oldModel != null)
			{
				// Unhooks the previous model so that it does not keep this view alive or keep
				// driving its tooltip.
				oldModel.PropertyChanged -= dataContext_PropertyChanged;
			}

			var newModel = e.NewValue as ViewModels.Measurements;
			if (newModel != null)
			{
				newModel.PropertyChanged += dataContext_PropertyChanged;
			}
		}

		/// <summary>
		/// Handles the PropertyChanged event of the DataContext control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void dataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// The ruler tooltip holds the format provider captured when it was registered, so
				// it must be registered again when the provider changes.
				case "TimeTooltipFormatProvider":
				{
					updateRulerHorizontalTooltip();
					break;
				}
			}
		}


		/// <summary>
		/// Raises the <see cref="E:RemoveFromMeasurement_OnPreviewMouseLeftButtonDown"/> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
		private void RemoveFromMeasurement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			var contentControl = sender as ContentControl;
			if (contentControl == null)
			{
				return;
			}

			model.RemoveFromMeasurments(contentControl.DataContext as Models.MeasurementItem);
		}

		private void CheckIfCanShowCurves_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			var contentControl = sender as ContentControl;
			if (contentControl == null)
			{
				return;
			}

			// Marking the click handled stops the CheckBox from toggling, so a curve cannot be
			// shown when the model refuses it.
			e.Handled = !model.CanShowParameter((Models.MeasurementItem)contentControl.DataContext, true);
		}


		/// <summary>
		/// Handles the OnChanged event of the EvaluateTypeParameter control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void EvaluateTypeParameter_OnChecked(object sender, RoutedEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			model.EvaluateTypeParameter();
		}

		/// <summary>
		/// Raises the <see cref="E:PlotBoxVisibles_OnPanned" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PanEventArgs"/> instance containing the event data.</param>
		private void PlotBoxVisibles_OnPanned(object sender, PanEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// Pan deltas are sent as a percentage of the plot size, so the model does not depend
			// on pixels. For example, 50 px on a 400 px wide plot gives 12.5.
			double deltaX = e.DeltaX * 100 / PlotBoxVisibles.ActualWidth;
			double deltaY = e.DeltaY * 100 / PlotBoxVisibles.ActualHeight;

			model.OnGraphPanned(deltaX, deltaY);
		}

		/// <summary>
		/// Raises the <see cref="E:PlotBoxVisibles_OnPanStarted" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="eventargs">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void PlotBoxVisibles_OnPanStarted(object sender, RoutedEventArgs eventargs)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			model.OnGraphPanStarted();
		}

		/// <summary>
		/// Handles the OnMouseWheel event of the PlotBoxVisibles control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void PlotBoxVisibles_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// Get core values.
			var scalePoint = e.GetPosition(PlotBoxVisibles);
            // The zoom anchor is the cursor position as a percentage of the plot, where (0,0) is
            // the top-left corner.
            var scalePointPercent = new System.Windows.Point(scalePoint.X * 100 / PlotBoxVisibles.ActualWidth, scalePoint.Y * 100 / PlotBoxVisibles.ActualHeight);

			// One notch of a standard wheel reports 120, so each notch is a zoom step of 1.0.
			// Finer-resolution wheels give fractions of a step.
			model.OnGraphZoom(e.Delta / 120.0, scalePointPercent);
		}

		/// <summary>
		/// Handles the IsVisibleChanged event of the RulerHorizontal control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private void RulerHorizontal_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			updateRulerHorizontalTooltip();
		}

		/// <summary>
		/// Handles the OnLoaded event of the ChartInfoTooltip control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ChartInfoTooltip_OnLoaded(object sender, RoutedEventArgs e)
		{
			updateRulerHorizontalTooltip();
		}


		#region Left Param
		/// <summary>
		/// Handles the MouseWheel event of the LeftParamMinBorder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void LeftParamMinBorder_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// Anchoring at (0,0) keeps the axis end at that point fixed while the other end zooms.
			model.OnLeftParamZoom(e.Delta / 120.0, new System.Windows.Point(0, 0));
		}

		/// <summary>
		/// Handles the MouseWheel event of the LeftParamMaxBorder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void LeftParamMaxBorder_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// The delta is negated and anchored at (100,100), so scrolling the same way over the
			// opposite end moves that end in a matching direction.
			model.OnLeftParamZoom(-(e.Delta / 120.0), new System.Windows.Point(100, 100));
		}

		/// <summary>
		/// Handles the MouseWheel event of the LeftParamMiddleBorder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void LeftParam_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// Scrolling over the middle of the axis zooms around its centre.
			model.OnLeftParamZoom(e.Delta / 120.0, new System.Windows.Point(50, 50));
		}
		#endregion
		#region Right Param
		/// <summary>
		/// Handles the MouseWheel event of the RightParamMaxBorder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void RightParamMaxBorder_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			model.OnRightParamZoom(-(e.Delta / 120.0), new System.Windows.Point(100, 100));
		}

		/// <summary>
		/// Handles the MouseWheel event of the RightParamMinBorder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void RightParamMinBorder_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			model.OnRightParamZoom(e.Delta / 120.0, new System.Windows.Point(0, 0));
		}

		/// <summary>
		/// Handles the MouseWheel event of the RightParamMiddleBorder control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void RightParam_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			model.OnRightParamZoom(e.Delta / 120.0, new System.Windows.Point(50, 50));
		}
		#endregion

		#region Horizontal Param
		/// <summary>
		/// Handles the OnMouseWheelHorizontalMax event of the HorizontalParam control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void HorizontalParamMaxBorder_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// Unlike the value axes, this handler passes false as the third argument. The anchor
			// and sign are paired per border exactly as written, so change them together.
			model.OnHorizontalParamZoom(-(e.Delta / 120.0), new System.Windows.Point(0, 0), false);
		}

		/// <summary>
		/// Handles the OnMouseWheelHorizontalMin event of the HorizontalParam control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void HorizontalParamMinBorder_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			model.OnHorizontalParamZoom(e.Delta / 120.0, new System.Windows.Point(100, 100), false);
		}

		/// <summary>
		/// Handles the OnMouseWheelHorizontal event of the HorizontalParam control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseWheelEventArgs"/> instance containing the event data.</param>
		private void HorizontalParam_OnMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			model.OnHorizontalParamZoom(e.Delta / 120.0, new System.Windows.Point(50, 50), false);
		}


		/// <summary>
		/// Handles the PanEventHorizontal event of the HorizontalParam control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PanEventArgs"/> instance containing the event data.</param>
		private void HorizontalParam_OnPanned(object sender, PanEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// The horizontal axis pans only along X. The value is a percentage of the axis width.
			double deltaX = e.DeltaX * 100 / HorizontalParam.ActualWidth;

			model.OnHorizontalParamPanned(deltaX, false);
		}
		#endregion
		#region Right Param
		/// <summary>
		/// Handles the Panned event of the RightParam control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PanEventArgs"/> instance containing the event data.</param>
		private void RightParam_OnPanned(object sender, PanEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// The value axes pan only along Y, as a percentage of their own height rather than the
			// plot height.
			double deltaY = e.DeltaY * 100 / RightParam.ActualHeight;

			model.OnRightParamPanned(deltaY);
		}
		#endregion
		#region Left Param
		/// <summary>
		/// Handles the Panned event of the LeftParam control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PanEventArgs"/> instance containing the event data.</param>
		private void LeftParam_OnPanned(object sender, PanEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			double deltaY = e.DeltaY * 100 / LeftParam.ActualHeight;

			model.OnLeftParamPanned(deltaY);
		}
		#endregion

		/// <summary>
		/// Handles the MouseDown event of the TimeMin control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
		private void TimeMin_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			// The editable box starts from the current bound as formatted by the model, so
			// confirming it without changes gives back the same value.
			TimeMinSupport.Text = model.TimeFormatProvider.Format("", model.GraphBounds.Min,
				null);

			TimeMinSupport.Visibility = Visibility.Visible;
			// The TextBlock and TextBox share a Grid cell, and only one of them is visible at a
			// time.
			TimeMin.Visibility = Visibility.Collapsed;

			TimeMinSupport.Focus();

			// The caret goes to the end with nothing selected, so typing appends instead of
			// replacing the text.
			TimeMinSupport.SelectionStart = TimeMinSupport.Text.Length;
			TimeMinSupport.SelectionLength = 0;
		}

		/// <summary>
		/// Handles the LostFocus event of the TimeMinSupport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void TimeMinSupport_OnLostFocus(object sender, RoutedEventArgs e)
		{
			timeMinSupportToTimeMin();
		}

		/// <summary>
		/// Handles the PreviewKeyDown event of the TimeMinSupport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
		private void TimeMinSupport_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Enter commits the value. Letters are blocked here because PreviewTextInput does not
			// see every key route.
			if (e.Key == Key.Enter)
			{
				timeMinSupportToTimeMin();
				return;
			}

			// Filters strings
			if (e.Key >= Key.A && e.Key <= Key.Z)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Handles the MouseDown event of the TimeMax control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
		private void TimeMax_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			TimeMaxSupport.Text = model.TimeFormatProvider.Format("", model.GraphBounds.Max,
				null);

			TimeMaxSupport.Visibility = Visibility.Visible;
			TimeMax.Visibility = Visibility.Collapsed;

			TimeMaxSupport.Focus();

			TimeMaxSupport.SelectionStart = TimeMaxSupport.Text.Length;
			TimeMaxSupport.SelectionLength = 0;
		}

		/// <summary>
		/// Handles the LostFocus event of the TimeMaxSupport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void TimeMaxSupport_OnLostFocus(object sender, RoutedEventArgs e)
		{
			timeMaxSupportToTimeMin();
		}

		/// <summary>
		/// Handles the PreviewKeyDown event of the TimeMaxSupport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
		private void TimeMaxSupport_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				timeMaxSupportToTimeMin();
				return;
			}

			// Filters strings
			if (e.Key >= Key.A && e.Key <= Key.Z)
			{
				e.Handled = true;
			}
		}

		private void Measurements_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Clicking empty space moves focus to the UserControl. This makes an open time box
			// lose focus and aldalia its value.
			Measure.Focus();
		}

		private void Validate_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Filters strings
			if (e.Key >= Key.A && e.Key <= Key.Z)
			{
				e.Handled = true;
			}
		}

		private void PlotBoxVisibles_OnMouseMove(object sender, MouseEventArgs e)
		{
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			System.Windows.Point scalePoint = e.GetPosition(PlotBoxVisibles);
			System.Windows.Point scalePointPercent = new System.Windows.Point(scalePoint.X * 100 / PlotBoxVisibles.ActualWidth, scalePoint.Y * 100 / PlotBoxVisibles.ActualHeight);

			model.OnGraphMousePositionChanged(scalePointPercent);
		}

		/// <summary>
		/// Handles the PreviewTextInput event of the TimeSupport control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TextCompositionEventArgs"/> instance containing the event data.</param>
		private void TimeSupport_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// The candidate text is built as if the selection had already been replaced. The
			// selection is removed first so that CaretIndex points at the insertion point.
			var box = (TextBox)sender;
			// Save selected text
			string selectedText = box.SelectedText;
			// Remove selected text
			box.SelectedText = string.Empty;
			// Invalid text
			string text = box.Text.Insert(box.CaretIndex, e.Text);
			int iText;
			// If parsing fails, iText stays 0, so the three-digit colon rule below never fires for
			// that text.
			int.TryParse(text, out iText);

			// Stay in limits
			if (!m_timeRegex.IsMatch(text))
			{
				e.Handled = true;
				// On rejection the removed selection is put back, so the box looks unchanged.
				box.SelectedText = selectedText;
				return;
			}

			// Auto write the ':'.
			if (!text.Contains(":") && text.Length == 4)
			{
				// Four digits with no colon are split as HH:MM. For example, "1234" becomes
				// "12:34" and the caret moves to the end.
				box.Text = text.Insert(2, ":");
				box.CaretIndex = 5;
				e.Handled = true;
				return;
			}

			// Auto write the ':'.
			if (!text.Contains(":") && text.Length == 3 && iText > 235)
			{
				box.Text = text.Insert(1, ":");
				box.CaretIndex = 4;
				e.Handled = true;
			}
		}

		private void Numeric_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			Regex reg = m_numericUnsignedIntRegex;

			var box = (NumericEditor)sender;
			// Signs and decimal separators are allowed only for editors that accept negative
			// values and steps below 1. All other editors accept plain digits only.
			if (box.Minimum < 0 && box.SmallChange < 1)
			{
				reg = m_numericRegex;
			}

			string selectedText = box.SelectedText;
			// The selection is replaced the same way as for the time boxes. It is restored if the
			// result does not match.
			box.SelectedText = string.Empty;
			string text = box.Text.Insert(box.CaretIndex, e.Text);
			if (!reg.IsMatch(text))
			{
				e.Handled = true;
				box.SelectedText = selectedText;
			}
		}
		#endregion

		/// <summary>
		/// Header s the on sort column.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
		private void Header_OnSortColumn(object sender, MouseButtonEventArgs e)
		{
			var model = DataContext as ViewModels.HealthPlusModel;
			if (model == null)
			{
				return;
			}

			var headerCell = sender as GridHeaderCellControl;
			if (headerCell == null)
			{
				return;
			}

			model.SortColumn(DinamicTextBlock.GetSecondaryText(headerCell.Column));
		}

		/// <summary>
		/// Gets the chart information tooltip.
		/// </summary>
		/// <returns></returns>
		private ChartInfoControl getChartInfoTooltip()
		{
			// The search runs again on every call until it succeeds, because the templated control
			// may not exist yet.
			return m_chartInfoTooltip ?? (m_chartInfoTooltip = PlotBoxVisibles.FindChild<ChartInfoControl>(x => x.Name == "ChartInfoTooltip"));
		}

		/// <summary>
		/// Times the maximum support to time minimum.
		/// </summary>
		private void timeMaxSupportToTimeMin()
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			string format = model.TimeFormatProvider.FormatDate;

			DateTime dateTime;
			// Text that does not parse is dropped and the bound stays unchanged. The box is still
			// closed, so the last valid value is shown.
			if (DateTime.TryParseExact(TimeMaxSupport.Text, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
			{
				// The bound is set from text, re-formatted with the same format, so FormatBack
				// gets the normalised form of what the user typed.
				model.GraphBounds.Max = model.TimeFormatProvider.FormatBack(dateTime.ToString(format));
			}

			TimeMax.Visibility = Visibility.Visible;
			TimeMaxSupport.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Times the minimum support to time minimum.
		/// </summary>
		private void timeMinSupportToTimeMin()
		{
			// check the DataContext.
			var model = DataContext as ViewModels.Measurements;
			if (model == null)
			{
				return;
			}

			string format = model.TimeFormatProvider.FormatDate;

			DateTime dateTime;
			if (DateTime.TryParseExact(TimeMinSupport.Text, format, CultureInfo.CurrentCulture, DateTimeStyles.None,
				out dateTime))
			{
				model.GraphBounds.Min = model.TimeFormatProvider.FormatBack(dateTime.ToString(format));
			}
			

			TimeMin.Visibility = Visibility.Visible;
			TimeMinSupport.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Updates the ruler horizontal tooltip.
		/// </summary>
		private void updateRulerHorizontalTooltip()
		{
			Action action = () =>
			{
				ChartInfoControl chartInfoControl = getChartInfoTooltip();
				if (chartInfoControl == null)
				{
					return;
				}

				if (RulerHorizontal.IsVisible)
				{
					var psX = DataContext as ViewModels.Measurements;
					if (psX != null)
					{
						// "{{X}}" is the placeholder passed to the chart info control for the X
						// value. The current TimeTooltipFormatProvider formats that value.
						chartInfoControl.RegisterChartInfoProvider(RulerHorizontal, "{{X}}", 1, psX.TimeTooltipFormatProvider);
					}
				}
				else
				{
					chartInfoControl.UnregisterChartInfoProvider(RulerHorizontal);
				}
			};

			// check whether he is the right thread
			// this can happen if this method is called on the UI thread during loading of UI elements
			if (Dispatcher.Thread == System.Threading.Thread.CurrentThread)
			{
				action();
			}
			else
			{
				Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background);
			}


		}
	}
}
