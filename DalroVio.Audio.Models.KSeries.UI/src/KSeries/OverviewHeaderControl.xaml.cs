/*
 * Code-behind for the overview header view; it adds no behavior beyond loading its XAML in the
 * constructor.
 */
namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OverviewHeaderControl.xaml
    /// </summary>
    public partial class OverviewHeaderControl
    {
        #region constructors

        public OverviewHeaderControl()
        {            
            InitializeComponent();
        }
        #endregion        

    }
}
