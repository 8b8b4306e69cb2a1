namespace DalroVio.Audio.Models.Ipal.IPAL
{
    #region Using Directives

    using System.Windows;

    #endregion

    /// <summary>
    ///     Interaction logic for GeneralDetailsControl.xaml
    /// </summary>
    public partial class GeneralDetailsControl
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralDetailsControl" /> class.
        /// </summary>
        public GeneralDetailsControl()
        {
            InitializeComponent();
            // The device reaches this control through the data context it inherits from its tab.
            DataContextChanged += OnDataContextChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on every data context change; a context that is not an IPAL gives null.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var vm = e.NewValue as IPAL;
        }

        #endregion
    }
}
