using System.Windows.Controls;

namespace DalroVio.Audio.Models.Ipal.IPAL.Views
{
    /// <summary>
    /// Logica di interazione per IPALEfficiencyProtectionView.xaml
    /// </summary>
    public partial class IPALEfficiencyProtectionView : UserControl
    {
        /// <summary>
        /// Code-behind paired with the efficiency protection XAML; the constructor adds no setup of
        /// its own.
        /// </summary>
        public IPALEfficiencyProtectionView()
        {
        }
    }
}
