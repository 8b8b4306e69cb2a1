/*
 * Code-behind for the overlay header view; the constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for OverlayHeaderView.xaml
    /// </summary>
    public partial class OverlayHeaderView : UserControl
    {
        public OverlayHeaderView()
        {
            this.InitializeComponent();
        }
    }
}
