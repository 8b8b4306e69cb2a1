/*
 * Code-behind for a XAML user control; its constructor only loads the markup.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    public partial class InputMatrixView : UserControl
    {
        #region Constructors

        public InputMatrixView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
