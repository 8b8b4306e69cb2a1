namespace DalroVio.Audio.Models.KSeries
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MiscDetailsControl.xaml
    /// </summary>
    public partial class MiscDetailsControl : UserControl
    {
        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MiscDetailsControl"/> class.
        /// </summary>
        public MiscDetailsControl()
        {
            // This control's layout is an empty grid, so it shows no content of its own.
            InitializeComponent();
        }

        #endregion
    }
}
