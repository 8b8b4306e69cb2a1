using System.Windows.Controls;

namespace DalroVio.Audio.Models.Ipal.IPAL.Views
{
    /// <summary>
    /// Logica di interazione per IPALGateView.xaml
    /// </summary>
    public partial class IPALGateView : UserControl
    {
        /// <summary>
        /// Code-behind paired with the gate XAML; the constructor adds no setup of its own.
        /// </summary>
        public IPALGateView()
        {
        }
    }
}
