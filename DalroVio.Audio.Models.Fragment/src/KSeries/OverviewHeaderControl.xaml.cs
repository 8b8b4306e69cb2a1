/*
 * Hosts the overview header view defined in XAML; the constructor only loads that markup.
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
