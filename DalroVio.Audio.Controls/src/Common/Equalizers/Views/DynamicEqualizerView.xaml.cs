/*
 * WPF user control code-behind whose constructor only builds the content declared in its XAML.
 */
namespace DalroVio.Audio.Common.Equalizers.Views
{
    using System.Windows.Controls;

    public partial class DynamicEqualizerView : UserControl
    {
        public DynamicEqualizerView()
        {
            this.InitializeComponent();
        }
    }
}
