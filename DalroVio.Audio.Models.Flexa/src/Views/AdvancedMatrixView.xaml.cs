/*
 * Code-behind for a WPF user control; its constructor only loads the XAML layout, and no other
 * logic lives here.
 */
namespace DalroVio.Audio.Models.Flexa.Views
{
    using DalroVio.Audio.Models.Flexa.Configurator.Enums;
    using DalroVio.Audio.Models.Flexa.Configurator.Properties;
    using DalroVio.DataMining.Keys;
    using System.Windows.Controls;

    public partial class AdvancedMatrixView: UserControl
    {

        public AdvancedMatrixView()
        {
            InitializeComponent();
        }
    }
}
