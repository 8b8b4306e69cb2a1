using System.Windows.Controls;

namespace Armonia.Workspace.Views
{
    /// <summary>
    /// The view of the global bar (<see cref="ViewModels.WorkspaceGlobalBar"/>).
    /// </summary>
    public partial class WorkspaceGlobalBar : UserControl
    {
        public WorkspaceGlobalBar()
        {
            InitializeComponent();
        }
    }
}
