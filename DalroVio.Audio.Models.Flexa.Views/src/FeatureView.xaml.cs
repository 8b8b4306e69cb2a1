using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Logica di interazione per FeatureView.xaml
    /// </summary>
    public partial class FeatureView : ContentPresenter
    {
        public FeatureView()
        {
            // No code-behind logic; the presenter's content comes from XAML.
            InitializeComponent();
        }
    }
}
