/*
 * Code-behind for a gain user control whose content comes from its XAML, which the constructor
 * loads.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Groups
{
    /// <summary>
    /// Interaction logic for InputEqualizerGainControl.xaml
    /// </summary>
    public partial class InputEqualizerGainControl : UserControl
    {
        public InputEqualizerGainControl()
        {
            InitializeComponent();
        }
    }
}
