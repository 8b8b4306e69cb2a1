namespace DalroVio.Audio.Common.Windows.Views
{
    using DalroVio.Controls;

    /// <summary>
    /// Represents the UserControl that allows the user to handle a double value.
    /// </summary>
    public partial class DoubleComponentView : NumericEditor
    {
        #region [] Constructors []

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleComponentView"/> class.
        /// </summary>
        public DoubleComponentView()
        {
            // The XAML only names the control, so all editing behaviour comes from NumericEditor.
            InitializeComponent();
        }

        #endregion
    }
}
