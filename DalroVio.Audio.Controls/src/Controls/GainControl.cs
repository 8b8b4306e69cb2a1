/*
 * Fader that adds a ShowNumericEditor flag, true by default, and sets its default style key to its
 * own type, so WPF looks up a theme style keyed to GainControl rather than Fader's.
 */
using System.Windows;
using DalroVio.Controls;

namespace DalroVio.Audio.Controls
{
	public class GainControl : Fader
	{
		#region Dependency Properties

		public static readonly DependencyProperty ShowNumericEditorProperty = DependencyProperty.Register("ShowNumericEditor",
			typeof(bool), typeof(GainControl), new FrameworkPropertyMetadata(true));

		#endregion

		#region Public Methods

		public bool ShowNumericEditor
		{
			get { return(bool) GetValue(ShowNumericEditorProperty); }
			set { SetValue(ShowNumericEditorProperty, value); }
		}

		#endregion

		#region Constructors

		static GainControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(GainControl), new FrameworkPropertyMetadata(typeof(GainControl)));
		}

		#endregion
	}
}
