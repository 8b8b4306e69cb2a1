/*
 * Code-behind for a message box built on DalroVio OverlayWindow; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.MessageBox.Contextual
{
    public partial class MessageBox : DalroVio.Controls.OverlayWindow
    {
        #region Constructors

        public MessageBox()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
