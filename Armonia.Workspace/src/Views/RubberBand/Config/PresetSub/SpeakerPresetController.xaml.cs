/*
 * Code-behind for a WPF view whose constructor only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;
using Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub;

namespace Armonia.Workspace.Views.RubberBand.Config.PresetSub
{
    public partial class SpeakerPresetController : UserControl
    {
        public SpeakerPresetController()
        {
            InitializeComponent();
        }
    }
}
