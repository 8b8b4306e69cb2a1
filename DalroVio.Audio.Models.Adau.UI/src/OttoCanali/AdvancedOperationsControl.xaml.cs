using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali
{
    /// <summary>
    /// Advanced operations tab of the OttoCanali details.
    /// </summary>
    public partial class AdvancedOperationsControl : UserControl
    {
        public AdvancedOperationsControl()
        {
            InitializeComponent();
        }
    }
}
