using System.Windows.Controls;

namespace DalroVio.Audio.Models.Ipal.IPAL.Views
{
    /// <summary>
    /// Logica di interazione per AdvancedOptionsView.xaml
    /// </summary>
    public partial class AdvancedOptionsView : UserControl
    {
        /// <summary>
        /// Code-behind paired with the advanced options XAML; the constructor adds no setup of its
        /// own.
        /// </summary>
        public AdvancedOptionsView()
        {
        }
    }
}
