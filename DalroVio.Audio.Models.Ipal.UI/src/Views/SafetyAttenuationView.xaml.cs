namespace DalroVio.Audio.Models.Ipal.UI.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SafetyAttenuationView.xaml
    /// </summary>
    public partial class SafetyAttenuationView : UserControl
    {
    }
}
