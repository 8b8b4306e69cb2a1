/*
 * A ToggleButton subclass that only adds appearance dependency properties for its style: brushes
 * for the checked, hover and outer-border states, two images with sizes and margins, checked and
 * unchecked angles and opacities, a disabled opacity and a toggle type. It has no event handling
 * or state of its own. The static constructor points the default style key at this type. As a
 * result, the theme style for FlatToggleButton, not the plain ToggleButton one, supplies the
 * template that uses these values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DalroVio.Controls.Enums;

namespace DalroVio.Controls;

public class FlatToggleButton : ToggleButton
{
	/// <summary>
	/// Null by default, like every brush property here, so a style or caller must supply a value
	/// for it to show.
	/// </summary>
	public static readonly DependencyProperty BackgroundCheckedProperty = DependencyProperty.Register("BackgroundChecked", typeof(System.Windows.Media.Brush), typeof(FlatToggleButton), new PropertyMetadata(null));

	public static readonly DependencyProperty BackgroundMouseOverProperty = DependencyProperty.Register("BackgroundMouseOver", typeof(System.Windows.Media.Brush), typeof(FlatToggleButton), new PropertyMetadata(null));

	/// <summary>
	/// Defaults to 0.25 on the 0-to-1 opacity scale.
	/// </summary>
	public static readonly DependencyProperty DisabledOpacityProperty = DependencyProperty.Register("DisabledOpacity", typeof(double), typeof(FlatToggleButton), new PropertyMetadata(0.25));

	public static readonly DependencyProperty ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(FlatToggleButton), new PropertyMetadata(default(Thickness)));

	public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(System.Windows.Media.Brush), typeof(FlatToggleButton), new PropertyMetadata(null));

	/// <summary>
	/// NaN default, which WPF reads as Auto when bound to a Width or Height, letting the image size
	/// itself until a number is given; SecondImageSize uses the same default.
	/// </summary>
	public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(FlatToggleButton), new PropertyMetadata(double.NaN));

	/// <summary>
	/// All four angle and opacity properties default to 0.0 and use plain PropertyMetadata, so a
	/// change takes visible effect only through template bindings that read them.
	/// </summary>
	public static readonly DependencyProperty IsCheckedAngleProperty = DependencyProperty.Register("IsCheckedAngle", typeof(double), typeof(FlatToggleButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty IsCheckedOpacityProperty = DependencyProperty.Register("IsCheckedOpacity", typeof(double), typeof(FlatToggleButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty NotCheckedAngleProperty = DependencyProperty.Register("NotCheckedAngle", typeof(double), typeof(FlatToggleButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty NotCheckedOpacityProperty = DependencyProperty.Register("NotCheckedOpacity", typeof(double), typeof(FlatToggleButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty OuterBorderBrushProperty = DependencyProperty.Register("OuterBorderBrush", typeof(System.Windows.Media.Brush), typeof(FlatToggleButton), new PropertyMetadata(null));

	/// <summary>
	/// The Thickness defaults are zero on every side, so no outer border width or image margin
	/// appears unless one is set.
	/// </summary>
	public static readonly DependencyProperty OuterBorderThicknessProperty = DependencyProperty.Register("OuterBorderThickness", typeof(Thickness), typeof(FlatToggleButton), new PropertyMetadata(default(Thickness)));

	public static readonly DependencyProperty SecondImageMarginProperty = DependencyProperty.Register("SecondImageMargin", typeof(Thickness), typeof(FlatToggleButton), new PropertyMetadata(default(Thickness)));

	public static readonly DependencyProperty SecondImageProperty = DependencyProperty.Register("SecondImage", typeof(System.Windows.Media.Brush), typeof(FlatToggleButton), new PropertyMetadata(null));

	public static readonly DependencyProperty SecondImageSizeProperty = DependencyProperty.Register("SecondImageSize", typeof(double), typeof(FlatToggleButton), new PropertyMetadata(double.NaN));

	/// <summary>
	/// Defaults to FlatToggleButtonType.Image.
	/// </summary>
	public static readonly DependencyProperty ToggleButtonTypeProperty = DependencyProperty.Register("ToggleButtonType", typeof(FlatToggleButtonType), typeof(FlatToggleButton), new PropertyMetadata(FlatToggleButtonType.Image));

	/// <summary>
	/// Each wrapper only forwards to GetValue or SetValue; bindings, styles and animations write
	/// the dependency property without calling these setters, so code placed in a setter would be
	/// skipped for them.
	/// </summary>
	public System.Windows.Media.Brush BackgroundChecked
	{
		get
		{
			return (System.Windows.Media.Brush)GetValue(BackgroundCheckedProperty);
		}
		set
		{
			SetValue(BackgroundCheckedProperty, value);
		}
	}

	public System.Windows.Media.Brush OuterBorderBrush
	{
		get
		{
			return (System.Windows.Media.Brush)GetValue(OuterBorderBrushProperty);
		}
		set
		{
			SetValue(OuterBorderBrushProperty, value);
		}
	}

	public Thickness OuterBorderThickness
	{
		get
		{
			return (Thickness)GetValue(OuterBorderThicknessProperty);
		}
		set
		{
			SetValue(OuterBorderThicknessProperty, value);
		}
	}

	public double ImageSize
	{
		get
		{
			return (double)GetValue(ImageSizeProperty);
		}
		set
		{
			SetValue(ImageSizeProperty, value);
		}
	}

	public System.Windows.Media.Brush Image
	{
		get
		{
			return (System.Windows.Media.Brush)GetValue(ImageProperty);
		}
		set
		{
			SetValue(ImageProperty, value);
		}
	}

	public Thickness ImageMargin
	{
		get
		{
			return (Thickness)GetValue(ImageMarginProperty);
		}
		set
		{
			SetValue(ImageMarginProperty, value);
		}
	}

	public double IsCheckedOpacity
	{
		get
		{
			return (double)GetValue(IsCheckedOpacityProperty);
		}
		set
		{
			SetValue(IsCheckedOpacityProperty, value);
		}
	}

	public double NotCheckedOpacity
	{
		get
		{
			return (double)GetValue(NotCheckedOpacityProperty);
		}
		set
		{
			SetValue(NotCheckedOpacityProperty, value);
		}
	}

	/// <summary>
	/// The cast holds because the property is registered with type FlatToggleButtonType, so only
	/// values of that enum can be stored.
	/// </summary>
	public FlatToggleButtonType ToggleButtonType
	{
		get
		{
			return (FlatToggleButtonType)GetValue(ToggleButtonTypeProperty);
		}
		set
		{
			SetValue(ToggleButtonTypeProperty, value);
		}
	}

	public System.Windows.Media.Brush BackgroundMouseOver
	{
		get
		{
			return (System.Windows.Media.Brush)GetValue(BackgroundMouseOverProperty);
		}
		set
		{
			SetValue(BackgroundMouseOverProperty, value);
		}
	}

	public System.Windows.Media.Brush SecondImage
	{
		get
		{
			return (System.Windows.Media.Brush)GetValue(SecondImageProperty);
		}
		set
		{
			SetValue(SecondImageProperty, value);
		}
	}

	public double IsCheckedAngle
	{
		get
		{
			return (double)GetValue(IsCheckedAngleProperty);
		}
		set
		{
			SetValue(IsCheckedAngleProperty, value);
		}
	}

	public double NotCheckedAngle
	{
		get
		{
			return (double)GetValue(NotCheckedAngleProperty);
		}
		set
		{
			SetValue(NotCheckedAngleProperty, value);
		}
	}

	public double SecondImageSize
	{
		get
		{
			return (double)GetValue(SecondImageSizeProperty);
		}
		set
		{
			SetValue(SecondImageSizeProperty, value);
		}
	}

	public Thickness SecondImageMargin
	{
		get
		{
			return (Thickness)GetValue(SecondImageMarginProperty);
		}
		set
		{
			SetValue(SecondImageMarginProperty, value);
		}
	}

	/// <summary>
	/// Stored as a double with no coercion or validation callback, so values outside 0 to 1 are
	/// kept as given.
	/// </summary>
	public double DisabledOpacity
	{
		get
		{
			return (double)GetValue(DisabledOpacityProperty);
		}
		set
		{
			SetValue(DisabledOpacityProperty, value);
		}
	}

	/// <summary>
	/// Without this override WPF would keep using ToggleButton's default style key and template,
	/// and no template would use the properties above.
	/// </summary>
	static FlatToggleButton()
	{
		System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatToggleButton), new FrameworkPropertyMetadata(typeof(FlatToggleButton)));
	}
}
