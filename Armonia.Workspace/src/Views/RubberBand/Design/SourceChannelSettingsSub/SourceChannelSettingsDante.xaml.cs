/*
 * Code-behind for the Dante source channel settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.SourceChannelSettingsSub
{
    public partial class SourceChannelSettingsDante : UserControl
    {       
        public SourceChannelSettingsDante()
        {
            InitializeComponent();
        }
    }
}
