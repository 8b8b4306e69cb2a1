/*
 * Code-behind for a WPF settings control; the constructor just loads its XAML through
 * InitializeComponent and adds no behaviour.
 */
using System.Windows.Controls;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config.AutoSetupSub
{
    public partial class HPFSettings : UserControl
    {
        public HPFSettings()
        {
            InitializeComponent();
        }
    }
}
