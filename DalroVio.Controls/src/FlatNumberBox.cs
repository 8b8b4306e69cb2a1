/*
 * A RangeBase whose template holds a NumberBox, a mismatch Border and a TextBox, all found by name
 * in OnApplyTemplate. Clicking the border swaps it for an empty text box. A digit key typed there
 * clears IsMismatch, hides the box and sets Value to that digit. Any other key is swallowed.
 * Losing focus with IsMismatch still set brings the border back. Separately, the Up and Down keys
 * and the mouse wheel step the NumberBox by 1, and Return moves focus to the NumberBox's visual
 * parent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalroVio.Controls;

public class FlatNumberBox : System.Windows.Controls.Primitives.RangeBase
{
	public static readonly DependencyProperty ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(FlatNumberBox), new PropertyMetadata(default(Thickness)));

	/// <summary>
	/// Typed as double, unlike ImageMargin, which is a Thickness.
	/// </summary>
	public static readonly DependencyProperty ImageMismatchMarginProperty = DependencyProperty.Register("ImageMismatchMargin", typeof(double), typeof(FlatNumberBox), new PropertyMetadata(0.0));

	public static readonly DependencyProperty ImageMismatchProperty = DependencyProperty.Register("ImageMismatch", typeof(Brush), typeof(FlatNumberBox), new PropertyMetadata(null));

	public static readonly DependencyProperty ImageMismatchSizeProperty = DependencyProperty.Register("ImageMismatchSize", typeof(double), typeof(FlatNumberBox), new PropertyMetadata(0.0));

	public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(Brush), typeof(FlatNumberBox), new PropertyMetadata(null));

	public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(FlatNumberBox), new PropertyMetadata(0.0));

	public static readonly DependencyProperty IsMismatchProperty = DependencyProperty.Register("IsMismatch", typeof(bool), typeof(FlatNumberBox), new PropertyMetadata(false));

	/// <summary>
	/// These three template parts are set in OnApplyTemplate and stay null if the template does not
	/// provide them; the handlers use the other parts directly, so a template that supplies one
	/// part should supply all three.
	/// </summary>
	private Border m_mismatchBorder;

	private TextBox m_mismatchTextBox;

	private NumberBox m_numberBox;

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

	public double ImageMismatchSize
	{
		get
		{
			return (double)GetValue(ImageMismatchSizeProperty);
		}
		set
		{
			SetValue(ImageMismatchSizeProperty, value);
		}
	}

	public double ImageMismatchMargin
	{
		get
		{
			return (double)GetValue(ImageMismatchMarginProperty);
		}
		set
		{
			SetValue(ImageMismatchMarginProperty, value);
		}
	}

	static FlatNumberBox()
	{
		System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatNumberBox), new FrameworkPropertyMetadata(typeof(FlatNumberBox)));
	}

	private void m_numberBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Return)
		{
			// The parent is made focusable first because Focus() fails on a non-focusable element;
			// moving focus to the parent takes it off the NumberBox after Return.
			if (System.Windows.Media.VisualTreeHelper.GetParent(m_numberBox) is FrameworkElement frameworkElement)
			{
				frameworkElement.Focusable = true;
				frameworkElement.Focus();
			}
		}
		else if (e.Key == Key.Up)
		{
			// Key steps add or subtract exactly 1 and, unlike the wheel handler, do not compare
			// against Minimum and Maximum first.
			m_numberBox.Value += 1.0;
		}
		else if (e.Key == Key.Down)
		{
			m_numberBox.Value -= 1.0;
		}
	}

	private void m_mismatchTextBox_LostFocus(object sender, RoutedEventArgs e)
	{
		if (IsMismatch)
		{
			m_mismatchBorder.Visibility = Visibility.Visible;
			m_mismatchTextBox.Visibility = Visibility.Collapsed;
		}
	}

	private void m_mismatchTextBox_KeyDown(object sender, KeyEventArgs e)
	{
		// Maps top-row and keypad digits to 0–9 by their offset from D0 or NumPad0, which works
		// because each range is contiguous in the Key enum: Key.D7 gives 7, Key.NumPad3 gives 3,
		// and a letter gives -1.
		int digit = true switch
		{
			_ when e.Key >= Key.D0 && e.Key <= Key.D9 => (int)e.Key - (int)Key.D0, 
			_ when e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 => (int)e.Key - (int)Key.NumPad0, 
			_ => -1, 
		};
		if (digit == -1)
		{
			// Marking non-digit keys handled keeps them out of the text box.
			e.Handled = true;
			return;
		}
		IsMismatch = false;
		m_numberBox.Focus();
		m_mismatchTextBox.Visibility = Visibility.Collapsed;
		// RangeBase coerces Value into the range from Minimum to Maximum, so typing 9 with Maximum
		// 5 sets 5.
		base.Value = digit;
	}

	private void MismatchBorder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
	{
		// Cleared first so the box opens empty each time it is shown.
		m_mismatchTextBox.Text = "";
		m_mismatchBorder.Visibility = Visibility.Collapsed;
		m_mismatchTextBox.Visibility = Visibility.Visible;
		m_mismatchTextBox.Focus();
	}

	private void m_numberBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
	{
		if (!IsMismatch)
		{
			// Bounds are read from this control's Value while the step is applied to the
			// NumberBox. With Value 10 and Maximum 10, scrolling up changes nothing. The wheel
			// does nothing at all while IsMismatch is true.
			if (e.Delta > 0 && base.Maximum > base.Value)
			{
				m_numberBox.Value += 1.0;
			}
			else if (e.Delta < 0 && base.Minimum < base.Value)
			{
				m_numberBox.Value -= 1.0;
			}
		}
	}

	public override void OnApplyTemplate()
	{
		base.OnApplyTemplate();
		m_mismatchBorder = GetTemplateChild("MismatchBorder") as Border;
		if (m_mismatchBorder != null)
		{
			m_mismatchBorder.PreviewMouseLeftButtonUp += MismatchBorder_PreviewMouseLeftButtonUp;
		}
		m_mismatchTextBox = GetTemplateChild("TextBoxMismatch") as TextBox;
		if (m_mismatchTextBox != null)
		{
			m_mismatchTextBox.KeyDown += m_mismatchTextBox_KeyDown;
			m_mismatchTextBox.LostFocus += m_mismatchTextBox_LostFocus;
		}
		m_numberBox = GetTemplateChild("NumberBox") as NumberBox;
		if (m_numberBox != null)
		{
			m_numberBox.PreviewKeyDown += m_numberBox_KeyDown;
		}
		// Wheel handling is attached to the whole control rather than the NumberBox part, so
		// scrolling anywhere over the control steps the value.
		PreviewMouseWheel += m_numberBox_PreviewMouseWheel;
	}
}
