/*
 * Provides a user control with two bindable boolean dependency properties, one for each port LED,
 * both false by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Interaction logic for EthernetPortControl.xaml
	/// </summary>
	public partial class EthernetPortControl : UserControl
	{
		/// <summary>
		/// The wrapper properties only call GetValue and SetValue, so bindings and styles that set
		/// the dependency property directly are seen the same way as code that sets the wrapper.
		/// </summary>
		public static readonly DependencyProperty IsLeftLedLitProperty = DependencyProperty.Register(nameof(IsLeftLedLit), typeof(bool), typeof(EthernetPortControl), new UIPropertyMetadata(false));

		public bool IsLeftLedLit
		{
			get => (bool)GetValue(IsLeftLedLitProperty);
			set => SetValue(IsLeftLedLitProperty, value);
		}

		public static readonly DependencyProperty IsRightLedLitProperty = DependencyProperty.Register(nameof(IsRightLedLit), typeof(bool), typeof(EthernetPortControl), new UIPropertyMetadata(false));

		public bool IsRightLedLit
		{
			get => (bool)GetValue(IsRightLedLitProperty);
			set => SetValue(IsRightLedLitProperty, value);
		}

		public EthernetPortControl()
		{
			InitializeComponent();
		}
	}
}
