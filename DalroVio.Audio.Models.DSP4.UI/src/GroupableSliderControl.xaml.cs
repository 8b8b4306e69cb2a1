/*
 * User control whose code-behind loads its XAML and adds one brush dependency property for styling
 * the slider thumb.
 */
using DalroVio.Controls;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for GroupableSliderControl.xaml
    /// </summary>
    public partial class GroupableSliderControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Ordinary read-write dependency property, so ThumbBrush can be set from markup or styles
        /// and used as a binding target. When unset, it resolves to Brushes.Yellow.
        /// </summary>
        public static readonly DependencyProperty ThumbBrushProperty =
            DependencyProperty.Register(nameof(ThumbBrush), typeof(Brush), typeof(GroupableSliderControl),
                                        new FrameworkPropertyMetadata(Brushes.Yellow));

        public Brush ThumbBrush
        {
            get => (Brush)GetValue(ThumbBrushProperty);
            set => SetValue(ThumbBrushProperty, value);
        }


        public GroupableSliderControl()
        {
            InitializeComponent();

        }

        #endregion
    }
}
