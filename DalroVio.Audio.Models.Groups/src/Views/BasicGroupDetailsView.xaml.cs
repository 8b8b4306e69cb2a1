using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.Views
{
    /// <summary>
    /// Logica di interazione per BasicGroupDetailsView.xaml
    /// </summary>
    public partial class BasicGroupDetailsView : UserControl
    {
        public BasicGroupDetailsView()
        {
            // Must run before any code that touches a named XAML element.
            InitializeComponent();            
        }
    }
}
