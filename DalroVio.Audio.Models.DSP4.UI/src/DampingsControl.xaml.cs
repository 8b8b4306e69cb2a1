/*
 * Loads its XAML-defined layout; the control has no logic of its own.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class DampingsControl : UserControl
    {
        public DampingsControl()
        {
            InitializeComponent();
        }
    }
}
