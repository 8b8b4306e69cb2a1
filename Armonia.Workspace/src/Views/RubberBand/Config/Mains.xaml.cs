/*
 * Code-behind for a WPF user control; construction only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config
{
    public partial class Mains : UserControl
    {
        public Mains()
        {
            InitializeComponent();
        }
    }
}
