/*
 * Code-behind for a card derived from Grid; its constructor does nothing beyond loading the layout
 * defined in markup.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.SystemInfoGPX
{
    /// <summary>
    /// Interaction logic for SystemInfoGPX.Card.xaml
    /// </summary>
    public partial class Card : Grid
    {
        #region Constructor
        public Card()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
