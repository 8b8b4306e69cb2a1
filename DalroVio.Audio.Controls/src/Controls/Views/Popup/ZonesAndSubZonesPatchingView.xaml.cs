/*
 * Code-behind for the popup patching view; its constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using DalroVio.Audio.Controls.ViewModels;

namespace DalroVio.Audio.Controls.Views.Popup
{
    public partial class ZonesAndSubZonesPatchingView
    {
        public ZonesAndSubZonesPatchingView()
        {
            InitializeComponent();
        }
    }
}
