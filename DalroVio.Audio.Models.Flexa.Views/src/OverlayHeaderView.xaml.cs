/*
 * Code-behind for the overlay header view; the constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for OverlayHeaderView.xaml
    /// </summary>
    public partial class OverlayHeaderView : UserControl
    {
        #region Constructors

        public OverlayHeaderView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
