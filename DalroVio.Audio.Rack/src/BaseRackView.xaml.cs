using System.Windows.Controls;

namespace DalroVio.Audio.Rack
{
    /// <summary>
    /// Interaction logic for BaseRackView.xaml
    /// </summary>
    public partial class BaseRackView : UserControl
    {
        /// <summary>
        /// The code-behind only loads the XAML.
        /// </summary>
        public BaseRackView()
        {
            this.InitializeComponent();
        }
    }
}
