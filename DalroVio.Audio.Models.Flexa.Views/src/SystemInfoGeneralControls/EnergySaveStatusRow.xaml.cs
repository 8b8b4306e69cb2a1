/*
 * Code-behind for a status row derived from Grid; the constructor is its only logic and builds the
 * children defined in markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.SystemInfoGeneralControls
{
    /// <summary>
    /// Interaction logic for EnergySaveStatusRow.xaml
    /// </summary>
    public partial class EnergySaveStatusRow : Grid
    {
        #region Constructor
        public EnergySaveStatusRow()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
