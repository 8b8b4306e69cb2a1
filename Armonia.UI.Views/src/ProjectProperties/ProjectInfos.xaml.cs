/*
 * Code-behind for a user control that only loads its XAML layout and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.ProjectProperties
{
    /// <summary>
    /// Interaction logic for ProjectInfos.xaml
    /// </summary>
    public partial class ProjectInfos : UserControl
    {
        public ProjectInfos()
        {
            InitializeComponent();
        }
    }
}
