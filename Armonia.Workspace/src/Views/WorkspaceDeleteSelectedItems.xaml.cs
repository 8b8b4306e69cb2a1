/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views
{
    /// <summary>
    /// Interaction logic for WorkspaceDeleteSelectedItems.xaml
    /// </summary>
    public partial class WorkspaceDeleteSelectedItems : UserControl
    {
        public WorkspaceDeleteSelectedItems()
        {
            // Builds the elements declared in the XAML; without this call the control would render
            // empty.
            InitializeComponent();
        }
    }
}
