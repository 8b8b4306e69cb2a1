using System.Windows.Controls;

namespace DalroVio.Audio.Models.Ipal.IPAL.Views
{
    /// <summary>
    /// Logica di interazione per IPALEnergySaveView.xaml
    /// </summary>
    public partial class IPALEnergySaveView : UserControl
    {
        /// <summary>
        /// Code-behind paired with the energy save XAML; the constructor adds no setup of its own.
        /// </summary>
        public IPALEnergySaveView()
        {
        }
    }
}
