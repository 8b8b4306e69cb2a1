/*
 * Code-behind with no logic beyond loading the XAML layout when the control is constructed.
 */
using System.Windows.Controls;


namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for GroupableDelayControl.xaml
    /// </summary>
    public partial class GroupableDelayControl : UserControl
    {
        public GroupableDelayControl()
        {
            InitializeComponent();
        }
    }
}
