/*
 * Code-behind for a WPF user control that adds one bindable boolean, ShowDirection, which defaults
 * to true; the constructor loads the control's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
    public partial class AES3StreamControl : UserControl
    {
        public bool ShowDirection
        {
            get => (bool)GetValue(ShowDirectionProperty);
            set => SetValue(ShowDirectionProperty, value);
        }

        /// <summary>
        /// With AffectsRender, changing the value triggers a new render pass; bindings and styles
        /// can set it because it is a dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowDirectionProperty = DependencyProperty.Register(
            "ShowDirection", typeof(bool), typeof(AES3StreamControl), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public AES3StreamControl()
        {
            InitializeComponent();
        }
    }
}
