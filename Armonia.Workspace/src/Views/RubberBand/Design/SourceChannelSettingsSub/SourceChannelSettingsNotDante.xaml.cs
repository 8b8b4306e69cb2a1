/*
 * Code-behind for the non-Dante source channel settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.SourceChannelSettingsSub
{
    public partial class SourceChannelSettingsNotDante : UserControl
    {
        public SourceChannelSettingsNotDante()
        {
            InitializeComponent();
        }
    }
}
