namespace DalroVio.Audio.Models.Ipal.UI.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for VirtualSpeakerView.xaml
    /// </summary>
    public partial class VirtualSpeakerView : UserControl
    {
    }
}
