/*
 * Code-behind for a UserControl card whose constructor only calls InitializeComponent, so all of
 * its layout and bindings live in markup.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.SystemInfoNetworkConfig
{
    /// <summary>
    /// Interaction logic for SystemInfoNetworkConfig.Card.xaml
    /// </summary>
    public partial class Card : UserControl
    {
        #region Constructor
        public Card()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
