using System.Windows;

namespace Armonia.UI.Views.MessageBox
{
    /// <summary>
    /// Logica di interazione per ImageMessageBox.xaml
    /// </summary>
    public partial class ImageMessageBox : Window
    {
        #region Constructor

        /// <summary>
        /// Builds the window from its XAML.
        /// </summary>
        public ImageMessageBox()
        {
            InitializeComponent();
        }

        #endregion Constructor
    }
}
