/*
 * WPF user control code-behind; its constructor only runs InitializeComponent, which loads the
 * layout declared in the matching XAML.
 */
using Armonia.Workspace.ViewModels.RubberBand.Config;
using DalroVio.Controls;
using System.Collections.Concurrent;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config
{
    public partial class AutoSetup : UserControl
    {
        public AutoSetup()
        {
            InitializeComponent();
        }
    }
}
