/*
 * Code-behind for a Grid-based speaker details view that only loads its XAML.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.Speakers
{
    public partial class InfoDetails : Grid
    {
        public InfoDetails()
        {
            InitializeComponent();
        }
    }
}
