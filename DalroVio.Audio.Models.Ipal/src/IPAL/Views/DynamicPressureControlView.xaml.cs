using System.Windows.Controls;

namespace DalroVio.Audio.Models.Ipal.IPAL.Views
{
    /// <summary>
    /// Logica di interazione per DynamicPressureControlView.xaml
    /// </summary>
    public partial class DynamicPressureControlView : UserControl
    {
        /// <summary>
        /// Code-behind paired with the dynamic pressure control XAML; the constructor adds no setup
        /// of its own.
        /// </summary>
        public DynamicPressureControlView()
        {
        }
    }
}
