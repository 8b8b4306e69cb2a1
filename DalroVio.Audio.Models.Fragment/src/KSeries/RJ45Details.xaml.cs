/*
 * Hosts the RJ45 details view defined in XAML; the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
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
