/*
 * Declares four attached properties owned by DynamicFilterTable that any DependencyObject can
 * carry: a minimum height, a minimum width, placeholder text and a horizontal alignment. The
 * static Get and Set pairs wrap GetValue and SetValue so XAML can set and read these values on
 * elements. The metadata has no change callbacks, so the shown code only stores and returns the
 * values and does not react when they change.
 */
using System.Windows;

namespace DalroVio.Controls.AttachedProperties
{
	public class DynamicFilterTable
	{
		/// <summary>
		/// The default is double.MinValue, so an element with no value set reads the most negative
		/// double rather than 0.
		/// </summary>
		public static readonly DependencyProperty MinHeightProperty = 
			DependencyProperty.RegisterAttached("MinHeight", 
                typeof(double), typeof(DynamicFilterTable), new PropertyMetadata(double.MinValue));

		public static readonly DependencyProperty MinWidthProperty = 
			DependencyProperty.RegisterAttached("MinWidth", typeof(double), typeof(DynamicFilterTable), new PropertyMetadata(double.MinValue));

		/// <summary>
		/// An element with no value set reads an empty string, never null, unless null is set
		/// explicitly.
		/// </summary>
		public static readonly DependencyProperty PlaceholderProperty = 
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(DynamicFilterTable), new PropertyMetadata(string.Empty));

		/// <summary>
		/// An element with no value set reads Stretch.
		/// </summary>
		public static readonly DependencyProperty HorizontalAlignmentProperty =
			DependencyProperty.RegisterAttached("HorizontalAlignment", typeof(HorizontalAlignment), typeof(DynamicFilterTable), new PropertyMetadata(HorizontalAlignment.Stretch));



		public static double GetMinHeight(DependencyObject element)
		{
            // The boxed value is unboxed straight to double, so the stored value must be a double;
            // the registered type already requires this.
            return (double)element.GetValue(MinHeightProperty);
		}

        public static double GetMinWidth(DependencyObject element)
		{
			return (double)element.GetValue(MinWidthProperty);
		}

		public static string GetPlaceholder(DependencyObject element)
		{
			return (string)element.GetValue(PlaceholderProperty);
		}


		public static void SetMinHeight(DependencyObject element, double value)
		{
			element.SetValue(MinHeightProperty, value);
		}

        public static void SetMinWidth(DependencyObject element, double value)
		{
			element.SetValue(MinWidthProperty, value);
		}

		public static void SetPlaceholder(DependencyObject element, string value)
		{
			element.SetValue(PlaceholderProperty, value);
		}

		public static void SetHorizontalAlignment(DependencyObject element, HorizontalAlignment value)
		{
			element.SetValue(HorizontalAlignmentProperty, value);
		}


		public static HorizontalAlignment GetHorizontalAlignment(DependencyObject element)
		{
			return (HorizontalAlignment)element.GetValue(HorizontalAlignmentProperty);
		}
	}
}
