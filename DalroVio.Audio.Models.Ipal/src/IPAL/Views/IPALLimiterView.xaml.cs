using System.Windows.Controls;

namespace DalroVio.Audio.Models.Ipal.IPAL.Views
{
    /// <summary>
    /// Logica di interazione per IPALLimiterView.xaml
    /// </summary>
    public partial class IPALLimiterView : UserControl
    {
        /// <summary>
        /// Code-behind paired with the limiter XAML; the constructor adds no setup of its own.
        /// </summary>
        public IPALLimiterView()
        {
        }
    }
}
