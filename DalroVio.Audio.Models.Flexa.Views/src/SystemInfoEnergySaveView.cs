/*
 * WPF user control code-behind with no logic in this part; all layout and bindings come from the
 * paired XAML.
 */
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SystemInfoEnergySaveView.xaml
    /// </summary>
    public partial class SystemInfoEnergySaveView : UserControl
    {
        public SystemInfoEnergySaveView()
        {
            // Loads the elements declared in the XAML into this control.
            InitializeComponent();
        }
    }
}
