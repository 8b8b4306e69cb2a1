/*
 * Extends DropDownControl with appearance dependency properties for a style to bind to: brushes
 * for hover, outer border and two images, sizes and margins for those images, angles and opacities
 * for checked and unchecked states, a disabled opacity and a toggle type. The class has no
 * behaviour of its own. Each property is a plain GetValue/SetValue wrapper. The static constructor
 * points the default style key at this type, so WPF applies the style defined for
 * FlatDropDownButton rather than the one for its base class. Any visual effect of these values
 * therefore depends on that style's template.
 */
using System.Windows;
using DalroVio.Controls.Enums;

namespace DalroVio.Controls;

public class FlatDropDownButton : DropDownControl
{
	/// <summary>
	/// Null by default, so no hover brush exists until a style or caller sets one.
	/// </summary>
	public static readonly DependencyProperty BackgroundMouseOverProperty = DependencyProperty.Register("BackgroundMouseOver", typeof(System.Windows.Media.Brush), typeof(FlatDropDownButton), new PropertyMetadata(null));

	/// <summary>
	/// Defaults to 0.25, a fraction on the usual 0-to-1 opacity scale.
	/// </summary>
	public static readonly DependencyProperty DisabledOpacityProperty = DependencyProperty.Register("DisabledOpacity", typeof(double), typeof(FlatDropDownButton), new PropertyMetadata(0.25));

	public static readonly DependencyProperty ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(FlatDropDownButton), new PropertyMetadata(default(Thickness)));

	public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(System.Windows.Media.Brush), typeof(FlatDropDownButton), new PropertyMetadata(null));

	/// <summary>
	/// NaN default: when bound to a Width or Height, WPF treats NaN as Auto, so the image sizes
	/// itself until a number is set; SecondImageSize uses the same default.
	/// </summary>
	public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(FlatDropDownButton), new PropertyMetadata(double.NaN));

	/// <summary>
	/// Unlike the other properties here, this one uses FrameworkPropertyMetadata flagged
	/// AffectsMeasure and AffectsRender, so every change invalidates the control's measure pass and
	/// redraws it; the others update the template only through whatever bindings read them.
	/// </summary>
	public static readonly DependencyProperty IsChangingProperty = DependencyProperty.Register("IsChanging", typeof(bool), typeof(FlatDropDownButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

	/// <summary>
	/// Both angle properties and both opacity properties default to 0.0; nothing in this class
	/// reads them, so their meaning comes only from the style.
	/// </summary>
	public static readonly DependencyProperty IsCheckedAngleProperty = DependencyProperty.Register("IsCheckedAngle", typeof(double), typeof(FlatDropDownButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty IsCheckedOpacityProperty = DependencyProperty.Register("IsCheckedOpacity", typeof(double), typeof(FlatDropDownButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty NotCheckedAngleProperty = DependencyProperty.Register("NotCheckedAngle", typeof(double), typeof(FlatDropDownButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty NotCheckedOpacityProperty = DependencyProperty.Register("NotCheckedOpacity", typeof(double), typeof(FlatDropDownButton), new PropertyMetadata(0.0));

	public static readonly DependencyProperty OuterBorderBrushProperty = DependencyProperty.Register("OuterBorderBrush", typeof(System.Windows.Media.Brush), typeof(FlatDropDownButton), new PropertyMetadata(null));

	public static readonly DependencyProperty OuterBorderThicknessProperty = DependencyProperty.Register("OuterBorderThickness", typeof(Thickness), typeof(FlatDropDownButton), new PropertyMetadata(default(Thickness)));

	public static readonly DependencyProperty SecondImageMarginProperty = DependencyProperty.Register("SecondImageMargin", typeof(Thickness), typeof(FlatDropDownButton), new PropertyMetadata(default(Thickness)));

	public static readonly DependencyProperty SecondImageProperty = DependencyProperty.Register("SecondImage", typeof(System.Windows.Media.Brush), typeof(FlatDropDownButton), new PropertyMetadata(null));

	public static readonly DependencyProperty SecondImageSizeProperty = DependencyProperty.Register("SecondImageSize", typeof(double), typeof(FlatDropDownButton), new PropertyMetadata(double.NaN));

	/// <summary>
	/// Defaults to the Image member of FlatToggleButtonType.
	/// </summary>
	public static readonly DependencyProperty ToggleButtonTypeProperty = DependencyProperty.Register("ToggleButtonType", typeof(FlatToggleButtonType), typeof(FlatDropDownButton), new PropertyMetadata(FlatToggleButtonType.Image));

	/// <summary>
	/// The CLR wrappers only forward to GetValue and SetValue; XAML and bindings write the
	/// dependency property directly and skip these setters, so logic added to a setter would not
	/// run for them.
	/// </summary>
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

	public bool IsChanging
	{
		get
		{
			return (bool)GetValue(IsChangingProperty);
		}
		set
		{
			SetValue(IsChangingProperty, value);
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

	/// <summary>
	/// Overriding the DefaultStyleKey metadata makes WPF look up the theme style keyed by
	/// FlatDropDownButton; without it the control would be styled as its base class, and no
	/// template would use the properties above.
	/// </summary>
	static FlatDropDownButton()
	{
		System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatDropDownButton), new FrameworkPropertyMetadata(typeof(FlatDropDownButton)));
	}
}
