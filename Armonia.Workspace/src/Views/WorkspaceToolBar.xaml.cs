using System.Windows.Controls;

namespace Armonia.Workspace.Views
{
    /// <summary>
    /// The view of the modes' tool bar (<see cref="ViewModels.WorkspaceToolBar"/>).
    /// </summary>
    public partial class WorkspaceToolBar : UserControl
    {
        public WorkspaceToolBar()
        {
            InitializeComponent();
        }
    }
}
