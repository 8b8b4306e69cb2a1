/*
 * Subclass of NumericEditor whose only addition is its own default style key, so the theme can
 * give it a separate template.
 */
using System.Windows;

namespace DalroVio.Controls;

public class FlatNumericEditor : NumericEditor
{
	static FlatNumericEditor()
	{
		System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatNumericEditor), new FrameworkPropertyMetadata(typeof(FlatNumericEditor)));
	}
}
