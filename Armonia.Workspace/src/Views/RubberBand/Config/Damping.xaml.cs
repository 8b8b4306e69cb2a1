/*
 * Code-behind for a WPF control that only loads its XAML at construction.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config
{
    public partial class Damping : UserControl
    {
        public Damping()
        {
            InitializeComponent();
        }
    }
}
