/*
 * Code-behind for the delay control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Features.GroupOverview
{
    public partial class DelayControl : UserControl
    {
        public DelayControl()
        {
            InitializeComponent();
        }
    }
}
