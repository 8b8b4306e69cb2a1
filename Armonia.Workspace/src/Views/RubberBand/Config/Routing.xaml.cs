/*
 * Code-behind for a WPF user control with no event handlers of its own; construction just loads
 * its XAML via InitializeComponent.
 */
using System.Windows.Controls;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Armonia.Workspace.Views.RubberBand.Config.PresetSub;
using DalroVio.Audio.Models;
using DalroVio.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config
{
    public partial class Routing : UserControl
    {
        public Routing()
        {
            InitializeComponent();
        }
    }
}
