/*
 * A WPF user control with no code-side logic: constructing it only loads its XAML via
 * InitializeComponent.
 */
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Controls;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config.AutoSetupSub
{
    public partial class PowerSettings : UserControl
    {
        public PowerSettings()
        {
            InitializeComponent();
        }
    }
}
