/*
 * Code-behind for a preset controller view; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows.Controls;
using Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub;

namespace Armonia.Workspace.Views.RubberBand.Config.PresetSub
{
    public partial class ActiveSpeakerPresetController : UserControl
    {
        public ActiveSpeakerPresetController()
        {
            InitializeComponent();
        }
    }
}
