/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
namespace DalroVio.Audio.Models.DSeries
{
    using System.Windows.Controls;

    public partial class ChannelControl : UserControl
    {
        #region Constructors

        public ChannelControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
