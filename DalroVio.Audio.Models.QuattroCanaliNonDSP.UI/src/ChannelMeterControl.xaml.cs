using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI
{
    /// <summary>
    /// Interaction logic for ChannelMeterControl.xaml
    /// </summary>
    public partial class ChannelMeterControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelMeterControl"/> class.
        /// </summary>
        public ChannelMeterControl()
        {
            // Loads the XAML markup for this view; the control adds no behaviour of its own beyond
            // it.
            InitializeComponent();
        }

        #endregion
    }
}
