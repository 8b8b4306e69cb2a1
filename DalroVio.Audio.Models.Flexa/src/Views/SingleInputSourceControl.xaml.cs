/*
 * Code-behind for a single input source control; the constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SingleInputSourceControl.xaml
    /// </summary>
    public partial class SingleInputSourceControl : UserControl
    {
        public SingleInputSourceControl()
        {
            this.InitializeComponent();
        }
    }
}
