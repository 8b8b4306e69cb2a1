using System.Windows;
using System.Windows.Controls;
using DalroVio.Entities;
using DalroVio.Audio.Entities;

namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Interaction logic for ChannelControl.xaml
    /// </summary>
    public partial class ChannelControl : UserControl
    {
        /// <summary>
        /// Initialize a new <see cref="ChannelControl"/>
        /// </summary>
        public ChannelControl()
        {
            // This loads the XAML layout, which contains a single output attenuation fader.
            InitializeComponent();
        }
    }
}
