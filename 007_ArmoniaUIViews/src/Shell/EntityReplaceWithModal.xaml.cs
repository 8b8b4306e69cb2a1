using System.Windows.Controls;
using System.Windows;
using Armonia.UI.ViewModels.Audio.ArmoniaSpeakerManager.Options;
using Armonia.UI.Views.Dialog;

namespace Armonia.UI.Views.Shell
{
    public partial class EntityReplaceWithModal : Window
    {
        public EntityReplaceWithModal()
        {
            // All Signal buttons and BorderWindow are null until this call runs.
            InitializeComponent();
        }
    }
}
