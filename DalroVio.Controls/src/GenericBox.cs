/*
 * A GroupBox with one extra dependency property, CornerRadius, for its style to bind to; the
 * static constructor gives the control its own default style key.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls;

public class GenericBox : GroupBox
{
	/// <summary>
	/// AffectsRender makes every change trigger a redraw; the default CornerRadius is zero on all
	/// four corners.
	/// </summary>
	public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(System.Windows.CornerRadius), typeof(GenericBox), new FrameworkPropertyMetadata(default(System.Windows.CornerRadius), FrameworkPropertyMetadataOptions.AffectsRender));

	public System.Windows.CornerRadius CornerRadius
	{
		get
		{
			return (System.Windows.CornerRadius)GetValue(CornerRadiusProperty);
		}
		set
		{
			SetValue(CornerRadiusProperty, value);
		}
	}

	static GenericBox()
	{
		System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GenericBox), new FrameworkPropertyMetadata(typeof(GenericBox)));
	}
}
