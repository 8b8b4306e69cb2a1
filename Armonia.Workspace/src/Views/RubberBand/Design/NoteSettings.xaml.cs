/*
 * Code-behind for a note styling panel that turns button clicks into property changes on its
 * design NoteSettings view model. The alignment and rotation handlers write fixed values through a
 * reference cached when the control loads. The font, shape and line handlers re-read DataContext
 * and take their value from the clicked element's own DataContext or Tag. Picking a font family
 * also checks the selected weight against the weights that family offers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.ViewModels.RubberBand.Design;
using DalroVio.Controls;
using DalroVio.Entities.Enums;
using Armonia.Workspace.Views.Converters;

namespace Armonia.Workspace.Views.RubberBand.Design
{
  /// <summary>
  /// Logica di interazione per NoteSettings.xaml
  /// </summary>
  public partial class NoteSettings : UserControl
	{
		#region fields

		private global::Armonia.Workspace.ViewModels.RubberBand.Design.NoteSettings 
      m_context;

		#endregion fields

		#region constructor(s)

		public NoteSettings()
		{
			InitializeComponent();

			Loaded += NoteSettings_Loaded;
		}

		#endregion constructor(s)

		#region method(s)

		private void NoteSettings_Loaded(
			object sender, RoutedEventArgs e)
		{
			// The cast gives null when DataContext is not the design NoteSettings view model, and
			// the alignment and rotation handlers below use this cached reference without
			// re-reading DataContext.
			m_context = DataContext as
				global::Armonia.Workspace.ViewModels.RubberBand.Design.NoteSettings;
		}

		private void LeftTextAlignment_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.SelectedHorizontalAlignment = HorizontalAlignment.Left;
		}

		private void CenterTextAlignment_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.SelectedHorizontalAlignment = HorizontalAlignment.Center;
		}

		private void RightTextAlignment_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.SelectedHorizontalAlignment = HorizontalAlignment.Right;
		}

		private void Rotate270Text_OnClick(
			object sender, RoutedEventArgs e)
		{
			// These three handlers only ever set the angle to 0, 90 or 270 degrees.
			m_context.TextRotateAngle = 270;
		}

		private void Rotate0Text_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.TextRotateAngle = 0;
		}

		private void Rotate90Text_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.TextRotateAngle = 90;
		}

		private void VerticalAlignmentBottom_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.SelectedVerticalAlignment = VerticalAlignment.Bottom;
		}

		private void VerticalAlignmentCenter_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.SelectedVerticalAlignment = VerticalAlignment.Center;
		}

		private void VerticalAlignmentTop_OnClick(
			object sender, RoutedEventArgs e)
		{
			m_context.SelectedVerticalAlignment = VerticalAlignment.Top;
		}

		private void NoteSettings_OnMouseLeftButtonDown(
			object sender, MouseButtonEventArgs e)
		{
			// This calls Focus on the element reached through the name UserControl, so a left
			// click on the panel asks for keyboard focus to move there.
			UserControl.Focus();
		}

		private void FontWeight_OnClick(object sender, RoutedEventArgs e)
		{
			if (!(DataContext is global::Armonia.Workspace.ViewModels.RubberBand.Design.NoteSettings noteSetting))
				return;

			if (!(sender is FrameworkElement btn))
				return;

			// The clicked element's DataContext must hold a boxed FontWeight, such as an item from
			// a list of weights, or the unboxing cast throws.
			var fontWeight = (FontWeight)btn.DataContext;
			noteSetting.SelectedFontWeight = fontWeight;
		}

		private void FontFamily_OnClick( object sender, RoutedEventArgs e)
		{
			if (!(DataContext is global::Armonia.Workspace.ViewModels.RubberBand.Design.NoteSettings noteSetting))
				return;

			if (!(sender is FrameworkElement btn))
				return;

			// Because of the as cast, SelectedFontFamily becomes null when the clicked item is not
			// a FontFamily.
			noteSetting.SelectedFontFamily = btn.DataContext as System.Windows.Media.FontFamily;

			// The shared converter instance maps the family to the weights it offers, and any
			// result that is not an IList of FontWeight ends the handler.
			var fontWeights = FontFamilyToFontWeightConverter.Default.Convert(noteSetting.SelectedFontFamily, null, null,
				System.Globalization.CultureInfo.CurrentCulture) as System.Collections.Generic.IList<FontWeight>;

			if (fontWeights == null) 
        return;

			// For example, if Bold was selected and the new family offers only Normal and Light,
			// the selected weight is reset to Normal, the first entry; an unset weight is filled
			// in the same way.
			if (!noteSetting.SelectedFontWeight.HasValue ||
			    !fontWeights.Contains(noteSetting.SelectedFontWeight.Value))
			{
				// Set SelectedFontWeight to new value
				// Can select the "first" as a default selected
				noteSetting.SelectedFontWeight = fontWeights.First();
			}
		}

		private void ShapeType_OnClick(object sender, RoutedEventArgs e)
		{
			if (!(DataContext is global::Armonia.Workspace.ViewModels.RubberBand.Design.NoteSettings noteSetting))
				return;

			if (!(sender is FrameworkElement btn))
				return;

			noteSetting.ShapeType = (ShapeType)btn.DataContext;

		}

		private void Line_OnClick(object sender, RoutedEventArgs e)
		{
			if (!(DataContext is global::Armonia.Workspace.ViewModels.RubberBand.Design.NoteSettings noteSetting))
				return;

			if (!(sender is FrameworkElement btn))
				return;

			// Only these four tag strings change LineDashType, and any other tag leaves the
			// current dash type as it was.
			if (btn.Tag.ToString() == "line")
				noteSetting.LineDashType = "line";

			if (btn.Tag.ToString() == "lineSmall")
				noteSetting.LineDashType = "lineSmall";

			if (btn.Tag.ToString() == "lineMed")
				noteSetting.LineDashType = "lineMed";

			if (btn.Tag.ToString() == "lineLarge")
				noteSetting.LineDashType = "lineLarge";

		}

		#endregion method(s)
	}
}
