/*
 * Hosts the output settings view defined in XAML; the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OutputSettingsControl.xaml
    /// </summary>
    public partial class OutputSettingsControl : UserControl
    {
        public OutputSettingsControl()
        {
            InitializeComponent();
        }
    }
}
