/*
 * Code-behind for a single input source control whose constructor only loads the XAML content.
 */
using System.Windows;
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
            InitializeComponent();
        }
    }
}
