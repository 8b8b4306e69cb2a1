/*
 * Base user control that gives derived views three dependency properties: content width, content
 * height and label visibility, so XAML can bind or style them. The CLR properties only wrap
 * GetValue and SetValue on the static registrations, and the registered defaults apply until a
 * derived class or markup sets a value.
 */
using System.Windows.Controls;
using System.Windows;
using DevExpress.Utils;

namespace DalroVio.Audio.Common.Views
{
    public class ControlViewBase: UserControl
    {
        public ControlViewBase()
        {
        }

        public double ContentWidth
        {
            get
            {
                return (double)GetValue(ContentWidthProperty);
            }
            set
            {
                SetValue(ContentWidthProperty, value);
            }
        }
        public double ContentHeight
        {
            get
            {
                return (double)GetValue(ContentHeightProperty);
            }
            set
            {
                SetValue(ContentHeightProperty, value);
            }
        }
        public DefaultBoolean ShowLabels
        {
            get
            {
                return (DefaultBoolean)GetValue(ShowLabelsProperty);
            }
            set
            {
                SetValue(ShowLabelsProperty, value);
            }
        }

        /// <summary>
        /// Defaults to True; the third DefaultBoolean state, Default, is left for bindings to
        /// resolve into a bool.
        /// </summary>
        public static DependencyProperty ShowLabelsProperty = DependencyProperty.Register("ShowLabels", typeof(DefaultBoolean), typeof(ControlViewBase), new PropertyMetadata(DefaultBoolean.True));
        /// <summary>
        /// Both size properties default to 50 until a derived view sets its own values, as Number
        /// does in its constructor.
        /// </summary>
        public static DependencyProperty ContentWidthProperty = DependencyProperty.Register("ContentWidth", typeof(double), typeof(ControlViewBase), new PropertyMetadata((double)50));
        public static DependencyProperty ContentHeightProperty = DependencyProperty.Register("ContentHeight", typeof(double), typeof(ControlViewBase), new PropertyMetadata((double)50));


    }
}
