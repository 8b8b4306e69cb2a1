using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali
{
    /// <summary>
    /// Internal operations tab of the OttoCanali details.
    /// </summary>
    public partial class InternalOperationsControl : UserControl
    {
        public InternalOperationsControl()
        {
            InitializeComponent();
        }
    }
}
