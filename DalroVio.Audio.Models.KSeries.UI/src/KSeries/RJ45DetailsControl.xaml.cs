
namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for RJ45DetailsControl.xaml
    /// </summary>
    public partial class RJ45DetailsControl
    {
        #region constructors

        /// <summary>
        /// Only the XAML defines this view; no code-behind logic.
        /// </summary>
        public RJ45DetailsControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
