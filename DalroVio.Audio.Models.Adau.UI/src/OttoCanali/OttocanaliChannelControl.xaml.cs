using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali
{
    /// <summary>
    /// Interaction logic for OttocanaliChannelControl.xaml
    /// </summary>
    public partial class OttocanaliChannelControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OttocanaliChannelControl"/> class.
        /// </summary>
        public OttocanaliChannelControl()
        {
            // Loads the channel layout from OttocanaliChannelControl.xaml; this control has no
            // code behind it.
            this.InitializeComponent();
        }
    }
}
