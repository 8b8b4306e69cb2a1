/*
 * Code-behind for the on-board management view; the constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for OnBoardManagementView.xaml
    /// </summary>
    public partial class OnBoardManagementView : UserControl
    {
        public OnBoardManagementView()
        {
            this.InitializeComponent();
        }
    }
}
