/*
 * A user control with a ThumbBrush dependency property, so each use in XAML can colour the slider
 * thumb; the default is yellow.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for SliderControl.xaml
    /// </summary>
    public partial class SliderControl : UserControl
    {
        #region DEPENDENCY PROPERTYES
        #region ThumbBrush

        /// <summary>
        /// The yellow default comes from the property metadata and is shared by all instances.
        /// Setting the brush on one control does not change the others.
        /// </summary>
        public static readonly DependencyProperty ThumbBrushProperty =
           DependencyProperty.Register("ThumbBrush",
            typeof(Brush),
            typeof(SliderControl),
            new FrameworkPropertyMetadata(Brushes.Yellow));

        public Brush ThumbBrush
        {
            get { return (Brush)GetValue(ThumbBrushProperty); }
            set { SetValue(ThumbBrushProperty, value); }
        }
        #endregion
        #endregion


        public SliderControl()
        {
            InitializeComponent();
        }

    }
}
