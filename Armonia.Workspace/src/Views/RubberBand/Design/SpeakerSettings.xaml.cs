/*
 * Code-behind for the speaker settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design
{
    public partial class SpeakerSettings : UserControl
    {
        public SpeakerSettings()
        {
            InitializeComponent();
        }
    }
}
