/*
 * Code-behind for a user control that only loads its XAML in the constructor and holds no state.
 */
using System.Windows.Controls;


namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class EthernetDetailsControl : UserControl
    {
        #region Constructors

        public EthernetDetailsControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
