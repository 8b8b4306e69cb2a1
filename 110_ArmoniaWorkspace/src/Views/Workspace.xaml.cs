using System.Windows.Controls;

namespace Armonia.Workspace.Views
{
    /// <summary>
    /// The workspace pane's view: the active mode's rubber band, the amplifier and speaker columns and the
    /// workspace panes.
    /// </summary>
    public partial class Workspace : UserControl
    {
        public Workspace()
        {
            InitializeComponent();
        }
    }
}
