/*
 * Code-behind for a message box built on DalroVio OverlayWindow; the constructor loads its
 * XAML-defined layout through InitializeComponent and adds no logic of its own.
 */
using DalroVio.Windows.Converters;
using DalroVio.Windows.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.MessageBox.Contextual
{
    public partial class AdvancedMessageBox : DalroVio.Controls.OverlayWindow
    {
        #region Constructors

        public AdvancedMessageBox()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
