namespace DalroVio.Audio.Models.Ipal.UI.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OptionsWindowView.xaml
    /// </summary>
    public partial class OptionsWindowView : UserControl
    {
    }
}
