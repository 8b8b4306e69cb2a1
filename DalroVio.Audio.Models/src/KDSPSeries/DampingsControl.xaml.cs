/*
 * Hosts a XAML-defined view; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class DampingsControl
    {
        public DampingsControl()
        {
            InitializeComponent();
        }
    }
}
