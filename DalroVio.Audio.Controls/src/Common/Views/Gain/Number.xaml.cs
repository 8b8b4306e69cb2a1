/*
 * Code-behind for a gain number view that sets its own content size of 120 by 35 and adds a
 * ButtonsVisibility property, Visible by default.
 */
using System.Windows;

namespace DalroVio.Audio.Common.Views.Gain
{
    public partial class Number : ControlViewBase
    {
        public Number()
        {
            // These are set before InitializeComponent, so the base defaults of 50 are replaced
            // before the markup loads.
            ContentHeight = 35;
            ContentWidth = 120;

            InitializeComponent();

        }
        public Visibility ButtonsVisibility
        {
            get
            {
                return (Visibility)GetValue(ButtonsVisibilityProperty);
            }
            set
            {
                SetValue(ButtonsVisibilityProperty, value);
            }
        }
        public static readonly DependencyProperty ButtonsVisibilityProperty =
            DependencyProperty.Register("ButtonsVisibility", typeof(Visibility), typeof(Number), new FrameworkPropertyMetadata(Visibility.Visible));

    }
}
