/*
 * Code-behind for the source channel settings view; it only loads its XAML.
 */
using System.Windows.Controls;
namespace Armonia.Workspace.Views.RubberBand.Design
{
    public partial class SourceChannelSettings : UserControl
    {
        public SourceChannelSettings()
        {
            InitializeComponent();
        }
    }
}
