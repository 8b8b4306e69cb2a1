/*
 * Code-behind for the operator view toolbar control; the constructor only loads its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Toolbar
{
    /// <summary>
    /// Interaction logic for OperatorViewToolbar.xaml
    /// </summary>
    public partial class OperatorViewToolbar : UserControl
    {
        public OperatorViewToolbar()
        {
            InitializeComponent();
        }
    }
}
