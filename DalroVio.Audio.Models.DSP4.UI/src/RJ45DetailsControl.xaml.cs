/*
 * Code-behind for the RJ45 details view; it only loads the content defined in XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for RJ45DetailsControl.xaml
    /// </summary>
    public partial class RJ45DetailsControl : UserControl
    {
        public RJ45DetailsControl()
        {
            InitializeComponent();
        }
    }
}
