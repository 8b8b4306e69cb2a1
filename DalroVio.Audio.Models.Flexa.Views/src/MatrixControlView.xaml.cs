/*
 * Code-behind for the matrix control view that only loads its XAML-defined layout and bindings.
 */
using System.Windows.Controls;


namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for MatrixControlView.xaml
    /// </summary>
    public partial class MatrixControlView : UserControl
    {
        #region Constructors

        public MatrixControlView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
