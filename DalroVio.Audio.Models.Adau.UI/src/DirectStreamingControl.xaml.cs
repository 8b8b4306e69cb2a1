using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.UI
{
    /// <summary>
    /// Direct streaming tab of the OttoCanali details; its DataContext is the amplifier's DirectStreaming.
    /// </summary>
    public partial class DirectStreamingControl : UserControl
    {
        public DirectStreamingControl()
        {
            InitializeComponent();
        }
    }
}
