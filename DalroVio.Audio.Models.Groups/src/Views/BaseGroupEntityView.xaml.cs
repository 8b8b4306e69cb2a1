using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.Views
{
    /// <summary>
    /// Logica di interazione per BaseGroupEntityView.xaml
    /// </summary>
    public partial class BaseGroupEntityView : UserControl
    {
        public BaseGroupEntityView()
        {
            // Builds the XAML-declared content; named elements stay null before this call.
            InitializeComponent();
        }      
    }
}
