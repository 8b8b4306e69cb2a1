using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.UI
{
    /// <summary>
    /// Presets tab of the OttoCanali details: the preset locking of the amplifier (DataContext).
    /// </summary>
    public partial class PresetsControl : UserControl
    {
        public PresetsControl()
        {
            InitializeComponent();
        }
    }
}
