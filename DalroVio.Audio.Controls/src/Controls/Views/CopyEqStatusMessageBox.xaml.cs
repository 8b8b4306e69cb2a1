using System.Windows;

namespace DalroVio.Audio.Controls.Views
{
    /// <summary>
    /// Interaction logic for CopyEqStatusMessageBox.xaml
    /// </summary>
    public partial class CopyEqStatusMessageBox : Window
    {
        public CopyEqStatusMessageBox()
        {
            InitializeComponent();
        }

    }
}
