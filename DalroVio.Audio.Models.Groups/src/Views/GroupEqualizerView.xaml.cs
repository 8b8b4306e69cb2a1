using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.Views
{
    /// <summary>
    /// Logica di interazione per GroupEqualizerView.xaml
    /// </summary>
    public partial class GroupEqualizerView : UserControl
    {
        public GroupEqualizerView()
        {
            // This constructor only loads the XAML; any added code must follow it.
            InitializeComponent();            
        }
    }
}
