/*
 * Loads the overview view from XAML. A double-click on the device content asks the bound
 * KAmplifier to identify itself, but only when DataContext is a KAmplifier that reports support
 * for identification.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OverviewControl.xaml
    /// </summary>
    public partial class OverviewControl : UserControl
    {
        public OverviewControl()
        {
            InitializeComponent();
        }

        private void contentControlDevice_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            KAmplifier amplifier = DataContext as KAmplifier;

            if (null != amplifier && amplifier.SupportsIdentification)
            {
                amplifier.IdentifyMySelf(true);
            }
        }
    }
}
