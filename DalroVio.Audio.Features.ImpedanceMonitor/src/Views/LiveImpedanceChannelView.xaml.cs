/*
 * Code-behind for a user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Features.ImpedanceMonitor.Views
{
    /// <summary>
    /// Interaction logic for LiveImpedanceChannelView.xaml
    /// </summary>
    public partial class LiveImpedanceChannelView : UserControl
    {
        public LiveImpedanceChannelView()
        {
            InitializeComponent();
        }
    }
}
