/*
 * Code-behind for the on-board management view that only loads the layout and bindings defined in
 * XAML.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    ///     Interaction logic for OnBoardManagementView.xaml
    /// </summary>
    public partial class OnBoardManagementView : UserControl
    {
        #region Constructors

        public OnBoardManagementView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
