using System.Windows;

namespace Armonia.UI.Views.MessageBox
{
    /// <summary>
    /// Logica di interazione per CardedMessageBox.xaml
    /// </summary>
    public partial class CardedMessageBox : Window
    {
        #region Constructor

        /// <summary>
        /// Builds the window from its XAML.
        /// </summary>
        public CardedMessageBox()
        {
            InitializeComponent();
        }

        #endregion Constructor
    }
}
