/*
 * Defines a WPF user control whose content and named elements come entirely from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views
{
    /// <summary>
    /// Interaction logic for WorkspacePreview.xaml
    /// </summary>
    public partial class WorkspacePreview : UserControl
    {
        public WorkspacePreview()
        {
            // Builds the XAML-declared element tree; without this call the control renders empty
            // and named element fields stay null.
            InitializeComponent();
        }
    }
}
