namespace DalroVio.Audio.Models.Ipal.UI.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PhysicalSpeakerView.xaml
    /// </summary>
    public partial class PhysicalSpeakerView : UserControl
    {
    }
}
