/*
 * Code-behind that only loads the control's XAML-defined layout through InitializeComponent and
 * adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for GlobalDelayControl.xaml
    /// </summary>
    public partial class GlobalDelayControl : UserControl
    {
        public GlobalDelayControl()
        {
            InitializeComponent();
        }
    }
}
