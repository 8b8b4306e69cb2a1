using DalroVio.Controls;

/// <summary>
/// Interaction logic for FrequencyComponentView.xaml
/// </summary>
namespace DalroVio.Audio.Common.Windows.Views
{
    public partial class FrequencyComponentView : NumericEditor
    {
        public FrequencyComponentView()
        {
            // Applies the XAML markup, including the x:Name "userControl" registration.
            InitializeComponent();
        }
    }
}
