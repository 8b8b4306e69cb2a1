/*
 * Lookless control that only stores a text, an integer number and an IsNumberLocked flag for its
 * style to display; it has no logic of its own. The defaults are null, 0 and false. The static
 * constructor makes WPF look for a style keyed to this type rather than Control's.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Controls
{
	public class TextWithNumericBadge : Control
	{
		#region Static Fields and Constants

		/// <summary>
		/// Plain PropertyMetadata carries no AffectsRender or AffectsMeasure flags, so the
		/// template's bindings are what pick up changes.
		/// </summary>
		public static readonly DependencyProperty IsNumberLockedProperty = DependencyProperty.Register("IsNumberLocked", typeof(bool), typeof(TextWithNumericBadge),
			new PropertyMetadata(false));

		public static readonly DependencyProperty NumberProperty = DependencyProperty.Register("Number", typeof(int), typeof(TextWithNumericBadge),
			new PropertyMetadata(0));

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextWithNumericBadge),
																new PropertyMetadata(null));

		#endregion

		#region Constructors

		static TextWithNumericBadge()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TextWithNumericBadge),new FrameworkPropertyMetadata(typeof(TextWithNumericBadge)));
		}

		#endregion

		#region Public members

		public bool IsNumberLocked
		{
			get { return (bool) GetValue(IsNumberLockedProperty); }
			set { SetValue(IsNumberLockedProperty, value); }
		}

		public int Number
		{
			get { return (int) GetValue(NumberProperty); }
			set { SetValue(NumberProperty, value); }
		}

		public string Text
		{
			get { return (string) GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
		#endregion
	}
}
