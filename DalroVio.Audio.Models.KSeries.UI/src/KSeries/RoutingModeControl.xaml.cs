
namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for RoutingModeControl.xaml
    /// </summary>
    public partial class RoutingModeControl
    {
        #region constructors
        /// <summary>
        /// Routing mode display is defined entirely in XAML.
        /// </summary>
        public RoutingModeControl()
        {
            InitializeComponent();
        }
        #endregion
    }
}
