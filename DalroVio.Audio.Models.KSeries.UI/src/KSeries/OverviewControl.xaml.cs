/*
 * Code-behind for the amplifier overview view, which asks the bound amplifier to identify itself
 * when the device area is double-clicked.
 */
using System.Windows;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OverviewControl.xaml
    /// </summary>
    public partial class OverviewControl
    {
        #region constructors
        public OverviewControl()
        {
            InitializeComponent();
        }
                
        #endregion

        #region event handlers

        /// <summary>
        /// Nothing happens unless DataContext is a KAmplifier whose SupportsIdentification is true;
        /// IdentifyMySelf is then called with true.
        /// </summary>
        private void contentControlDevice_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            KAmplifier amplifier = this.DataContext as KAmplifier;
            if (amplifier != null && amplifier.SupportsIdentification)
                amplifier.IdentifyMySelf(true);
        }                

        #endregion
    }
}
