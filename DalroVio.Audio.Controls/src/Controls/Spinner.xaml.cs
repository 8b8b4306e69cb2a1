using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DalroVio.Audio.Controls
{
	/// <summary>
	/// Interaction logic for Spinner.xaml
	/// </summary>
	public partial class Spinner : UserControl
	{
		private const string ROTATE_TRANSFORM_NAME = "RotateSpinnerAnimation";

		public static readonly DependencyProperty IsSpinningProperty = DependencyProperty.Register("IsSpinning", typeof (bool), typeof(Spinner), new PropertyMetadata(false, OnIsSpinningChanged));

		public bool IsSpinning
		{
			get { return (bool)GetValue(IsSpinningProperty); }
			set { SetValue(IsSpinningProperty, value); }
		}

		private readonly Storyboard m_storyboard;

		public Spinner()
		{
			InitializeComponent();

			//create the Rotation of the Image
			var rt = new RotateTransform(0);
			this.SpinnerImage.RenderTransform = rt;
			
			//Register the Rotation element to be used by the storyBoard Engine
			this.RegisterName(ROTATE_TRANSFORM_NAME, rt);

			// create a storyboard that keeps rotating rt to 360 deegres
			var da = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(3)))
			{
				RepeatBehavior = RepeatBehavior.Forever
			};
			
			// set how to animate the rt and for how much time
			Storyboard.SetTargetName(da, ROTATE_TRANSFORM_NAME);
			Storyboard.SetTargetProperty(da, new PropertyPath(RotateTransform.AngleProperty));
			m_storyboard = new Storyboard();
			m_storyboard.Children.Add(da); // is a timeline group
		}

		private static void OnIsSpinningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var spinner = (Spinner) d;
			// Begin is called as controllable because Stop has no effect on a storyboard that was
			// not begun that way.
			if ((bool) e.NewValue)
			{
				// begin the rotation
				spinner.m_storyboard.Begin(spinner, true);
			}
			else
			{
				spinner.m_storyboard.Stop(spinner);
			}
		}
	}
}
