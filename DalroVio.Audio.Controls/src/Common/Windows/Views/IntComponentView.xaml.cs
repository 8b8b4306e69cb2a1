namespace DalroVio.Audio.Common.Windows.Views
{
    using DalroVio.Controls;

    /// <summary>
    /// Represents the UserControl that allows the user to handle an integer value
    /// </summary>
    public partial class IntComponentView : NumericEditor
    {
        #region [] Constructors []

        /// <summary>
        /// Initializes a new instance of the <see cref="IntComponentView"/> class.
        /// </summary>
        public IntComponentView()
        {
            // As with DoubleComponentView, the XAML adds no content; behaviour is NumericEditor's.
            InitializeComponent();
        }

        #endregion
    }
}
