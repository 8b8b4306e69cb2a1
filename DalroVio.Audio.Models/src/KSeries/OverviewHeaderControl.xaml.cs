/*
 * Code-behind for a header user control that only loads its XAML layout and has no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OverviewHeaderControl.xaml
    /// </summary>
    public partial class OverviewHeaderControl : UserControl
    {
        public OverviewHeaderControl()
        {
            InitializeComponent();
        }
    }
}
