/*
 * WPF user control code-behind whose constructor only loads the XAML layout, adding no state or
 * behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups.Views
{
    /// <summary>
    /// Logica di interazione per AdvancedGroupDetailsView.xaml
    /// </summary>
    public partial class AdvancedGroupDetailsView : UserControl
    {
        public AdvancedGroupDetailsView()
        {
            InitializeComponent();            
        }
    }
}
