using System.Windows;

namespace Armonia.UI.Views.ProjectBrowser
{
    /// <summary>
    /// Interaction logic for ProjectWithSameNameMsgBox.xaml
    /// </summary>
    public partial class ProjectWithSameNameMsgBox
    {
        /// <summary>
        /// The view is an empty Grid, so there is nothing to set up beyond InitializeComponent.
        /// </summary>
        public ProjectWithSameNameMsgBox()
        {
            InitializeComponent();
        }
    }
}
