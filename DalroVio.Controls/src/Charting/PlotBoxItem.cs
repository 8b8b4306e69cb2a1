/*
 * Adds or removes a PlotAdorner on the Plot2D inside a selectable list item, and raises the item
 * above its siblings while it is selected. Selection changes and changes to the plot's attached
 * ShowAdorner value both apply the same rule to decide whether the adorner is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using DalroVio.Graphics.Windows;
using DalroVio.Windows;

namespace DalroVio.Controls.Charting
{
	public class PlotBoxItem : ListBoxItem
	{
		/// <summary>
		/// ZIndex the item had before selection raised it. It is saved and restored only when
		/// ZIndex is not data-bound.
		/// </summary>
		private int m_PreviousZIndex;

		static PlotBoxItem()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(PlotBoxItem), new FrameworkPropertyMetadata(typeof(PlotBoxItem)));
		}

		/// <summary>
		/// Attached to a Plot2D. The default, Selected, ties the adorner to the item's selection,
		/// while Always and Never override that.
		/// </summary>
		public static readonly DependencyProperty ShowAdornerProperty =
			DependencyProperty.RegisterAttached("ShowAdorner", typeof(ShowAdorner), typeof(PlotBoxItem), new UIPropertyMetadata(ShowAdorner.Selected, OnShowAdornerPropertyChanged));
		[AttachedPropertyBrowsableForType(typeof(Plot2D))]
		public static ShowAdorner GetShowAdorner(Plot2D plot)
		{
			return (ShowAdorner)plot.GetValue(ShowAdornerProperty);
		}
		public static void SetShowAdorner(Plot2D plot, ShowAdorner value)
		{
			plot.SetValue(ShowAdornerProperty, value);
		}
		private static void OnShowAdornerPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			Plot2D plot = obj as Plot2D;
			if (plot != null)
			{
				// e.NewValue is the value just set. Never removes the adorner at once; otherwise
				// the adorner is added when the enclosing item is selected or the value is Always.
				ShowAdorner oldValue = (ShowAdorner)e.NewValue;
				if (oldValue == ShowAdorner.Never)
				{
					PlotAdorner.RemoveAdorner(plot);
					return;
				}

				PlotBoxItem boxItem = VisualTreeHelper.FindParent<PlotBoxItem>(plot);
				if (boxItem != null)
				{
					if (boxItem.IsSelected || oldValue == ShowAdorner.Always)
					{
						boxItem.Adorn(plot);
					}
				}
			}
		}

		protected override void OnSelected(RoutedEventArgs e)
		{
			base.OnSelected(e);
			Plot2D plot = VisualTreeHelper.FindChild<Plot2D>(this);
			if (plot != null)
			{
				// Setting a local ZIndex would replace a binding, so the item is raised to
				// Int32.MaxValue only when ZIndex is not bound.
				if (!BindingOperations.IsDataBound(this, Panel.ZIndexProperty))
				{
					m_PreviousZIndex = Panel.GetZIndex(this);
					Panel.SetZIndex(this, Int32.MaxValue);
				}
				if (GetShowAdorner(plot) != ShowAdorner.Never && IsEnabled && plot.IsEnabled)
				{
					Adorn(plot);
				}
			}
		}
		protected override void OnUnselected(RoutedEventArgs e)
		{
			base.OnUnselected(e);
			Plot2D plot = VisualTreeHelper.FindChild<Plot2D>(this);
			if (plot != null)
			{
				if (!BindingOperations.IsDataBound(this, Panel.ZIndexProperty))
				{
					Panel.SetZIndex(this, m_PreviousZIndex);
				}
				// Only Selected ties the adorner to selection, so with Always the adorner stays
				// after the item is unselected.
				if (GetShowAdorner(plot) == ShowAdorner.Selected)
				{
					Unadorn(plot);
				}
			}
		}

		private PlotAdorner Adorn(Plot2D plot)
		{
			PlotAdorner adorner = PlotAdorner.AddAdorner(plot, GetAdornerLayer());
			// AddAdorner may return null; otherwise the new adorner starts with the plot's current
			// Visibility.
			if (adorner != null)
			{
				adorner.Visibility = plot.Visibility;
			}
			return adorner;
		}
		private void Unadorn(Plot2D plot)
		{
			PlotAdorner.RemoveAdorner(plot);
		}

		private AdornerLayer GetAdornerLayer()
		{
			return AdornerLayer.GetAdornerLayer(this);
		}
	}
}
