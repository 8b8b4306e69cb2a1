/*
 * Code-behind for the matrix control view; the constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for MatrixControlView.xaml
    /// </summary>
    public partial class MatrixControlView : UserControl
    {
        public MatrixControlView()
        {
            this.InitializeComponent();
        }
    }
}
