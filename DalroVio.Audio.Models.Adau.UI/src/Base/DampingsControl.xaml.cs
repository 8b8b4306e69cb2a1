namespace DalroVio.Audio.Models.Adau.UI.Base
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DampingsControl.xaml
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    public partial class DampingsControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DampingsControl"/> class.
        /// </summary>
        public DampingsControl()
        {
            // This only loads the XAML, which is an empty grid. There is no code-side behaviour.
            this.InitializeComponent();
        }
    }
}
