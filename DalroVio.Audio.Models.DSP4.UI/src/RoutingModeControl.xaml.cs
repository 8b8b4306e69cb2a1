/*
 * Code-behind for a user control whose content and behaviour come from its XAML; the constructor
 * only loads that markup.
 */
using DalroVio.Audio.Common.DSP4;
using DalroVio.Entities.Components;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for RoutingModeControl.xaml
    /// </summary>
    public partial class RoutingModeControl : UserControl
    {
        public RoutingModeControl()
        {
            InitializeComponent();
        }
    }
}
