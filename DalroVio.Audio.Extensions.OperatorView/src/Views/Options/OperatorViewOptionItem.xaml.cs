/*
 * Code-behind for the options item user control; the constructor only loads its XAML content.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Options
{
    /// <summary>
    /// Interaction logic for OperatorViewOptionItem.xaml
    /// </summary>
    public partial class OperatorViewOptionItem : UserControl
    {
        public OperatorViewOptionItem()
        {
            InitializeComponent();
        }
    }
}
