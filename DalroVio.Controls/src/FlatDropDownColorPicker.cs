/*
 * Extends DropDownColorPicker with image brushes, an image size and margin, and an IsMismatch flag
 * for its style. After the template is applied, the part named BorderMismatch is looked up. A
 * left-button press on that part clears IsMismatch, so the flag is reset by interacting with the
 * picker itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalroVio.Controls;

public class FlatDropDownColorPicker : DropDownColorPicker
{
	public static readonly DependencyProperty ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(FlatDropDownColorPicker), new PropertyMetadata(default(Thickness)));

	public static readonly DependencyProperty ImageMismatchProperty = DependencyProperty.Register("ImageMismatch", typeof(Brush), typeof(FlatDropDownColorPicker), new PropertyMetadata(null));

	public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(Brush), typeof(FlatDropDownColorPicker), new PropertyMetadata(null));

	public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(FlatDropDownColorPicker), new PropertyMetadata(0.0));

	/// <summary>
	/// Starts false; within this class it is only ever set back to false, through a press on the
	/// mismatch border.
	/// </summary>
	public static readonly DependencyProperty IsMismatchProperty = DependencyProperty.Register("IsMismatch", typeof(bool), typeof(FlatDropDownColorPicker), new PropertyMetadata(false));

	/// <summary>
	/// Null until OnApplyTemplate finds the BorderMismatch part, and stays null if the template
	/// lacks it.
	/// </summary>
	private Border m_mismatchBorder;

	public bool IsMismatch
	{
		get
		{
			return (bool)GetValue(IsMismatchProperty);
		}
		set
		{
			SetValue(IsMismatchProperty, value);
		}
	}

	public Brush ImageMismatch
	{
		get
		{
			return (Brush)GetValue(ImageMismatchProperty);
		}
		set
		{
			SetValue(ImageMismatchProperty, value);
		}
	}

	public Brush Image
	{
		get
		{
			return (Brush)GetValue(ImageProperty);
		}
		set
		{
			SetValue(ImageProperty, value);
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

	static FlatDropDownColorPicker()
	{
		System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatDropDownColorPicker), new FrameworkPropertyMetadata(typeof(FlatDropDownColorPicker)));
	}

	/// <summary>
	/// Attached to PreviewMouseLeftButtonDown, so it runs as the button is pressed, in the
	/// tunnelling phase before child elements see the event.
	/// </summary>
	private void mismatchBorderOnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		IsMismatch = false;
	}

	public override void OnApplyTemplate()
	{
		base.OnApplyTemplate();
		// The as-cast yields null if the part is missing or not a Border; the null check then
		// skips the wiring, so the picker still works without it.
		m_mismatchBorder = GetTemplateChild("BorderMismatch") as Border;
		if (m_mismatchBorder != null)
		{
			m_mismatchBorder.PreviewMouseLeftButtonDown += mismatchBorderOnPreviewMouseLeftButtonUp;
		}
	}
}
